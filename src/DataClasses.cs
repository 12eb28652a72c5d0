internal partial class Module1
{
    /// <summary>
    /// Truncates the string at b to _Off characters. The length at +16 may only shrink, so asking
    /// for more than the current length goes to _Xout_of_range().
    /// </summary>
    internal static unsafe std.basic_string* basic_string_erase(std.basic_string* b, uint _Off) {
        if ((uint)(*(int*)((nint)b + 16)) < _Off) {
            _Xout_of_range();
        }

        *(int*)((nint)b + 16) = (int)_Off;
        // The capacity at +20 decides where the characters live. Below 16 they sit inside the
        // object, starting at offset 0. At 16 or more, offset 0 holds a pointer to a separate
        // buffer. With capacity 15 the terminating zero is written into the object itself; with
        // capacity 31 it is written through that pointer.
        sbyte* buffer = (sbyte*)b;
        int isLarge;
        if (16u > (uint)(*(int*)((nint)b + 20))) {
            isLarge = 0;
        } else {
            isLarge = 1;
        }
        if ((byte)isLarge != 0) {
            buffer = (sbyte*)((nint)(*(int*)b));
        }

        *(sbyte*)((nint)buffer + (int)_Off) = 0;
        return b;
    }

    /// <summary>
    /// Each CPerson setter copies the caller's string into one CStringT member through
    /// CStringT_operator_assign, so the member gets its own value. The members are at +16, +20 and
    /// +24.
    /// </summary>
    internal static unsafe void CPerson_SetName(CPerson* b, ATL.CStringT* sName) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sName); }
    internal static unsafe void CPerson_SetEmail(CPerson* b, ATL.CStringT* sEmail) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sEmail); }
    internal static unsafe void CPerson_SetPhone(CPerson* b, ATL.CStringT* sPhone) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 24), sPhone); }
    /// <summary>
    /// Returns 1 and does not read or write the object, lCount or lpPrevCount.
    /// </summary>
    internal static unsafe int CSyncObject_Unlock(CSyncObject* b, int lCount, int* lpPrevCount) { return 1; }
    /// <summary>
    /// Lock and Unlock share the critical section embedded at +8 and have to be paired on the same
    /// thread. dwTimeout is not read, so Lock waits as long as EnterCriticalSection takes and
    /// always returns 1.
    /// </summary>
    internal static unsafe int CCriticalSection_Lock(CCriticalSection* b, uint dwTimeout) { EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)b + 8)); return 1; }
    internal static unsafe int CCriticalSection_Unlock(CCriticalSection* b) { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)b + 8)); return 1; }
    internal static unsafe void CReportFile_SetPcDate(CReportFile* b, ATL.CStringT* sPcDate) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sPcDate); }

    /// <summary>
    /// Creates or attaches to a named mapping of +20 bytes backed by the paging file (handle -1),
    /// then maps a view of it. Fields it fills: +12 the mapping handle, +16 the view address, +24
    /// the read-only flag, +32 set when the name already existed, +36 set once a view is mapped,
    /// and +40 the last Win32 error, or 0 on success. The name comes from +28, and the mutex at +48
    /// serialises Create, Open and Close.
    /// </summary>
    internal static unsafe void CSharedMemory_Create(CSharedMemory* b, int bReadOnly) {
        // Everything between this call and UnlockMutex at the end runs as one unit, so keep every early
        // exit inside that pair.
        LockMutex(*(int*)((nint)b + 48), uint.MaxValue);
        *(int*)((nint)b + 40) = 0;
        *(int*)((nint)b + 24) = bReadOnly;
        // PAGE_READONLY (2) is used only when bReadOnly is exactly 1. Any other value, including 2
        // or -1, gives PAGE_READWRITE (4).
        int protection;
        if (bReadOnly != 1) {
            protection = 4;
        } else {
            protection = 2;
        }

        void* view;
        uint mapping;
        // The size passed to CreateFileMappingA has a high word of 0 and a low word from +20, so
        // one int sets the whole mapping size. The returned handle is kept as an int at +12.
        uint pageProtection = (uint)protection;
        *(int*)((nint)b + 12) = (int)(nint)CreateFileMappingA((void*)(-1), null, pageProtection, 0u, (uint)(*(int*)((nint)b + 20)), CSimpleStringT_GetString((ATL.CSimpleStringT*)((nint)b + 28)));
        // GetLastError 183 (ERROR_ALREADY_EXISTS) after CreateFileMappingA means the name was
        // already in use. The handle then refers to that existing mapping, and the flag lets a
        // caller tell the first creator from later ones. Create, Open and Close never clear this
        // flag.
        if (GetLastError() == 183u) {
            *(int*)((nint)b + 32) = 1;
        }

        // A zero handle marks failure. The error goes to +40, and the view at +16 and the opened
        // flag at +36 are left unchanged.
        mapping = (uint)(*(int*)((nint)b + 12));
        if (mapping == 0u) {
            *(int*)((nint)b + 40) = (int)GetLastError();
        } else {
            // FILE_MAP_ALL_ACCESS (983071), or FILE_MAP_READ (4) on read-only pages. A length of +20
            // bytes maps exactly the shared block size and not the whole mapping.
            view = MapViewOfFile((void*)mapping, protection == 2 ? 4u : 983071u, 0u, 0u, (uint)(*(int*)((nint)b + 20)));
            *(int*)((nint)b + 16) = (int)(nint)view;
            // When mapping the view fails, the mapping handle is closed and +12 is set to -1.
            // Close treats -1 as "no handle", so it does not close the same handle again.
            if (view == null) {
                *(int*)((nint)b + 40) = (int)GetLastError();
                CloseHandle((void*)(nint)(*(int*)((nint)b + 12)));
                *(int*)((nint)b + 12) = -1;
            } else {
                *(int*)((nint)b + 36) = 1;
            }
        }

        UnlockMutex(*(int*)((nint)b + 48));
    }

    /// <summary>
    /// Attaches to a mapping that another process must already have created under the name at +28.
    /// It fills the same fields as CSharedMemory_Create except the "already existed" flag at +32.
    /// </summary>
    internal static unsafe void CSharedMemory_Open(CSharedMemory* b, int bReadOnly) {
        LockMutex(*(int*)((nint)b + 48), uint.MaxValue);
        *(int*)((nint)b + 40) = 0;
        *(int*)((nint)b + 24) = bReadOnly;
        int access;
        if (bReadOnly != 1) {
            // FILE_MAP_ALL_ACCESS (983071) for a writer, or FILE_MAP_READ (4) for a reader; the
            // view takes the same access.
            access = 983071;
        } else {
            access = 4;
        }

        // bInheritHandle is 0, so child processes do not inherit the handle. If no mapping of that
        // name exists, the call returns null and the error is stored at +40.
        void* mapping = OpenFileMappingA((uint)access, 0, CSimpleStringT_GetString((ATL.CSimpleStringT*)((nint)b + 28)));
        *(int*)((nint)b + 12) = (int)(nint)mapping;
        if (mapping == null) {
            *(int*)((nint)b + 40) = (int)GetLastError();
        } else {
            // The view length is the same +20 used by Create. It must not exceed the size the
            // creating process gave the mapping, or MapViewOfFile fails and the handle is closed
            // below.
            void* view = MapViewOfFile(mapping, (uint)access, 0u, 0u, (uint)(*(int*)((nint)b + 20)));
            *(int*)((nint)b + 16) = (int)(nint)view;
            // Same cleanup as in Create: close the mapping handle and mark +12 with -1.
            if (view == null) {
                *(int*)((nint)b + 40) = (int)GetLastError();
                CloseHandle((void*)(nint)(*(int*)((nint)b + 12)));
                *(int*)((nint)b + 12) = -1;
            } else {
                *(int*)((nint)b + 36) = 1;
            }
        }

        UnlockMutex(*(int*)((nint)b + 48));
    }

    /// <summary>
    /// Undoes what Create or Open set up, in reverse order, under the mutex at +48: it flushes and
    /// unmaps the view, then closes the mapping handle. +40 ends as 0 unless UnmapViewOfFile fails,
    /// in which case it holds that error.
    /// </summary>
    internal static unsafe void CSharedMemory_Close(CSharedMemory* b) {
        LockMutex(*(int*)((nint)b + 48), uint.MaxValue);
        *(int*)((nint)b + 40) = 0;
        uint mapping;
        uint view = (uint)(*(int*)((nint)b + 16));
        if (view != 0u) {
            // A byte count of 0 flushes from the view's base address to its end, so all modified
            // pages are written before the unmap.
            FlushViewOfFile((void*)view, 0u);
            if (UnmapViewOfFile((void*)(nint)(*(int*)((nint)b + 16))) == 0) {
                *(int*)((nint)b + 40) = (int)GetLastError();
            }

            *(int*)((nint)b + 16) = 0;
        }

        // uint.MaxValue (-1) is the "no handle" marker written by the failure paths and by this
        // method, so calling Close twice closes the handle only once.
        mapping = (uint)(*(int*)((nint)b + 12));
        if (mapping != uint.MaxValue) {
            CloseHandle((void*)mapping);
            *(int*)((nint)b + 12) = -1;
        }

        UnlockMutex(*(int*)((nint)b + 48));
    }

    /// <summary>
    /// Nonzero when CSharedMemory_Create found the name already created by another process.
    /// </summary>
    internal static unsafe int CSharedMemory_AlreadyExisted(CSharedMemory* b) { return *(int*)((nint)b + 32); }
    /// <summary>
    /// Returns the flag at +36, which Create and Open set to 1 after a view has been mapped.
    /// </summary>
    internal static unsafe int CSharedMemory_IsOpened(CSharedMemory* b) { return *(int*)((nint)b + 36); }
    /// <summary>
    /// The CShip setters copy into CStringT members at +12, +16, +24, +28, +32, +80 and +84. The
    /// gaps between them hold other members that these methods do not touch.
    /// </summary>
    internal static unsafe void CShip_SetCompanyName(CShip* b, ATL.CStringT* sCompanyName) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sCompanyName); }
    internal static unsafe void CShip_SetName(CShip* b, ATL.CStringT* sName) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sName); }
    internal static unsafe void CShip_SetImoNumber(CShip* b, ATL.CStringT* sImoNumber) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 24), sImoNumber); }
    internal static unsafe void CShip_SetCallSign(CShip* b, ATL.CStringT* sCallSign) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 28), sCallSign); }
    internal static unsafe void CShip_SetMaximumSpeed(CShip* b, ATL.CStringT* sMaximumSpeed) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 32), sMaximumSpeed); }
    internal static unsafe void CShip_SetInmarsatNumber(CShip* b, ATL.CStringT* sInmarsatNumber) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 80), sInmarsatNumber); }
    internal static unsafe void CShip_SetInmarsatEquipmentType(CShip* b, ATL.CStringT* sInmarsatEquipmentType) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 84), sInmarsatEquipmentType); }

    /// <summary>
    /// Factory that allocates 224 bytes and constructs a CSeasStatusBar in them. If CSeasStatusBar_Construct throws,
    /// constructed stays false and the finally block releases the raw memory through DeletePointer, so the
    /// allocation does not leak.
    /// </summary>
    internal static unsafe CObject* M_CSeasStatusBar_CreateObject() {
        CSeasStatusBar* statusBar = (CSeasStatusBar*)@new(224u);
        bool constructed = false;
        CSeasStatusBar* result;
        try {
            if (statusBar != null) {
                result = CSeasStatusBar_Construct(statusBar);
                constructed = true;
            } else {
                // A null from new is not treated as an error. The factory returns null, and
                // because constructed is true the finally block frees nothing.
                result = null;
                constructed = true;
            }
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeletePointer), (void*)statusBar);
            }
        }

        return (CObject*)result;
    }

    /// <summary>
    /// Both return class-wide data. The instance pointer b given to GetMessageMap is not read.
    /// </summary>
    internal static unsafe CRuntimeClass* CSeasStatusBar_GetRuntimeClass() { return CSeasStatusBar_GetThisClass(); }
    internal static unsafe AFX_MSGMAP* CSeasStatusBar_GetMessageMap(CSeasStatusBar* b) { return CSeasStatusBar_GetThisMessageMap(); }
    internal static unsafe void CAdminInfoDecoder_SetAdminInfoString(CAdminInfoDecoder* b, ATL.CStringT* sAdminInfoString) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sAdminInfoString); }
    /// <summary>
    /// The CSerial pointer is kept as a 32-bit int at +1044 and turned back into a pointer here.
    /// The assignment operator copies that int unchanged.
    /// </summary>
    internal static unsafe CSerial* CSerialPortHandle_GetSerial(CSerialPortHandle* b) { return (CSerial*)(nint)(*(int*)((nint)b + 1044)); }

    /// <summary>
    /// Copy-assignment. The string members are copied through CStringT_operator_assign, and the 1000 plain bytes from
    /// +16 to +1015 are copied one by one.
    /// </summary>
    internal static unsafe CSerialPortHandle* CSerialPortHandle_operator_assign(CSerialPortHandle* b, CSerialPortHandle* src) {
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)src + 12));
        CSerialPortHandle* destination = (CSerialPortHandle*)((nint)b + 16);
        uint remaining;
        // The source is reached as destination plus a fixed distance, so one pointer walks both
        // blocks. For example, if src is 0x200 above b, every destination byte reads the byte
        // 0x200 further on.
        int offset = (int)((nint)src - (nint)b);
        // The 1000 bytes from +16 end at +1015, just before the string at +1016. The byte loop
        // therefore never touches a CStringT member; those are copied through
        // CStringT_operator_assign instead.
        remaining = 1000u;
        do {
            *(sbyte*)destination = *(sbyte*)(offset + (nint)destination);
            destination = (CSerialPortHandle*)((nint)destination + 1);
            remaining = remaining - 1u;
        } while (remaining > 0u);

        // Seven strings follow at four-byte steps from +1016 to +1040. The two ints after them, at
        // +1044 and +1048, are copied as plain values, so afterwards both handles hold the same
        // CSerial pointer that GetSerial returns.
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1016), (ATL.CStringT*)((nint)src + 1016));
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1020), (ATL.CStringT*)((nint)src + 1020));
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1024), (ATL.CStringT*)((nint)src + 1024));
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1028), (ATL.CStringT*)((nint)src + 1028));
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1032), (ATL.CStringT*)((nint)src + 1032));
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1036), (ATL.CStringT*)((nint)src + 1036));
        CStringT_operator_assign((ATL.CStringT*)((nint)b + 1040), (ATL.CStringT*)((nint)src + 1040));
        *(int*)((nint)b + 1044) = *(int*)((nint)src + 1044);
        *(int*)((nint)b + 1048) = *(int*)((nint)src + 1048);
        return b;
    }

    /// <summary>
    /// CCourse holds its value string at +12 and a validity int at +16. IsValid returns that int
    /// exactly as stored.
    /// </summary>
    internal static unsafe void CCourse_SetValue(CCourse* b, ATL.CStringT* sValue) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sValue); }
    internal static unsafe int CCourse_IsValid(CCourse* b) { return *(int*)((nint)b + 16); }
    /// <summary>
    /// SetValid takes the flag by pointer and copies the int it points to, so bValid must not be
    /// null. Every SetValid in this class follows the same pattern.
    /// </summary>
    internal static unsafe void CCourse_SetValid(CCourse* b, int* bValid) { *(int*)((nint)b + 16) = *bValid; }

    /// <summary>
    /// Assignment with a self-check. Without it, copying a string onto itself through CStringT_operator_assign would
    /// read a value while it is being replaced.
    /// </summary>
    internal static unsafe CCourse* CCourse_operator_assign(CCourse* b, CCourse* other) {
        if ((nint)b != (nint)other) {
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)other + 12));
            *(int*)((nint)b + 16) = *(int*)((nint)other + 16);
        }

        return b;
    }

    /// <summary>
    /// Both setters go through the Ref accessor and the member's assignment operator, so speed at
    /// +84 and course at +108 get their own copies. The self-check in those operators covers the
    /// case where the accessor returns the member itself.
    /// </summary>
    internal static unsafe void CGpsData_SetSpeed(CGpsData* b, CSpeedRef* pSpeed) { CSpeed_operator_assign((CSpeed*)((nint)b + 84), CSpeedRef_GetSpeed(pSpeed)); }
    internal static unsafe void CGpsData_SetCourse(CGpsData* b, CCourseRef* pCourse) { CCourse_operator_assign((CCourse*)((nint)b + 108), CCourseRef_GetCourse(pCourse)); }
    /// <summary>
    /// The flag at +192 belongs to GpsData itself. Setting it does not change the validity flags of
    /// the nested position, speed, course, date or time.
    /// </summary>
    internal static unsafe int CGpsData_IsValid(CGpsData* b) { return *(int*)((nint)b + 192); }
    internal static unsafe void CGpsData_SetValid(CGpsData* b, int* bValid) { *(int*)((nint)b + 192) = *bValid; }

    /// <summary>
    /// Copies member by member in layout order: position +12, speed +84, course +108, date +128,
    /// time +156, an int at +184, a string at +188 and the flag at +192. Each nested operator has
    /// its own self-check, but this outer check skips the whole walk when b and other are the same
    /// object.
    /// </summary>
    internal static unsafe CGpsData* CGpsData_operator_assign(CGpsData* b, CGpsData* other) {
        if ((nint)b != (nint)other) {
            CGpsPosition_operator_assign((CGpsPosition*)((nint)b + 12), (CGpsPosition*)((nint)other + 12));
            CSpeed_operator_assign((CSpeed*)((nint)b + 84), (CSpeed*)((nint)other + 84));
            CCourse_operator_assign((CCourse*)((nint)b + 108), (CCourse*)((nint)other + 108));
            CGpsDate_operator_assign((CGpsDate*)((nint)b + 128), (CGpsDate*)((nint)other + 128));
            CGpsTime_operator_assign((CGpsTime*)((nint)b + 156), (CGpsTime*)((nint)other + 156));
            *(int*)((nint)b + 184) = *(int*)((nint)other + 184);
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 188), (ATL.CStringT*)((nint)other + 188));
            *(int*)((nint)b + 192) = *(int*)((nint)other + 192);
        }

        return b;
    }

    /// <summary>
    /// CGpsDate keeps day, month and year as strings at +12, +16 and +20, with a validity int at
    /// +24. Latitude, longitude and time use the same layout.
    /// </summary>
    internal static unsafe void CGpsDate_SetDD(CGpsDate* b, ATL.CStringT* sDD) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sDD); }
    internal static unsafe void CGpsDate_SetMM(CGpsDate* b, ATL.CStringT* sMM) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sMM); }
    internal static unsafe void CGpsDate_SetYY(CGpsDate* b, ATL.CStringT* sYY) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sYY); }
    internal static unsafe int CGpsDate_IsValid(CGpsDate* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void CGpsDate_SetValid(CGpsDate* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    /// <summary>
    /// Same pattern as the other small GPS value types: the three strings go through
    /// CStringT_operator_assign, then the validity int is copied.
    /// </summary>
    internal static unsafe CGpsDate* CGpsDate_operator_assign(CGpsDate* b, CGpsDate* other) {
        if ((nint)b != (nint)other) {
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)other + 12));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), (ATL.CStringT*)((nint)other + 16));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    /// <summary>
    /// Latitude stores degrees, minutes and the cardinal point as text. No numeric range check
    /// happens in these setters.
    /// </summary>
    internal static unsafe void CGpsLatitude_SetDD(CGpsLatitude* b, ATL.CStringT* sDD) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sDD); }
    internal static unsafe void CGpsLatitude_SetMM(CGpsLatitude* b, ATL.CStringT* sMM) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sMM); }
    internal static unsafe void CGpsLatitude_SetCardinalPoint(CGpsLatitude* b, ATL.CStringT* sCardinalPoint) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sCardinalPoint); }
    internal static unsafe int CGpsLatitude_IsValid(CGpsLatitude* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void CGpsLatitude_SetValid(CGpsLatitude* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsLatitude* CGpsLatitude_operator_assign(CGpsLatitude* b, CGpsLatitude* other) {
        if ((nint)b != (nint)other) {
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)other + 12));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), (ATL.CStringT*)((nint)other + 16));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    /// <summary>
    /// Longitude uses the same layout as latitude, with the degree string (SetDDD) at +12.
    /// </summary>
    internal static unsafe void CGpsLongitude_SetDDD(CGpsLongitude* b, ATL.CStringT* sDDD) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sDDD); }
    internal static unsafe void CGpsLongitude_SetMM(CGpsLongitude* b, ATL.CStringT* sMM) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sMM); }
    internal static unsafe void CGpsLongitude_SetCardinalPoint(CGpsLongitude* b, ATL.CStringT* sCardinalPoint) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sCardinalPoint); }
    internal static unsafe int CGpsLongitude_IsValid(CGpsLongitude* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void CGpsLongitude_SetValid(CGpsLongitude* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsLongitude* CGpsLongitude_operator_assign(CGpsLongitude* b, CGpsLongitude* other) {
        if ((nint)b != (nint)other) {
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)other + 12));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), (ATL.CStringT*)((nint)other + 16));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    /// <summary>
    /// Latitude and longitude each span 28 bytes: 12 leading bytes, three strings at +12, +16 and
    /// +20, and a flag at +24. That is why the position places them at +12 and +40 and its own flag
    /// at +68 (40 + 28). Reset clears the position flag and then resets both parts.
    /// </summary>
    internal static unsafe void CGpsPosition_Reset(CGpsPosition* b) {
        *(int*)((nint)b + 68) = 0;
        CGpsLatitude_Reset((CGpsLatitude*)((nint)b + 12));
        CGpsLongitude_Reset((CGpsLongitude*)((nint)b + 40));
    }

    internal static unsafe int CGpsPosition_IsValid(CGpsPosition* b) { return *(int*)((nint)b + 68); }
    internal static unsafe void CGpsPosition_SetValid(CGpsPosition* b, int* bValid) { *(int*)((nint)b + 68) = *bValid; }

    /// <summary>
    /// Copies latitude, then longitude, through their own operators, then the position flag. The
    /// flag is copied as stored and is not recomputed from the two parts.
    /// </summary>
    internal static unsafe CGpsPosition* CGpsPosition_operator_assign(CGpsPosition* b, CGpsPosition* other) {
        if ((nint)b != (nint)other) {
            CGpsLatitude_operator_assign((CGpsLatitude*)((nint)b + 12), (CGpsLatitude*)((nint)other + 12));
            CGpsLongitude_operator_assign((CGpsLongitude*)((nint)b + 40), (CGpsLongitude*)((nint)other + 40));
            *(int*)((nint)b + 68) = *(int*)((nint)other + 68);
        }

        return b;
    }

    /// <summary>
    /// CGpsTime keeps hours, minutes and seconds as strings at +12, +16 and +20, with its flag at
    /// +24.
    /// </summary>
    internal static unsafe void CGpsTime_SetHH(CGpsTime* b, ATL.CStringT* sHH) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sHH); }
    internal static unsafe void CGpsTime_SetMM(CGpsTime* b, ATL.CStringT* sMM) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sMM); }
    internal static unsafe void CGpsTime_SetSS(CGpsTime* b, ATL.CStringT* sSS) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sSS); }
    internal static unsafe int CGpsTime_IsValid(CGpsTime* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void CGpsTime_SetValid(CGpsTime* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsTime* CGpsTime_operator_assign(CGpsTime* b, CGpsTime* other) {
        if ((nint)b != (nint)other) {
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)other + 12));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), (ATL.CStringT*)((nint)other + 16));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    /// <summary>
    /// CSpeed has two strings, the value at +12 and the unit at +16, so its validity flag is at +20
    /// instead of +24.
    /// </summary>
    internal static unsafe void CSpeed_SetValue(CSpeed* b, ATL.CStringT* sValue) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sValue); }
    internal static unsafe void CSpeed_SetUnitOfMeasurement(CSpeed* b, ATL.CStringT* sUnitOfMeasurement) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sUnitOfMeasurement); }
    internal static unsafe int CSpeed_IsValid(CSpeed* b) { return *(int*)((nint)b + 20); }
    internal static unsafe void CSpeed_SetValid(CSpeed* b, int* bValid) { *(int*)((nint)b + 20) = *bValid; }

    internal static unsafe CSpeed* CSpeed_operator_assign(CSpeed* b, CSpeed* other) {
        if ((nint)b != (nint)other) {
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), (ATL.CStringT*)((nint)other + 12));
            CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), (ATL.CStringT*)((nint)other + 16));
            *(int*)((nint)b + 20) = *(int*)((nint)other + 20);
        }

        return b;
    }

    /// <summary>
    /// Works on the member at +120: basic_ofstream_destructor runs first and basic_ios_destructor second on the same address.
    /// </summary>
    internal static unsafe void basic_ofstream_vbase_destructor(std.basic_ofstream* b) {
        std.basic_ofstream* member = (std.basic_ofstream*)((nint)b + 120);
        basic_ofstream_destructor(member);
        basic_ios_destructor((std.basic_ios*)member);
    }

    internal static unsafe void vector_section_Destroy(std.vector_section* b) { vector_section_Tidy(b); }
    internal static unsafe void vector_string_Destroy(std.vector_string* b) { vector_string_Tidy(b); }

    /// <summary>
    /// Measures _Ptr up to its terminating zero and then searches the string's contents from _Off
    /// through _Traits_find. An empty _Ptr gives length 0.
    /// </summary>
    internal static unsafe uint basic_string_find(std.basic_string* b, sbyte* _Ptr, uint _Off) {
        // Walks to the terminating zero the way strlen does. For "ab", end stops two bytes past
        // _Ptr, which gives a length of 2; an empty _Ptr skips the loop.
        sbyte* end = _Ptr;
        if (*_Ptr != 0) {
            do {
                end = (sbyte*)((nint)end + 1);
            } while (*end != 0);
        }

        sbyte* buffer;
        int length = (int)((nint)end - (nint)_Ptr);
        buffer = (sbyte*)b;
        int isLarge;
        // Same inline-or-heap rule as basic_string_erase: a capacity below 16 means the characters
        // start at the object's own address.
        if (16u > (uint)(*(int*)((nint)b + 20))) {
            isLarge = 0;
        } else {
            isLarge = 1;
        }

        if ((byte)isLarge != 0) {
            buffer = (sbyte*)((nint)(*(int*)b));
        }

        std.char_traits traits = default(std.char_traits);
        // The length of the searched string comes from +16, not from a terminator, so the full
        // stored length is searched. The result is whatever _Traits_find returns, including its
        // no-match value.
        return _Traits_find(buffer, (uint)(*(int*)((nint)b + 16)), _Off, _Ptr, (uint)length, traits);
    }

    /// <summary>
    /// Mirror of basic_string_find. It measures _Ptr and chooses the buffer the same way, then
    /// passes the same arguments to _Traits_rfind, which searches backward from _Off.
    /// </summary>
    internal static unsafe uint basic_string_rfind(std.basic_string* b, sbyte* _Ptr, uint _Off) {
        sbyte* end = _Ptr;
        if (*_Ptr != 0) {
            do {
                end = (sbyte*)((nint)end + 1);
            } while (*end != 0);
        }

        sbyte* buffer;
        int length = (int)((nint)end - (nint)_Ptr);
        buffer = (sbyte*)b;
        int isLarge;
        if (16u > (uint)(*(int*)((nint)b + 20))) {
            isLarge = 0;
        } else {
            isLarge = 1;
        }

        if ((byte)isLarge != 0) {
            buffer = (sbyte*)((nint)(*(int*)b));
        }

        std.char_traits traits = default(std.char_traits);
        return _Traits_rfind(buffer, (uint)(*(int*)((nint)b + 16)), _Off, _Ptr, (uint)length, traits);
    }

    /// <summary>
    /// Assignment that copies _Right's characters and length through basic_string_assign. Self-assignment is
    /// skipped, because basic_string_assign would read the source while overwriting it.
    /// </summary>
    internal static unsafe std.basic_string* basic_string_operator_assign(std.basic_string* b, std.basic_string* _Right) {
        if ((nint)b != (nint)_Right) {
            sbyte* source = (sbyte*)_Right;
            int isLarge;
            if (16u > (uint)(*(int*)((nint)_Right + 20))) {
                isLarge = 0;
            } else {
                isLarge = 1;
            }

            if ((byte)isLarge != 0) {
                source = (sbyte*)((nint)(*(int*)_Right));
            }

            basic_string_assign(b, source, (uint)(*(int*)((nint)_Right + 16)));
        }

        return b;
    }

    /// <summary>
    /// Runs section_Destroy on each 36-byte section in [_First, _Last). An empty range does nothing.
    /// </summary>
    internal static unsafe void vector_section_Destroy_range(std.vector_section* b, CIniFile.section* _First, CIniFile.section* _Last) {
        // Each step advances 36 bytes, one section. _Last must be reachable from _First in whole
        // steps, or the inequality test never stops the loop.
        CIniFile.section* current = _First;
        if ((nint)_First != (nint)_Last) {
            do {
                section_Destroy(current, 0u);
                current = (CIniFile.section*)((nint)current + 36);
            } while ((nint)current != (nint)_Last);
        }
    }

    /// <summary>
    /// Reads _Right's characters with the same inline-or-heap rule and passes the pointer and the
    /// length at +16 to basic_string_assign. The allocator argument is not read.
    /// </summary>
    internal static unsafe void basic_string_copy_construct(std.basic_string* b, std.basic_string* _Right, std.allocator __unnamed001) {
        sbyte* source = (sbyte*)_Right;
        int isLarge;
        if (16u > (uint)(*(int*)((nint)_Right + 20))) {
            isLarge = 0;
        } else {
            isLarge = 1;
        }

        if ((byte)isLarge != 0) {
            source = (sbyte*)((nint)(*(int*)_Right));
        }

        basic_string_assign(b, source, (uint)(*(int*)((nint)_Right + 16)));
    }

    /// <summary>
    /// Both return the vector's own address reinterpreted as its allocator.
    /// </summary>
    internal static unsafe std.allocator_section* vector_section_Getal(std.vector_section* b) { return (std.allocator_section*)b; }
    internal static unsafe std.allocator_string* vector_string_Getal(std.vector_string* b) { return (std.allocator_string*)b; }

    /// <summary>
    /// Uses the three ints at +0 (first), +4 (last) and +8 (end of storage). Example with first
    /// 1000 and last 1108: the old size is 3. A _Newsize of 1 sets last to 1036 and destroys the
    /// sections at 1036 and 1072; a _Newsize of 3 matches neither branch and does nothing.
    /// </summary>
    internal static unsafe void vector_section_resize(std.vector_section* b, uint _Newsize, std._Value_init_tag* _Val) {
        CIniFile.section* current, newLast;
        uint oldSize;
        int first;
        int last = *(int*)((nint)b + 4);
        first = *(int*)b;
        oldSize = (uint)((last - first) / 36);
        if (_Newsize < oldSize) {
            newLast = (CIniFile.section*)((int)(_Newsize * 36u) + first);
            CIniFile.section* end = (CIniFile.section*)last;
            current = newLast;
            if ((nint)newLast != (nint)end) {
                do {
                    section_Destroy(current, 0u);
                    current = (CIniFile.section*)((nint)current + 36);
                } while ((nint)current != (nint)end);
            }

            *(int*)((nint)b + 4) = (int)(nint)newLast;
        } else if (_Newsize > oldSize) {
            // Growing past the capacity needs a new block, which vector_section_Resize_reallocate provides. Otherwise the new
            // elements are built in place after the current last one.
            if (_Newsize > (uint)((*(int*)((nint)b + 8) - first) / 36)) {
                vector_section_Resize_reallocate(b, _Newsize, _Val);
            } else {
                // Spare capacity is used in place. section_Uninitialized_value_construct_n builds
                // _Newsize - oldSize sections from the old last and returns the new end, which is
                // stored at +4. With capacity 5 and size 3, a _Newsize of 5 builds 2.
                CIniFile.section* lastElement = (CIniFile.section*)last;
                *(int*)((nint)b + 4) = (int)(nint)section_Uninitialized_value_construct_n(lastElement, _Newsize - oldSize, (std.allocator_section*)b);
            }
        }
    }

    /// <summary>
    /// The lengths are compared first, so strings of different sizes return false without reading
    /// any characters, and two empty strings return true. "abc" against "abd" passes the length
    /// check and fails at index 2.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool basic_string_operator_equal(std.basic_string* b, std.basic_string* _Right) {
        sbyte* right = (sbyte*)_Right;
        if (16u <= (uint)(*(int*)((nint)_Right + 20))) {
            right = (sbyte*)((nint)(*(int*)_Right));
        }

        sbyte* left = (sbyte*)b;
        if (16u <= (uint)(*(int*)((nint)b + 20))) {
            left = (sbyte*)((nint)(*(int*)b));
        }

        uint length = (uint)(*(int*)((nint)b + 16));
        if (length != (uint)(*(int*)((nint)_Right + 16))) {
            return false;
        }

        for (uint index = 0u; index < length; index++) {
            if (*(byte*)((nint)left + (nint)index) != *(byte*)((nint)right + (nint)index)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Destroys every section from +0 up to +4 but leaves both pointers and the storage untouched.
    /// The elements must not be used or destroyed again afterwards.
    /// </summary>
    internal static unsafe void _Vector_val_section_Destroy(std._Vector_val_section* b) {
        CIniFile.section* current;
        CIniFile.section* last = *(CIniFile.section**)((nint)b + 4);
        current = *(CIniFile.section**)b;
        if ((nint)current != (nint)last) {
            do {
                section_Destroy(current, 0u);
                current = (CIniFile.section*)((nint)current + 36);
            } while ((nint)current != (nint)last);
        }
    }

    /// <summary>
    /// Grows the capacity by half of itself. 119304647 is the largest section count whose byte size
    /// fits in 32 bits (4294967295 / 36). Example: capacity 10 grows to 15, so a request of 12 gets
    /// 15 and a request of 20 gets 20.
    /// </summary>
    internal static unsafe uint vector_section_Calculate_growth(std.vector_section* b, uint _Newsize) {
        uint capacity = (uint)((*(int*)((nint)b + 8) - *(int*)b) / 36);
        uint grown;
        uint half = capacity >> 1;
        // When capacity plus half would pass the limit, the request is returned unchanged. With
        // capacity 100000000, half is 50000000, and 100000000 > 69304647, so growth is skipped.
        if (capacity > 119304647u - half) {
            return _Newsize;
        }

        grown = half + capacity;
        uint result;
        if (grown >= _Newsize) {
            result = grown;
        } else {
            result = _Newsize;
        }

        return result;
    }

    /// <summary>
    /// Allocates room for _Count sections. Counts over 119304647 would overflow _Count * 36, so
    /// they go to _Xlength_error first.
    /// </summary>
    internal static unsafe CIniFile.section* allocator_section_allocate(std.allocator_section* b, uint _Count) {
        if (_Count > 119304647u) {
            _Xlength_error();
        }

        // The earlier check keeps this product within 32 bits. For example, 200 sections need 7200
        // bytes and go to AllocateAligned, while 100 sections need 3600 bytes and go to new.
        uint bytes = _Count * 36u;
        void* memory;
        // Blocks of 4096 bytes or more go through AllocateAligned, and smaller ones through new. A count of 0
        // returns null without allocating.
        if (bytes >= 4096u) {
            memory = AllocateAligned(bytes);
        } else if (bytes != 0u) {
            memory = @new(bytes);
        } else {
            memory = null;
        }

        return (CIniFile.section*)memory;
    }

    /// <summary>
    /// Same growth rule as vector_section_Calculate_growth, for 24-byte string elements. 178956970 is 4294967295 / 24.
    /// </summary>
    internal static unsafe uint vector_string_Calculate_growth(std.vector_string* b, uint _Newsize) {
        uint capacity = (uint)((*(int*)((nint)b + 8) - *(int*)b) / 24);
        uint grown;
        uint half = capacity >> 1;
        if (capacity > 178956970u - half) {
            return _Newsize;
        }

        // Example: capacity 8 gives half 4 and grown 12, so a request of 9 yields 12 and a request
        // of 13 yields 13.
        grown = half + capacity;
        uint result;
        if (grown >= _Newsize) {
            result = grown;
        } else {
            result = _Newsize;
        }

        return result;
    }

    /// <summary>
    /// Overflow guard and size split as in allocator_section_allocate, with 24-byte elements.
    /// </summary>
    internal static unsafe std.basic_string* allocator_string_allocate(std.allocator_string* b, uint _Count) {
        if (_Count > 178956970u) {
            _Xlength_error();
        }

        // Example: 170 strings are 4080 bytes and use new; 171 strings are 4104 bytes and use
        // AllocateAligned.
        uint bytes = _Count * 24u;
        void* memory;
        if (bytes >= 4096u) {
            memory = AllocateAligned(bytes);
        } else if (bytes != 0u) {
            memory = @new(bytes);
        } else {
            memory = null;
        }

        return (std.basic_string*)memory;
    }

    /// <summary>
    /// Takes over _Right's three storage pointers (+0, +4 and +8) and zeroes them in _Right, which
    /// leaves _Right an empty vector. b's previous pointers are overwritten, not released, so b is
    /// expected to own no storage when this runs.
    /// </summary>
    internal static unsafe std.vector_string* vector_string_move_assign(std.vector_string* b, std.vector_string* _Right) {
        *(int*)b = *(int*)_Right;
        *(int*)((nint)b + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)b + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
        return b;
    }

    /// <summary>
    /// Runs CSimpleStringT_Empty on each of the twenty string members from +12 to +88.
    /// </summary>
    internal static unsafe void CMeteorologicalData_Reset(CMeteorologicalData* b) {
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 12));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 16));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 20));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 24));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 28));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 32));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 36));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 40));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 44));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 48));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 52));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 56));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 60));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 64));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 68));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 72));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 76));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 80));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 84));
        CSimpleStringT_Empty((ATL.CSimpleStringT*)((nint)b + 88));
    }

    /// <summary>
    /// These setters write three of the twenty strings that Reset empties: barometric pressure at
    /// +16, relative humidity at +24 and air temperature at +28.
    /// </summary>
    internal static unsafe void CMeteorologicalData_SetBarometricPressure(CMeteorologicalData* b, ATL.CStringT* sBarometricPressure) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sBarometricPressure); }
    internal static unsafe void CMeteorologicalData_SetRelativeHumidity(CMeteorologicalData* b, ATL.CStringT* sRelativeHumidity) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 24), sRelativeHumidity); }
    internal static unsafe void CMeteorologicalData_SetAirTemperature(CMeteorologicalData* b, ATL.CStringT* sAirTemperature) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 28), sAirTemperature); }
    /// <summary>
    /// The reading-enabled flag is an int at +4. The six port settings are CStringT members at +8
    /// through +28, four bytes apart. Each getter returns the member's address, so changes made
    /// through it go straight into the setup object.
    /// </summary>
    internal static unsafe void CSerialSetup_SetReadingEnabled(CSerialSetup* b, int* bReadingEnabled) { *(int*)((nint)b + 4) = *bReadingEnabled; }
    internal static unsafe ATL.CStringT* CSerialSetup_GetComPort(CSerialSetup* b) { return (ATL.CStringT*)((nint)b + 8); }
    internal static unsafe void CSerialSetup_SetComPort(CSerialSetup* b, ATL.CStringT* sComPort) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 8), sComPort); }
    internal static unsafe ATL.CStringT* CSerialSetup_GetBaudRate(CSerialSetup* b) { return (ATL.CStringT*)((nint)b + 12); }
    internal static unsafe void CSerialSetup_SetBaudRate(CSerialSetup* b, ATL.CStringT* sBaudRate) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 12), sBaudRate); }
    internal static unsafe ATL.CStringT* CSerialSetup_GetDataBits(CSerialSetup* b) { return (ATL.CStringT*)((nint)b + 16); }
    internal static unsafe void CSerialSetup_SetDataBits(CSerialSetup* b, ATL.CStringT* sDataBits) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 16), sDataBits); }
    internal static unsafe ATL.CStringT* CSerialSetup_GetParity(CSerialSetup* b) { return (ATL.CStringT*)((nint)b + 20); }
    internal static unsafe void CSerialSetup_SetParity(CSerialSetup* b, ATL.CStringT* sParity) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 20), sParity); }
    internal static unsafe ATL.CStringT* CSerialSetup_GetStopBits(CSerialSetup* b) { return (ATL.CStringT*)((nint)b + 24); }
    internal static unsafe void CSerialSetup_SetStopBits(CSerialSetup* b, ATL.CStringT* sStopBits) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 24), sStopBits); }
    internal static unsafe ATL.CStringT* CSerialSetup_GetFlowControl(CSerialSetup* b) { return (ATL.CStringT*)((nint)b + 28); }
    internal static unsafe void CSerialSetup_SetFlowControl(CSerialSetup* b, ATL.CStringT* sFlowControl) { CStringT_operator_assign((ATL.CStringT*)((nint)b + 28), sFlowControl); }

    /// <summary>
    /// Converts the text with atoi again before each comparison and checks eleven rates, from 300
    /// to 256000. Anything else, including text that atoi reads as 0, gives EBaudUnknown. atoi
    /// stops at the first non-digit, so "9600 bps" maps to EBaud9600, while "9,600" reads as 9 and
    /// maps to EBaudUnknown.
    /// </summary>
    internal static unsafe CSerial.EBaudrate BaudRateToEBaudrate(ATL.CStringT* sBaudRate) {
        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 300) {
            return CSerial.EBaudrate.EBaud300;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 1200) {
            return CSerial.EBaudrate.EBaud1200;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 2400) {
            return CSerial.EBaudrate.EBaud2400;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 4800) {
            return CSerial.EBaudrate.EBaud4800;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 9600) {
            return CSerial.EBaudrate.EBaud9600;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 19200) {
            return CSerial.EBaudrate.EBaud19200;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 38400) {
            return CSerial.EBaudrate.EBaud38400;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 57600) {
            return CSerial.EBaudrate.EBaud57600;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 115200) {
            return CSerial.EBaudrate.EBaud115200;
        }

        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) == 128000) {
            return CSerial.EBaudrate.EBaud128000;
        }

        CSerial.EBaudrate baudRate;
        if (atoi(CSimpleStringT_GetString((ATL.CSimpleStringT*)(sBaudRate))) != 256000) {
            baudRate = CSerial.EBaudrate.EBaudUnknown;
        } else {
            baudRate = CSerial.EBaudrate.EBaud256000;
        }
        return baudRate;
    }
}
