internal partial class Module1
{
    /// <summary>
    /// Truncates the string at b to _Off characters. The length at +16 may only shrink, so asking
    /// for more than the current length goes to btn().
    /// </summary>
    internal static unsafe std.az* bss(std.az* b, uint _Off) {
        if ((uint)(*(int*)((nint)b + 16)) < _Off) {
            btn();
        }

        *(int*)((nint)b + 16) = (int)_Off;
        // Short strings sit inline in the object and longer ones sit in a heap block whose pointer
        // is stored at offset 0. The capacity at +20 tells them apart: below 16 means inline.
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

    internal static unsafe void buv(CPerson* b, ATL.ay* sName) { cyn((ATL.ay*)((nint)b + 16), sName); }
    internal static unsafe void buw(CPerson* b, ATL.ay* sEmail) { cyn((ATL.ay*)((nint)b + 20), sEmail); }
    internal static unsafe void bux(CPerson* b, ATL.ay* sPhone) { cyn((ATL.ay*)((nint)b + 24), sPhone); }
    internal static unsafe int buy(CSyncObject* b, int A_0, int* A_1) { return 1; }
    internal static unsafe int bvb(CCriticalSection* b, uint dwTimeout) { EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)b + 8)); return 1; }
    internal static unsafe int bvc(CCriticalSection* b) { LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)b + 8)); return 1; }
    internal static unsafe void bvn(CReportFile* b, ATL.ay* sPcDate) { cyn((ATL.ay*)((nint)b + 20), sPcDate); }

    /// <summary>
    /// Creates a named mapping backed by the paging file, sized by the value at +20, and maps a
    /// view of it. The result is recorded in fields: +12 mapping handle, +16 view, +32 "already
    /// existed", +36 "opened", +40 last error (0 on success).
    /// </summary>
    internal static unsafe void bvt(CSharedMemory* b, int bReadOnly) {
        // Everything between this call and dch at the end runs as one unit, so keep every early
        // exit inside that pair.
        dcg(*(int*)((nint)b + 48), uint.MaxValue);
        *(int*)((nint)b + 40) = 0;
        *(int*)((nint)b + 24) = bReadOnly;
        int protection;
        // PAGE_READWRITE (4) or PAGE_READONLY (2), chosen by bReadOnly. Only the exact value 1
        // selects read-only.
        if (bReadOnly != 1) {
            protection = 4;
        } else {
            protection = 2;
        }

        void* view;
        uint mapping;
        uint pageProtection = (uint)protection;
        *(int*)((nint)b + 12) = (int)(nint)CreateFileMappingA((void*)(-1), null, pageProtection, 0u, (uint)(*(int*)((nint)b + 20)), cyq((ATL.bi*)((nint)b + 28)));
        // ERROR_ALREADY_EXISTS (183) means another process created the name first. The call still
        // returns a usable handle to that mapping, and its size stays as that process set it.
        if (GetLastError() == 183u) {
            *(int*)((nint)b + 32) = 1;
        }

        mapping = (uint)(*(int*)((nint)b + 12));
        if (mapping == 0u) {
            *(int*)((nint)b + 40) = (int)GetLastError();
        } else {
            // FILE_MAP_ALL_ACCESS (983071), or FILE_MAP_READ (4) on read-only pages. A length of +20
            // bytes maps exactly the shared block size and not the whole mapping.
            view = MapViewOfFile((void*)mapping, protection == 2 ? 4u : 983071u, 0u, 0u, (uint)(*(int*)((nint)b + 20)));
            *(int*)((nint)b + 16) = (int)(nint)view;
            if (view == null) {
                *(int*)((nint)b + 40) = (int)GetLastError();
                CloseHandle((void*)(nint)(*(int*)((nint)b + 12)));
                *(int*)((nint)b + 12) = -1;
            } else {
                *(int*)((nint)b + 36) = 1;
            }
        }

        dch(*(int*)((nint)b + 48));
    }

    /// <summary>
    /// Attaches to a mapping that another process must already have created under the name at +28.
    /// It fills the same fields as bvt except the "already existed" flag at +32.
    /// </summary>
    internal static unsafe void bvu(CSharedMemory* b, int bReadOnly) {
        dcg(*(int*)((nint)b + 48), uint.MaxValue);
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

        void* mapping = OpenFileMappingA((uint)access, 0, cyq((ATL.bi*)((nint)b + 28)));
        *(int*)((nint)b + 12) = (int)(nint)mapping;
        // OpenFileMappingA returns null, not -1, on failure, for example when no process has
        // created the name yet.
        if (mapping == null) {
            *(int*)((nint)b + 40) = (int)GetLastError();
        } else {
            void* view = MapViewOfFile(mapping, (uint)access, 0u, 0u, (uint)(*(int*)((nint)b + 20)));
            *(int*)((nint)b + 16) = (int)(nint)view;
            if (view == null) {
                *(int*)((nint)b + 40) = (int)GetLastError();
                CloseHandle((void*)(nint)(*(int*)((nint)b + 12)));
                *(int*)((nint)b + 12) = -1;
            } else {
                *(int*)((nint)b + 36) = 1;
            }
        }

        dch(*(int*)((nint)b + 48));
    }

    /// <summary>
    /// Releases the view and the mapping handle. It can be called more than once because each field
    /// is reset after it is released.
    /// </summary>
    internal static unsafe void bvv(CSharedMemory* b) {
        dcg(*(int*)((nint)b + 48), uint.MaxValue);
        *(int*)((nint)b + 40) = 0;
        uint mapping;
        uint view = (uint)(*(int*)((nint)b + 16));
        if (view != 0u) {
            // Flushing before unmapping pushes pending writes to the backing store first. A length
            // of 0 flushes the whole view.
            FlushViewOfFile((void*)view, 0u);
            if (UnmapViewOfFile((void*)(nint)(*(int*)((nint)b + 16))) == 0) {
                *(int*)((nint)b + 40) = (int)GetLastError();
            }

            *(int*)((nint)b + 16) = 0;
        }

        mapping = (uint)(*(int*)((nint)b + 12));
        // -1 marks "no handle" here, so the handle field must hold -1, not 0, whenever nothing is
        // open.
        if (mapping != uint.MaxValue) {
            CloseHandle((void*)mapping);
            *(int*)((nint)b + 12) = -1;
        }

        dch(*(int*)((nint)b + 48));
    }

    /// <summary>
    /// Nonzero when bvt found the name already created by another process.
    /// </summary>
    internal static unsafe int bvx(CSharedMemory* b) { return *(int*)((nint)b + 32); }
    /// <summary>
    /// Nonzero only after a view was mapped successfully.
    /// </summary>
    internal static unsafe int bvy(CSharedMemory* b) { return *(int*)((nint)b + 36); }
    internal static unsafe void bwf(CShip* b, ATL.ay* sCompanyName) { cyn((ATL.ay*)((nint)b + 12), sCompanyName); }
    internal static unsafe void bwh(CShip* b, ATL.ay* sName) { cyn((ATL.ay*)((nint)b + 16), sName); }
    internal static unsafe void bwj(CShip* b, ATL.ay* sImoNumber) { cyn((ATL.ay*)((nint)b + 24), sImoNumber); }
    internal static unsafe void bwl(CShip* b, ATL.ay* sCallSign) { cyn((ATL.ay*)((nint)b + 28), sCallSign); }
    internal static unsafe void bwn(CShip* b, ATL.ay* sMaximumSpeed) { cyn((ATL.ay*)((nint)b + 32), sMaximumSpeed); }
    internal static unsafe void bwo(CShip* b, ATL.ay* sInmarsatNumber) { cyn((ATL.ay*)((nint)b + 80), sInmarsatNumber); }
    internal static unsafe void bwp(CShip* b, ATL.ay* sInmarsatEquipmentType) { cyn((ATL.ay*)((nint)b + 84), sInmarsatEquipmentType); }

    /// <summary>
    /// Factory that allocates 224 bytes and constructs a CSeasStatusBar in them. If bwx throws,
    /// constructed stays false and the finally block releases the raw memory through bdg, so the
    /// allocation does not leak.
    /// </summary>
    internal static unsafe CObject* bwq() {
        CSeasStatusBar* statusBar = (CSeasStatusBar*)@new(224u);
        bool constructed = false;
        CSeasStatusBar* result;
        try {
            if (statusBar != null) {
                result = bwx(statusBar);
                constructed = true;
            } else {
                result = null;
                constructed = true;
            }
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&bdg), (void*)statusBar);
            }
        }

        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* bwr() { return dcl(); }
    internal static unsafe AFX_MSGMAP* bwt(CSeasStatusBar* b) { return bwu(); }
    internal static unsafe void bxi(CAdminInfoDecoder* b, ATL.ay* sAdminInfoString) { cyn((ATL.ay*)((nint)b + 12), sAdminInfoString); }
    internal static unsafe CSerial* bxx(CSerialPortHandle* b) { return (CSerial*)(nint)(*(int*)((nint)b + 1044)); }

    /// <summary>
    /// Copy-assignment. The string members are copied through cyn, and the 1000 plain bytes from
    /// +16 to +1015 are copied one by one.
    /// </summary>
    internal static unsafe CSerialPortHandle* byy(CSerialPortHandle* b, CSerialPortHandle* A_0) {
        cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)A_0 + 12));
        CSerialPortHandle* destination = (CSerialPortHandle*)((nint)b + 16);
        uint remaining;
        // The source is reached as destination plus a fixed distance, so one pointer walks both
        // blocks. For example, if A_0 is 0x200 above b, every destination byte reads the byte
        // 0x200 further on.
        int offset = (int)((nint)A_0 - (nint)b);
        remaining = 1000u;
        do {
            *(sbyte*)destination = *(sbyte*)(offset + (nint)destination);
            destination = (CSerialPortHandle*)((nint)destination + 1);
            remaining = remaining - 1u;
        } while (remaining > 0u);

        cyn((ATL.ay*)((nint)b + 1016), (ATL.ay*)((nint)A_0 + 1016));
        cyn((ATL.ay*)((nint)b + 1020), (ATL.ay*)((nint)A_0 + 1020));
        cyn((ATL.ay*)((nint)b + 1024), (ATL.ay*)((nint)A_0 + 1024));
        cyn((ATL.ay*)((nint)b + 1028), (ATL.ay*)((nint)A_0 + 1028));
        cyn((ATL.ay*)((nint)b + 1032), (ATL.ay*)((nint)A_0 + 1032));
        cyn((ATL.ay*)((nint)b + 1036), (ATL.ay*)((nint)A_0 + 1036));
        cyn((ATL.ay*)((nint)b + 1040), (ATL.ay*)((nint)A_0 + 1040));
        *(int*)((nint)b + 1044) = *(int*)((nint)A_0 + 1044);
        *(int*)((nint)b + 1048) = *(int*)((nint)A_0 + 1048);
        return b;
    }

    internal static unsafe void bzo(CCourse* b, ATL.ay* sValue) { cyn((ATL.ay*)((nint)b + 12), sValue); }
    internal static unsafe int bzp(CCourse* b) { return *(int*)((nint)b + 16); }
    internal static unsafe void bzq(CCourse* b, int* bValid) { *(int*)((nint)b + 16) = *bValid; }

    /// <summary>
    /// Assignment with a self-check. Without it, copying a string onto itself through cyn would
    /// read a value while it is being replaced.
    /// </summary>
    internal static unsafe CCourse* bzr(CCourse* b, CCourse* other) {
        if ((nint)b != (nint)other) {
            cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)other + 12));
            *(int*)((nint)b + 16) = *(int*)((nint)other + 16);
        }

        return b;
    }

    internal static unsafe void bzv(CGpsData* b, fo* pSpeed) { cct((CSpeed*)((nint)b + 84), caj(pSpeed)); }
    internal static unsafe void bzx(CGpsData* b, fn* pCourse) { bzr((CCourse*)((nint)b + 108), cah(pCourse)); }
    internal static unsafe int cab(CGpsData* b) { return *(int*)((nint)b + 192); }
    internal static unsafe void cac(CGpsData* b, int* bValid) { *(int*)((nint)b + 192) = *bValid; }

    /// <summary>
    /// Copies the parts in layout order: position +12, speed +84, course +108, date +128, time
    /// +156, then the plain fields. Each part has its own self-check, and this outer check skips
    /// all of them at once.
    /// </summary>
    internal static unsafe CGpsData* cad(CGpsData* b, CGpsData* other) {
        if ((nint)b != (nint)other) {
            cca((CGpsPosition*)((nint)b + 12), (CGpsPosition*)((nint)other + 12));
            cct((CSpeed*)((nint)b + 84), (CSpeed*)((nint)other + 84));
            bzr((CCourse*)((nint)b + 108), (CCourse*)((nint)other + 108));
            cax((CGpsDate*)((nint)b + 128), (CGpsDate*)((nint)other + 128));
            ccl((CGpsTime*)((nint)b + 156), (CGpsTime*)((nint)other + 156));
            *(int*)((nint)b + 184) = *(int*)((nint)other + 184);
            cyn((ATL.ay*)((nint)b + 188), (ATL.ay*)((nint)other + 188));
            *(int*)((nint)b + 192) = *(int*)((nint)other + 192);
        }

        return b;
    }

    internal static unsafe void caq(CGpsDate* b, ATL.ay* sDD) { cyn((ATL.ay*)((nint)b + 12), sDD); }
    internal static unsafe void cas(CGpsDate* b, ATL.ay* sMM) { cyn((ATL.ay*)((nint)b + 16), sMM); }
    internal static unsafe void cau(CGpsDate* b, ATL.ay* sYY) { cyn((ATL.ay*)((nint)b + 20), sYY); }
    internal static unsafe int cav(CGpsDate* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void caw(CGpsDate* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsDate* cax(CGpsDate* b, CGpsDate* other) {
        if ((nint)b != (nint)other) {
            cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)other + 12));
            cyn((ATL.ay*)((nint)b + 16), (ATL.ay*)((nint)other + 16));
            cyn((ATL.ay*)((nint)b + 20), (ATL.ay*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    internal static unsafe void cbb(CGpsLatitude* b, ATL.ay* sDD) { cyn((ATL.ay*)((nint)b + 12), sDD); }
    internal static unsafe void cbd(CGpsLatitude* b, ATL.ay* sMM) { cyn((ATL.ay*)((nint)b + 16), sMM); }
    internal static unsafe void cbf(CGpsLatitude* b, ATL.ay* sCardinalPoint) { cyn((ATL.ay*)((nint)b + 20), sCardinalPoint); }
    internal static unsafe int cbg(CGpsLatitude* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void cbh(CGpsLatitude* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsLatitude* cbi(CGpsLatitude* b, CGpsLatitude* other) {
        if ((nint)b != (nint)other) {
            cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)other + 12));
            cyn((ATL.ay*)((nint)b + 16), (ATL.ay*)((nint)other + 16));
            cyn((ATL.ay*)((nint)b + 20), (ATL.ay*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    internal static unsafe void cbm(CGpsLongitude* b, ATL.ay* sDDD) { cyn((ATL.ay*)((nint)b + 12), sDDD); }
    internal static unsafe void cbo(CGpsLongitude* b, ATL.ay* sMM) { cyn((ATL.ay*)((nint)b + 16), sMM); }
    internal static unsafe void cbq(CGpsLongitude* b, ATL.ay* sCardinalPoint) { cyn((ATL.ay*)((nint)b + 20), sCardinalPoint); }
    internal static unsafe int cbr(CGpsLongitude* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void cbs(CGpsLongitude* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsLongitude* cbt(CGpsLongitude* b, CGpsLongitude* other) {
        if ((nint)b != (nint)other) {
            cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)other + 12));
            cyn((ATL.ay*)((nint)b + 16), (ATL.ay*)((nint)other + 16));
            cyn((ATL.ay*)((nint)b + 20), (ATL.ay*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    /// <summary>
    /// Clears the position's valid flag before resetting the latitude and longitude parts.
    /// </summary>
    internal static unsafe void cbv(CGpsPosition* b) {
        *(int*)((nint)b + 68) = 0;
        caz((CGpsLatitude*)((nint)b + 12));
        cbk((CGpsLongitude*)((nint)b + 40));
    }

    internal static unsafe int cby(CGpsPosition* b) { return *(int*)((nint)b + 68); }
    internal static unsafe void cbz(CGpsPosition* b, int* bValid) { *(int*)((nint)b + 68) = *bValid; }

    internal static unsafe CGpsPosition* cca(CGpsPosition* b, CGpsPosition* other) {
        if ((nint)b != (nint)other) {
            cbi((CGpsLatitude*)((nint)b + 12), (CGpsLatitude*)((nint)other + 12));
            cbt((CGpsLongitude*)((nint)b + 40), (CGpsLongitude*)((nint)other + 40));
            *(int*)((nint)b + 68) = *(int*)((nint)other + 68);
        }

        return b;
    }

    internal static unsafe void cce(CGpsTime* b, ATL.ay* sHH) { cyn((ATL.ay*)((nint)b + 12), sHH); }
    internal static unsafe void ccg(CGpsTime* b, ATL.ay* sMM) { cyn((ATL.ay*)((nint)b + 16), sMM); }
    internal static unsafe void cci(CGpsTime* b, ATL.ay* sSS) { cyn((ATL.ay*)((nint)b + 20), sSS); }
    internal static unsafe int ccj(CGpsTime* b) { return *(int*)((nint)b + 24); }
    internal static unsafe void cck(CGpsTime* b, int* bValid) { *(int*)((nint)b + 24) = *bValid; }

    internal static unsafe CGpsTime* ccl(CGpsTime* b, CGpsTime* other) {
        if ((nint)b != (nint)other) {
            cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)other + 12));
            cyn((ATL.ay*)((nint)b + 16), (ATL.ay*)((nint)other + 16));
            cyn((ATL.ay*)((nint)b + 20), (ATL.ay*)((nint)other + 20));
            *(int*)((nint)b + 24) = *(int*)((nint)other + 24);
        }

        return b;
    }

    internal static unsafe void ccp(CSpeed* b, ATL.ay* sValue) { cyn((ATL.ay*)((nint)b + 12), sValue); }
    internal static unsafe void ccq(CSpeed* b, ATL.ay* sUnitOfMeasurement) { cyn((ATL.ay*)((nint)b + 16), sUnitOfMeasurement); }
    internal static unsafe int ccr(CSpeed* b) { return *(int*)((nint)b + 20); }
    internal static unsafe void ccs(CSpeed* b, int* bValid) { *(int*)((nint)b + 20) = *bValid; }

    internal static unsafe CSpeed* cct(CSpeed* b, CSpeed* other) {
        if ((nint)b != (nint)other) {
            cyn((ATL.ay*)((nint)b + 12), (ATL.ay*)((nint)other + 12));
            cyn((ATL.ay*)((nint)b + 16), (ATL.ay*)((nint)other + 16));
            *(int*)((nint)b + 20) = *(int*)((nint)other + 20);
        }

        return b;
    }

    /// <summary>
    /// Works on the member at +120: cdi runs first and daq second on the same address.
    /// </summary>
    internal static unsafe void ccz(std.hb* b) {
        std.hb* member = (std.hb*)((nint)b + 120);
        cdi(member);
        daq((std.bf*)member);
    }

    internal static unsafe void cdk(std.eg* b) { cdp(b); }
    internal static unsafe void cdl(std.eh* b) { cdr(b); }

    /// <summary>
    /// Measures _Ptr up to its terminating zero and then searches the string's contents from _Off
    /// through cea. An empty _Ptr gives length 0.
    /// </summary>
    internal static unsafe uint cdm(std.az* b, sbyte* _Ptr, uint _Off) {
        sbyte* end = _Ptr;
        if (*_Ptr != 0) {
            do {
                end = (sbyte*)((nint)end + 1);
            } while (*end != 0);
        }

        sbyte* buffer;
        // Example: for "ABC" the loop stops at the zero byte, so end - _Ptr is 3.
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

        std.aq traits = default(std.aq);
        return cea(buffer, (uint)(*(int*)((nint)b + 16)), _Off, _Ptr, (uint)length, traits);
    }

    internal static unsafe uint cdn(std.az* b, sbyte* _Ptr, uint _Off) {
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

        std.aq traits = default(std.aq);
        return ceb(buffer, (uint)(*(int*)((nint)b + 16)), _Off, _Ptr, (uint)length, traits);
    }

    /// <summary>
    /// Assignment that copies _Right's characters and length through bif. Self-assignment is
    /// skipped, because bif would read the source while overwriting it.
    /// </summary>
    internal static unsafe std.az* dfi(std.az* b, std.az* _Right) {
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

            bif(b, source, (uint)(*(int*)((nint)_Right + 16)));
        }

        return b;
    }

    /// <summary>
    /// Runs cei on each 36-byte section in [_First, _Last). An empty range does nothing.
    /// </summary>
    internal static unsafe void cdq(std.eg* b, CIniFile.section* _First, CIniFile.section* _Last) {
        CIniFile.section* current = _First;
        if ((nint)_First != (nint)_Last) {
            do {
                cei(current, 0u);
                current = (CIniFile.section*)((nint)current + 36);
            } while ((nint)current != (nint)_Last);
        }
    }

    internal static unsafe void cdt(std.az* b, std.az* _Right, std.ax __unnamed001) {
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

        bif(b, source, (uint)(*(int*)((nint)_Right + 16)));
    }

    internal static unsafe std.ej* cdu(std.eg* b) { return (std.ej*)b; }
    internal static unsafe std.ek* cdw(std.eh* b) { return (std.ek*)b; }

    /// <summary>
    /// Resizes the section vector. Offset 0 holds the first element, +4 the end of the used
    /// elements, and +8 the end of capacity, with 36 bytes per element.
    /// </summary>
    internal static unsafe void cdy(std.eg* b, uint _Newsize, std._Value_init_tag* _Val) {
        CIniFile.section* current, newLast;
        uint oldSize;
        int first;
        int last = *(int*)((nint)b + 4);
        first = *(int*)b;
        oldSize = (uint)((last - first) / 36);
        // Shrinking destroys the tail elements first and only then moves the end pointer back, so
        // no destroyed element stays inside the used range.
        if (_Newsize < oldSize) {
            newLast = (CIniFile.section*)((int)(_Newsize * 36u) + first);
            CIniFile.section* end = (CIniFile.section*)last;
            current = newLast;
            if ((nint)newLast != (nint)end) {
                do {
                    cei(current, 0u);
                    current = (CIniFile.section*)((nint)current + 36);
                } while ((nint)current != (nint)end);
            }

            *(int*)((nint)b + 4) = (int)(nint)newLast;
        } else if (_Newsize > oldSize) {
            // Growing past the capacity needs a new block, which cee provides. Otherwise the new
            // elements are built in place after the current last one.
            if (_Newsize > (uint)((*(int*)((nint)b + 8) - first) / 36)) {
                cee(b, _Newsize, _Val);
            } else {
                CIniFile.section* lastElement = (CIniFile.section*)last;
                *(int*)((nint)b + 4) = (int)(nint)ceg(lastElement, _Newsize - oldSize, (std.ej*)b);
            }
        }
    }

    /// <summary>
    /// The value is marshalled as a single byte so that native callers receive a C++ bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ced(std.az* b, std.az* _Right) {
        sbyte* right = (sbyte*)_Right;
        if (16u <= (uint)(*(int*)((nint)_Right + 20))) {
            right = (sbyte*)((nint)(*(int*)_Right));
        }

        sbyte* left = (sbyte*)b;
        if (16u <= (uint)(*(int*)((nint)b + 20))) {
            left = (sbyte*)((nint)(*(int*)b));
        }

        // Equal only when the lengths match and every byte matches. Two empty strings are equal.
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

    internal static unsafe void cek(std.he* b) {
        CIniFile.section* current;
        CIniFile.section* last = *(CIniFile.section**)((nint)b + 4);
        current = *(CIniFile.section**)b;
        if ((nint)current != (nint)last) {
            do {
                cei(current, 0u);
                current = (CIniFile.section*)((nint)current + 36);
            } while ((nint)current != (nint)last);
        }
    }

    /// <summary>
    /// Proposes a new capacity 1.5 times the current one, or _Newsize if that is larger. Example:
    /// capacity 10 gives 15, and a request for 20 gives 20.
    /// </summary>
    internal static unsafe uint cen(std.eg* b, uint _Newsize) {
        uint capacity = (uint)((*(int*)((nint)b + 8) - *(int*)b) / 36);
        uint grown;
        uint half = capacity >> 1;
        // 119304647 is the largest count of 36-byte elements that fits in 32 bits (4294967295 /
        // 36). Near that limit the growth by half is skipped and the exact size is used.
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
    /// they go to bdu first.
    /// </summary>
    internal static unsafe CIniFile.section* ceo(std.ej* b, uint _Count) {
        if (_Count > 119304647u) {
            bdu();
        }

        uint bytes = _Count * 36u;
        void* memory;
        // Blocks of 4096 bytes or more go through bgf, and smaller ones through new. A count of 0
        // returns null without allocating.
        if (bytes >= 4096u) {
            memory = bgf(bytes);
        } else if (bytes != 0u) {
            memory = @new(bytes);
        } else {
            memory = null;
        }

        return (CIniFile.section*)memory;
    }

    /// <summary>
    /// Same growth rule as cen, for 24-byte string elements. 178956970 is 4294967295 / 24.
    /// </summary>
    internal static unsafe uint cer(std.eh* b, uint _Newsize) {
        uint capacity = (uint)((*(int*)((nint)b + 8) - *(int*)b) / 24);
        uint grown;
        uint half = capacity >> 1;
        if (capacity > 178956970u - half) {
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
    /// Overflow guard and size split as in ceo, with 24-byte elements.
    /// </summary>
    internal static unsafe std.az* ces(std.ek* b, uint _Count) {
        if (_Count > 178956970u) {
            bdu();
        }

        uint bytes = _Count * 24u;
        void* memory;
        if (bytes >= 4096u) {
            memory = bgf(bytes);
        } else if (bytes != 0u) {
            memory = @new(bytes);
        } else {
            memory = null;
        }

        return (std.az*)memory;
    }

    /// <summary>
    /// Move-assignment. b takes _Right's three pointers and _Right is left empty, so only one owner
    /// frees the block. Any block b held before is not released here.
    /// </summary>
    internal static unsafe std.eh* cey(std.eh* b, std.eh* _Right) {
        *(int*)b = *(int*)_Right;
        *(int*)((nint)b + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)b + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
        return b;
    }

    /// <summary>
    /// Runs czh on each of the twenty string members from +12 to +88.
    /// </summary>
    internal static unsafe void cft(CMeteorologicalData* b) {
        czh((ATL.bi*)((nint)b + 12));
        czh((ATL.bi*)((nint)b + 16));
        czh((ATL.bi*)((nint)b + 20));
        czh((ATL.bi*)((nint)b + 24));
        czh((ATL.bi*)((nint)b + 28));
        czh((ATL.bi*)((nint)b + 32));
        czh((ATL.bi*)((nint)b + 36));
        czh((ATL.bi*)((nint)b + 40));
        czh((ATL.bi*)((nint)b + 44));
        czh((ATL.bi*)((nint)b + 48));
        czh((ATL.bi*)((nint)b + 52));
        czh((ATL.bi*)((nint)b + 56));
        czh((ATL.bi*)((nint)b + 60));
        czh((ATL.bi*)((nint)b + 64));
        czh((ATL.bi*)((nint)b + 68));
        czh((ATL.bi*)((nint)b + 72));
        czh((ATL.bi*)((nint)b + 76));
        czh((ATL.bi*)((nint)b + 80));
        czh((ATL.bi*)((nint)b + 84));
        czh((ATL.bi*)((nint)b + 88));
    }

    internal static unsafe void cfw(CMeteorologicalData* b, ATL.ay* sBarometricPressure) { cyn((ATL.ay*)((nint)b + 16), sBarometricPressure); }
    internal static unsafe void cfy(CMeteorologicalData* b, ATL.ay* sRelativeHumidity) { cyn((ATL.ay*)((nint)b + 24), sRelativeHumidity); }
    internal static unsafe void cga(CMeteorologicalData* b, ATL.ay* sAirTemperature) { cyn((ATL.ay*)((nint)b + 28), sAirTemperature); }
    /// <summary>
    /// Only the flag is stored here. The port settings are kept separately at +8 to +28.
    /// </summary>
    internal static unsafe void cgr(CSerialSetup* b, int* bReadingEnabled) { *(int*)((nint)b + 4) = *bReadingEnabled; }
    internal static unsafe ATL.ay* cgs(CSerialSetup* b) { return (ATL.ay*)((nint)b + 8); }
    internal static unsafe void cgt(CSerialSetup* b, ATL.ay* sComPort) { cyn((ATL.ay*)((nint)b + 8), sComPort); }
    internal static unsafe ATL.ay* cgu(CSerialSetup* b) { return (ATL.ay*)((nint)b + 12); }
    internal static unsafe void cgv(CSerialSetup* b, ATL.ay* sBaudRate) { cyn((ATL.ay*)((nint)b + 12), sBaudRate); }
    internal static unsafe ATL.ay* cgw(CSerialSetup* b) { return (ATL.ay*)((nint)b + 16); }
    internal static unsafe void cgx(CSerialSetup* b, ATL.ay* sDataBits) { cyn((ATL.ay*)((nint)b + 16), sDataBits); }
    internal static unsafe ATL.ay* cgy(CSerialSetup* b) { return (ATL.ay*)((nint)b + 20); }
    internal static unsafe void cgz(CSerialSetup* b, ATL.ay* sParity) { cyn((ATL.ay*)((nint)b + 20), sParity); }
    internal static unsafe ATL.ay* cha(CSerialSetup* b) { return (ATL.ay*)((nint)b + 24); }
    internal static unsafe void chb(CSerialSetup* b, ATL.ay* sStopBits) { cyn((ATL.ay*)((nint)b + 24), sStopBits); }
    internal static unsafe ATL.ay* chc(CSerialSetup* b) { return (ATL.ay*)((nint)b + 28); }
    internal static unsafe void chd(CSerialSetup* b, ATL.ay* sFlowControl) { cyn((ATL.ay*)((nint)b + 28), sFlowControl); }

    /// <summary>
    /// Maps a baud-rate string to the enum. atoi reads "9600" as 9600, and text that is not a
    /// number gives 0, which ends as EBaudUnknown, as does any rate not listed here.
    /// </summary>
    internal static unsafe CSerial.EBaudrate che(ATL.ay* sBaudRate) {
        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 300) {
            return CSerial.EBaudrate.EBaud300;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 1200) {
            return CSerial.EBaudrate.EBaud1200;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 2400) {
            return CSerial.EBaudrate.EBaud2400;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 4800) {
            return CSerial.EBaudrate.EBaud4800;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 9600) {
            return CSerial.EBaudrate.EBaud9600;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 19200) {
            return CSerial.EBaudrate.EBaud19200;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 38400) {
            return CSerial.EBaudrate.EBaud38400;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 57600) {
            return CSerial.EBaudrate.EBaud57600;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 115200) {
            return CSerial.EBaudrate.EBaud115200;
        }

        if (atoi(cyq((ATL.bi*)(sBaudRate))) == 128000) {
            return CSerial.EBaudrate.EBaud128000;
        }

        CSerial.EBaudrate baudRate;
        if (atoi(cyq((ATL.bi*)(sBaudRate))) != 256000) {
            baudRate = CSerial.EBaudrate.EBaudUnknown;
        } else {
            baudRate = CSerial.EBaudrate.EBaud256000;
        }
        return baudRate;
    }
}
