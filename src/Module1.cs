using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using ATL;
using std;

internal partial class Module1
{
    /// <summary>
    /// Turns a failing HRESULT into an MFC exception. Only -2147024882 gets the memory exception;
    /// every other value, including success codes, goes to the OLE exception path.
    /// </summary>
    internal static void ThrowHResult(int hr)
    {
        if (hr == -2147024882)
        {
            // If this call throws, as its name suggests, the call below is not reached for this
            // value.
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Has an empty body, so archives pass through with nothing read or written.
    /// </summary>
    internal static unsafe void ObjectSerialize(CObject* b, CArchive* ar)
    {
    }

    internal static unsafe void DeletePointer(void* p)
    {
        delete(p);
    }

    internal static unsafe void ObjectAssertValid(CObject* b)
    {
    }

    internal static unsafe void ObjectDump(CObject* b, CDumpContext* dc)
    {
    }

    internal static unsafe void RegisterExitCleanup()
    {
        // Registers the weather-station app destroy routine with the managed atexit list, so it
        // runs when the process shuts down.
        _atexit_m((delegate*<void>)(&CAXWeatherStationApp_Destroy));
    }

    /// <summary>
    /// Copies each field from offset 12 up to 84 from `src` into `b`, member by member. The bytes
    /// before offset 12 are not touched. The string fields use CStringT assignment rather than a
    /// raw memory copy, so each string's own copy rules apply. Returns `b` so the call can be
    /// chained like an assignment operator.
    /// </summary>
    internal static unsafe CShip* CopyShip(CShip* b, CShip* src)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 12), (CStringT*)((nint)src + 12));
        CStringT_operator_assign((CStringT*)((nint)b + 16), (CStringT*)((nint)src + 16));
        *(int*)((nint)b + 20) = *(int*)((nint)src + 20);
        CStringT_operator_assign((CStringT*)((nint)b + 24), (CStringT*)((nint)src + 24));
        CStringT_operator_assign((CStringT*)((nint)b + 28), (CStringT*)((nint)src + 28));
        CStringT_operator_assign((CStringT*)((nint)b + 32), (CStringT*)((nint)src + 32));
        CStringT_operator_assign((CStringT*)((nint)b + 36), (CStringT*)((nint)src + 36));
        CStringT_operator_assign((CStringT*)((nint)b + 40), (CStringT*)((nint)src + 40));
        CStringT_operator_assign((CStringT*)((nint)b + 44), (CStringT*)((nint)src + 44));
        CStringT_operator_assign((CStringT*)((nint)b + 48), (CStringT*)((nint)src + 48));
        CStringT_operator_assign((CStringT*)((nint)b + 52), (CStringT*)((nint)src + 52));
        CStringT_operator_assign((CStringT*)((nint)b + 56), (CStringT*)((nint)src + 56));
        CStringT_operator_assign((CStringT*)((nint)b + 60), (CStringT*)((nint)src + 60));
        CStringT_operator_assign((CStringT*)((nint)b + 64), (CStringT*)((nint)src + 64));
        CStringT_operator_assign((CStringT*)((nint)b + 68), (CStringT*)((nint)src + 68));
        CStringT_operator_assign((CStringT*)((nint)b + 72), (CStringT*)((nint)src + 72));
        CStringT_operator_assign((CStringT*)((nint)b + 76), (CStringT*)((nint)src + 76));
        CStringT_operator_assign((CStringT*)((nint)b + 80), (CStringT*)((nint)src + 80));
        CStringT_operator_assign((CStringT*)((nint)b + 84), (CStringT*)((nint)src + 84));
        return b;
    }

    /// <summary>
    /// Copies four CStringT fields at offsets 12 to 24 using the same per-field assignment scheme
    /// as CopyShip. Earlier bytes are left alone, and `b` is returned.
    /// </summary>
    internal static unsafe CPerson* CopyPerson(CPerson* b, CPerson* src)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 12), (CStringT*)((nint)src + 12));
        CStringT_operator_assign((CStringT*)((nint)b + 16), (CStringT*)((nint)src + 16));
        CStringT_operator_assign((CStringT*)((nint)b + 20), (CStringT*)((nint)src + 20));
        CStringT_operator_assign((CStringT*)((nint)b + 24), (CStringT*)((nint)src + 24));
        return b;
    }

    /// <summary>
    /// This setter and the two after it assign one CStringT field of the admin object at a fixed
    /// offset. The offsets are 128, 132 and 152.
    /// </summary>
    internal static unsafe void SetCruiseLine(CAdminInfo* b, CStringT* sCruiseLine)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 128), sCruiseLine);
    }

    internal static unsafe void SetCruiseName(CAdminInfo* b, CStringT* sCruiseName)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 132), sCruiseName);
    }

    internal static unsafe void SetTransectNumber(CAdminInfo* b, CStringT* sTransectNumber)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 152), sTransectNumber);
    }

    /// <summary>
    /// These six setters each copy an int read through a pointer into a slot of consecutive 4-byte
    /// fields, from offset 156 to 176. The caller must pass a valid pointer, because it is
    /// dereferenced with no check.
    /// </summary>
    internal static unsafe void SetNurse(CAdminInfo* b, int* bNurse)
    {
        *(int*)((nint)b + 156) = *bNurse;
    }

    internal static unsafe void SetPA(CAdminInfo* b, int* bPA)
    {
        *(int*)((nint)b + 160) = *bPA;
    }

    internal static unsafe void SetMD(CAdminInfo* b, int* bMD)
    {
        *(int*)((nint)b + 164) = *bMD;
    }

    internal static unsafe void SetAMVER(CAdminInfo* b, int* bAMVER)
    {
        *(int*)((nint)b + 168) = *bAMVER;
    }

    internal static unsafe void SetJASREP(CAdminInfo* b, int* bJASREP)
    {
        *(int*)((nint)b + 172) = *bJASREP;
    }

    internal static unsafe void SetMAREP(CAdminInfo* b, int* bMAREP)
    {
        *(int*)((nint)b + 176) = *bMAREP;
    }

    internal static unsafe void ReleaseStringStorage(_String_alloc* b)
    {
    }

    /// <summary>
    /// Puts a string object into its empty inline state. The length at +16 becomes 0 and the
    /// capacity at +20 becomes 15, which is below the 16 threshold that the buffer accessors test.
    /// The first byte becomes the terminator, so the characters live inside the object itself.
    /// </summary>
    internal static unsafe void InitEmptyString(basic_string* b)
    {
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 15;
        *(sbyte*)b = 0;
    }

    internal static unsafe void ReleaseStringBuffer(_String_val._Bxty* b)
    {
    }

    /// <summary>
    /// Returns a constant; the argument is not read.
    /// </summary>
    internal static unsafe uint GetStringMaxSize(basic_string* b)
    {
        return 0x7fffffffu;
    }

    /// <summary>
    /// Allocates `_Bytes` plus 35 extra bytes and returns an address inside that block, aligned
    /// down to a multiple of 32. The raw block address is kept in the 4 bytes just before the
    /// returned pointer.
    /// </summary>
    internal static unsafe void* AllocateAligned(uint _Bytes)
    {
        uint alloc_size;
        void* result;
        uint paddedSize;

        // Adding 35 with unchecked arithmetic wraps around for sizes near uint.MaxValue. The
        // comparison that follows catches this: a wrapped sum is no larger than `_Bytes`, and that
        // calls the length-error routine.
        paddedSize = unchecked(_Bytes + 0x23u);
        if (paddedSize <= _Bytes)
        {
            _Xlength_error();
        }

        // The pointer from `@new` is held as a 32-bit uint. This layout assumes addresses fit in
        // 32 bits.
        alloc_size = (uint)@new(paddedSize);
        if (alloc_size != 0U)
        {
            // Worked example: a raw block at 0x1000 gives 0x1000+35=0x1023, masked down to 0x1020.
            // That leaves 32 bytes before it, and the raw address 0x1000 is written at 0x101C.
            result = (void*)(alloc_size + 35U & 0xffffffe0u);
            *(int*)((nint)result - 4) = (int)alloc_size;
            return result;
        }

        // Reached only when `@new` returns zero.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    /// <summary>
    /// Each GetAppFlagN masks one bit of the int at offset 172 and returns the bit's own value, not
    /// 1. For example, with a stored value of 6, GetAppFlag2 returns 2, GetAppFlag4 returns 4 and
    /// GetAppFlag1 returns 0.
    /// </summary>
    internal static unsafe int GetAppFlag1(CWinApp* b)
    {
        return *(int*)((nint)b + 172) & 1;
    }

    internal static unsafe int GetAppFlag2(CWinApp* b)
    {
        return *(int*)((nint)b + 172) & 2;
    }

    internal static unsafe int GetAppFlag4(CWinApp* b)
    {
        return *(int*)((nint)b + 172) & 4;
    }

    internal static unsafe int GetAppFlag8(CWinApp* b)
    {
        return *(int*)((nint)b + 172) & 8;
    }

    internal static unsafe int GetAppFlag16(CWinApp* b)
    {
        return *(int*)((nint)b + 172) & 0x10;
    }

    internal static unsafe int GetAppFlag32(CWinApp* b)
    {
        return *(int*)((nint)b + 172) & 0x20;
    }

    /// <summary>
    /// This getter and the next two ignore the app pointer and return fixed values: 0, null and
    /// 5000.
    /// </summary>
    internal static unsafe uint GetAppDefaultValue(CWinApp* b)
    {
        return default;
    }

    internal static unsafe void* GetAppNullPointer(CWinApp* b)
    {
        return null;
    }

    internal static unsafe uint GetAppInterval(CWinApp* b)
    {
        return 5000u;
    }

    /// <summary>
    /// Reads the app pointer stored at offset 4 of the current module state and returns it as a
    /// CWinApp pointer.
    /// </summary>
    internal static unsafe CWinApp* AfxGetApp()
    {
        return (CWinApp*)*(int*)((nint)AfxGetModuleState() + 4);
    }

    internal static unsafe void WndDoDataExchange(CWnd* b, CDataExchange* pDX)
    {
    }

    /// <summary>
    /// Both helpers pass the int at offset 32 of the window object to EnableWindow. They differ
    /// only in the 0 or 1 flag.
    /// </summary>
    internal static unsafe void DisableWnd(CWnd* b)
    {
        EnableWindow(*(int*)((nint)b + 32), 0);
    }

    internal static unsafe void EnableWnd(CWnd* b)
    {
        EnableWindow(*(int*)((nint)b + 32), 1);
    }

    /// <summary>
    /// Narrows the template id to 16 bits before creating the dialog. Ids above 65535 lose their
    /// high bits.
    /// </summary>
    internal static unsafe int CreateDialogFromTemplate(CDialog* b, uint nIDTemplate, CWnd* pParentWnd)
    {
        return CDialog_Create(b, unchecked((ushort)nIDTemplate), pParentWnd);
    }

    internal static unsafe AFX_MSGMAP* GetAppMessageMap(CAmverSeasApp* b)
    {
        return CAmverSeasApp_GetThisMessageMap();
    }

    /// <summary>
    /// These setters assign app string fields at fixed offsets: 248 for the name, 268 for the
    /// version, 244 for the queue directory and 252 for the class name. The text provider getter
    /// reads a pointer stored at 256.
    /// </summary>
    internal static unsafe void SetApplicationName(CAmverSeasApp* b, CStringT* sApplicationName)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 248), sApplicationName);
    }

    internal static unsafe void SetModuleVersion(CAmverSeasApp* b, CStringT* sModuleVersion)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 268), sModuleVersion);
    }

    internal static unsafe void SetTransmissionQueueDirectory(CAmverSeasApp* b, CStringT* sTransmissionQueueDirectory)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 244), sTransmissionQueueDirectory);
    }

    internal static unsafe CTextMessageProvider* GetTextMessageProvider(CAmverSeasApp* b)
    {
        return (CTextMessageProvider*)*(int*)((nint)b + 256);
    }

    internal static unsafe void SetClassName(CAmverSeasApp* b, CStringT* sClassName)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 252), sClassName);
    }

    /// <summary>
    /// For each of ids 1042, 1497 and 1498, binds a control member with DDX_Control and then
    /// exchanges a string member with DDX_Text. The control members start 136 bytes apart, and each
    /// text string sits 128 bytes after its control.
    /// </summary>
    internal static unsafe void AboutDlgDoDataExchange(CAboutDlg* b, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1042, (CWnd*)((nint)b + 168));
        DDX_Text(pDX, 1042, (CStringT*)((nint)b + 296));
        DDX_Control(pDX, 1497, (CWnd*)((nint)b + 304));
        DDX_Text(pDX, 1497, (CStringT*)((nint)b + 432));
        DDX_Control(pDX, 1498, (CWnd*)((nint)b + 440));
        DDX_Text(pDX, 1498, (CStringT*)((nint)b + 568));
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeGCHandle(GcRoot* b)
    {
        // The int stored at `b` is treated as a GCHandle value. The handle is freed, and the slot
        // is then zeroed so the stale value is not held on to.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new IntPtr(*(int*)b);
        handle.Free();
        *(int*)b = 0;
    }

    /// <summary>
    /// Returns the character data. If the capacity at +20 is below 16, the text is inline at the
    /// start of the object; otherwise the first 4 bytes hold a pointer to heap memory. For example,
    /// capacity 15 gives `b` itself, while capacity 31 gives the stored pointer.
    /// </summary>
    internal static unsafe sbyte* GetStringBuffer(basic_string* b)
    {
        sbyte* result = (sbyte*)b;
        int usesHeap;
        if (16u > *(uint*)((nint)b + 20))
        {
            usesHeap = 0;
        }
        else
        {
            usesHeap = 1;
        }

        if ((byte)usesHeap != 0)
        {
            result = (sbyte*)*(int*)b;
        }

        return result;
    }

    /// <summary>
    /// Sets the length to 0 and writes a terminator at the first character. The same inline-or-heap
    /// test as GetStringBuffer picks the buffer. Capacity and any heap block are kept.
    /// </summary>
    internal static unsafe void ClearStringContent(basic_string* b)
    {
        *(int*)((nint)b + 16) = 0;
        sbyte* ptr = (sbyte*)b;
        int usesHeap;
        if (16u > *(uint*)((nint)b + 20))
        {
            usesHeap = 0;
        }
        else
        {
            usesHeap = 1;
        }

        if ((byte)usesHeap != 0)
        {
            ptr = (sbyte*)*(int*)b;
        }

        *ptr = 0;
    }

    internal static unsafe void* AllocateMemory(uint nSize)
    {
        return @new(nSize);
    }

    internal static unsafe void* GetAdapterData(CDocument.CDocumentAdapter* b)
    {
        return (void*)*(int*)((nint)b + 8);
    }

    internal static unsafe void DocumentNoOp1(CDocument* b)
    {
    }

    internal static unsafe void DocumentNoOp2(CDocument* b)
    {
    }

    internal static unsafe void DocumentNoOp3(CDocument* b)
    {
    }

    internal static unsafe void DocumentNoOp4(CDocument* b)
    {
    }

    internal static unsafe void DocumentNoOp5(CDocument* b)
    {
    }

    internal static unsafe void DocumentNoOp6(CDocument* b)
    {
    }

    /// <summary>
    /// The int at offset 72 is read and written directly by the setter below. Any nonzero value
    /// counts as modified.
    /// </summary>
    internal static unsafe int IsDocumentModified(CDocument* b)
    {
        return *(int*)((nint)b + 72);
    }

    internal static unsafe void SetDocumentModified(CDocument* b, int bModified)
    {
        *(int*)((nint)b + 72) = bModified;
    }

    internal static unsafe CObject* CreateAmverSeasDoc()
    {
        CAmverSeasDoc* thisPtr;
        CAmverSeasDoc* result;
        thisPtr = (CAmverSeasDoc*)@new(0x27c);
        bool constructed = false;
        try
        {
            if (thisPtr != null)
            {
                result = CAmverSeasDoc_Construct(thisPtr);
            }
            else
            {
                result = null;
            }

            // The flag is set only after the constructor returns. If the constructor throws, the
            // finally block sees false and frees the raw memory through DeletePointer.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeletePointer), (void*)thisPtr);
            }
        }

        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetAmverSeasDocRuntimeClass()
    {
        return CAmverSeasDoc_GetThisClass();
    }

    /// <summary>
    /// Normalises the base CDocument result to exactly 1 or 0.
    /// </summary>
    internal static unsafe int AmverSeasDocNewDocument(CAmverSeasDoc* b)
    {
        int result;
        if (CDocument_OnNewDocument((CDocument*)b) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe void AmverSeasDocSerialize(CAmverSeasDoc* b, CArchive* ar)
    {
    }

    /// <summary>
    /// Always writes the observation file first. The transmission log is appended only when the
    /// string at offset 416 is not empty.
    /// </summary>
    internal static unsafe void AmverSeasDocUpdate(CAmverSeasDoc* b)
    {
        CAmverSeasDoc_WriteObservationFile(b);
        if (!CSimpleStringT_IsEmpty((CSimpleStringT*)((nint)b + 416)))
        {
            CAmverSeasDoc_AppendTransmissionLog(b);
        }
    }

    internal static unsafe void SetDirectory(CAmverSeasDoc* b, CStringT* sDirectory)
    {
        CStringT_operator_assign((CStringT*)((nint)b + 404), sDirectory);
    }

    internal static unsafe void delete(void* pMemory, void* pPlace, f.__clr_placement_new_t placement)
    {
    }

    /// <summary>
    /// Same create-and-unwind pattern as CreateAmverSeasDoc, with a 0x420-byte allocation and the
    /// GPS document constructor.
    /// </summary>
    internal static unsafe CObject* CreateAmverSeasGpsDoc()
    {
        CAmverSeasGpsDoc* thisPtr = (CAmverSeasGpsDoc*)@new(0x420);
        bool constructed = false;
        CAmverSeasGpsDoc* result;
        try
        {
            if (thisPtr != null)
            {
                result = CAmverSeasGpsDoc_Construct(thisPtr);
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeletePointer), (void*)thisPtr);
            }
        }

        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetAmverSeasGpsDocRuntimeClass()
    {
        return CAmverSeasGpsDoc_GetThisClass();
    }

    internal static unsafe void GpsDocReset(CAmverSeasGpsDoc* b)
    {
        // The order is kept as shown, with CAmverSeasGpsDoc_ResetPosition before CAmverSeasGpsDoc_ResetCourseSpeedDateTime.
        CAmverSeasGpsDoc_ResetPosition(b);
        CAmverSeasGpsDoc_ResetCourseSpeedDateTime(b);
    }

    /// <summary>
    /// Casts to the base document type and reuses AmverSeasDocNewDocument, so the result comes from
    /// CDocument_OnNewDocument and is normalised to 1 or 0.
    /// </summary>
    internal static unsafe int GpsDocNewDocument(CAmverSeasGpsDoc* b)
    {
        int result;
        if (AmverSeasDocNewDocument((CAmverSeasDoc*)b) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe void GpsDocSerialize(CAmverSeasGpsDoc* b, CArchive* ar)
    {
    }

    internal static unsafe void ExceptionNoOp(CException* b)
    {
    }

    internal static unsafe CRuntimeClass* GetRuntimeClassInfo()
    {
        return CException_GetThisClass();
    }

    /// <summary>
    /// Folder-browser callback. `lpData` is treated as an address whose string field at offset 12
    /// holds a starting path.
    /// </summary>
    internal static unsafe int BrowseFolderCallback(HWND__* hwnd, uint uMsg, int lParam, int lpData)
    {
        // Only message code 1 is handled. If the string is not empty, the dialog is told to select
        // that path, with wParam 1 marking lParam as a path string. Other messages do nothing.
        if (uMsg == 1)
        {
            int initialPath = lpData + 12;
            if (!CSimpleStringT_IsEmpty(initialPath))
            {
                int pathText = CSimpleStringT_GetString(initialPath);
                SendMessageA(hwnd, BFFM_SETSELECTIONA, 1u, pathText);
            }
        }

        // Returns 0 for every message.
        return 0;
    }

    internal static unsafe void delete(void* pMemory, void* pPlace, g.__clr_placement_new_t placement)
    {
    }

    /// <summary>
    /// Checked copy that returns 0 on success or an error number that is also stored in errno.
    /// Checks run in order: zero source size returns 0 before any null check; then null
    /// destination, null source, and finally a destination shorter than the source.
    /// </summary>
    internal static unsafe int MemoryCopyChecked(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        if (_SourceSize == 0)
        {
            return 0;
        }

        if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }

        // Uses memmove, so overlapping source and destination ranges are handled.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    /// <summary>
    /// Frees the buffer pointer kept at offset 4 if it is nonzero. The field is not reset
    /// afterwards.
    /// </summary>
    internal static unsafe void ReleaseBuffer(CAtlRegExp* b)
    {
        uint buffer = (uint)*(int*)((nint)b + 4);
        if (buffer != 0)
        {
            free(buffer);
        }
    }

    internal static unsafe CHelper* HelperConstruct(CHelper* b)
    {
        return b;
    }

    internal static unsafe void HelperDestroy(CHelper* b)
    {
    }

    /// <summary>
    /// Converts the native string to a managed string and counts the running processes with that
    /// name. The result is 0 when none match.
    /// </summary>
    internal static unsafe int CountProcesses(CStringT* processName)
    {
        return Process.GetProcessesByName(new string(CSimpleStringT_GetString((CSimpleStringT*)processName))).Length;
    }

    /// <summary>
    /// Projects a new position from a start point, speed, time and bearing in degrees, using the
    /// spherical destination-point formula on a sphere of radius 6378137. The units of speed and
    /// time must multiply to meters.
    /// </summary>
    internal static unsafe void ProjectPosition(double lat1, double lon1, double speed, double bearing, double time, double* lat2, double* lon2)
    {
        // Calculate lat2 and lon2 from lat1, lon1, speed, time and bearing
        double distance = speed * time; // Distance in meters
        double radius = 6378137.0; // Earth radius in meters
        // Angular distance in radians. Example: speed 10 and time 100 give 1000 m, so d is about
        // 0.0001568.
        double d = distance / radius;
        double lat1Rad = lat1 * Math.PI / 180;
        double bearingRad = bearing * Math.PI / 180;
        double sinLat1 = Math.Sin(lat1Rad);
        double cosOfLatitudeDistance = Math.Cos(d);
        double cosLat1 = Math.Cos(lat1Rad);
        double sinOfLatitudeDistance = Math.Sin(d);
        // Example continued: with lat1 0 and bearing 90, the sine of lat1 and the cosine of the
        // bearing are 0, so lat2 comes out as 0.
        double lat2Rad = Math.Asin(cosOfLatitudeDistance * sinLat1 + Math.Cos(bearingRad) * (sinOfLatitudeDistance * cosLat1));
        double lon1Rad = lon1 * Math.PI / 180;
        // Example continued: atan2(sin d, cos d) equals d, so lon2 is lon1 plus about 0.008983
        // degrees. The offset is added to lon1 as is.
        double lon2Rad = Math.Atan2(Math.Sin(bearingRad) * sinOfLatitudeDistance * cosLat1, cosOfLatitudeDistance - Math.Sin(lat2Rad) * sinLat1) + lon1Rad;
        *lon2 = lon2Rad * 180 / Math.PI;
        *lat2 = lat2Rad * 180 / Math.PI;
    }

    /// <summary>
    /// Looks up the codecvt facet of the locale. If the facet never converts, 0 is stored at offset
    /// 56; other code reads that 0 as "no conversion".
    /// </summary>
    internal static unsafe void FileBufImbue(basic_filebuf* b, std.locale* _Loc)
    {
        codecvt* result = use_facet_codecvt(_Loc);
        if (codecvt_base_always_noconv((std.codecvt_base*)result))
        {
            *(int*)((nint)b + 56) = 0;
        }
        else
        {
            *(int*)((nint)b + 56) = (int)result;
            // Only the converting case stores the facet and resets the stream buffer pointers.
            basic_streambuf_Init((basic_streambuf*)b);
        }
    }

    /// <summary>
    /// Passes the caller's buffer to setvbuf on the file at offset 76. Mode 4 is used for a null
    /// buffer with a zero count; any other input uses mode 0.
    /// </summary>
    internal static unsafe basic_streambuf* FileBufSetBuffer(basic_filebuf* b, sbyte* _Buffer, long _Count)
    {
        uint file;
        int mode;
        if (_Buffer == null && _Count == 0L)
        {
            mode = 4;
        }
        else
        {
            mode = 0;
        }

        file = (uint)((int*)((nint)b + 76))[0];
        if (file != 0)
        {
            // `_Count` is narrowed to 32 bits here. On success, the filebuf state is rebuilt
            // around the same file, and `b` is returned.
            if (setvbuf(file, _Buffer, mode, unchecked((uint)_Count)) == 0)
            {
                basic_filebuf_Init(b, *(int*)((nint)b + 76), basic_filebuf._Initfl._Openfl);
                return (basic_streambuf*)b;
            }
        }

        // Returns null when no file is open or setvbuf fails.
        return null;
    }

    /// <summary>
    /// Tries to put `_Meta` back into the input. On failure it returns -1.
    /// </summary>
    internal static unsafe int FileBufPutBackFail(basic_filebuf* b, int _Meta)
    {
        basic_filebuf* putbackSlot;
        // First choice: step the get pointer back one byte. This needs a get area with room behind
        // the pointer, and either an end-of-file marker (-1) or a value that matches the previous
        // byte.
        if (basic_streambuf_gptr((basic_streambuf*)b) != null && basic_streambuf_eback((basic_streambuf*)b) < basic_streambuf_gptr((basic_streambuf*)b) && ((uint)((-1 == _Meta) ? 1 : 0) != 0 || ((byte)((sbyte*)basic_streambuf_gptr((basic_streambuf*)b))[-1] == _Meta ? 1u : 0u) != 0))
        {
            basic_streambuf_Gndec((basic_streambuf*)b);
            int result;
            // For the marker case, 0 is returned in place of -1, so a successful putback is never
            // reported as -1.
            if (_Meta == -1)
            {
                result = 0;
            }
            else
            {
                result = _Meta;
            }

            return result;
        }

        // Second choice, only when a file is open and `_Meta` is not -1.
        uint file = (uint)((int*)((nint)b + 76))[0];
        if (file != 0)
        {
            if ((byte)((-1 == _Meta) ? 1 : 0) == 0)
            {
                // With no converter stored at offset 56, the CRT's ungetc is tried first.
                if (((int*)((nint)b + 56))[0] == 0)
                {
                    if (ungetc((byte)_Meta, (_iobuf*)file) != -1)
                    {
                        return _Meta;
                    }
                }

                // Fallback: use the one-byte slot at offset 60, unless reading is already from
                // that slot, since it holds a single byte.
                putbackSlot = (basic_filebuf*)((nint)b + 60);
                if (basic_streambuf_gptr((basic_streambuf*)b) != putbackSlot)
                {
                    *(sbyte*)putbackSlot = (sbyte)_Meta;
                    FileBufSetBackBuffer((basic_filebuf*)b);
                    return _Meta;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// The unlock and lock helpers act on the FILE at offset 76 and skip the call when no file is
    /// open. Calls should be paired around stream work.
    /// </summary>
    internal static unsafe void FileBufUnlock(basic_filebuf* b)
    {
        uint file = (uint)((int*)((nint)b + 76))[0];
        if (file != 0)
        {
            _unlock_file(file);
        }
    }

    internal static unsafe void FileBufLock(basic_filebuf* b)
    {
        uint file = (uint)((int*)((nint)b + 76))[0];
        if (file != 0)
        {
            _lock_file(file);
        }
    }

    /// <summary>
    /// Both overloads delete the object held in the first word and then zero that word, so a second
    /// call passes null to delete.
    /// </summary>
    internal static unsafe void ReleaseOwnedObject(go* b)
    {
        DeletePointer((void*)*(int*)b);
        *(int*)b = 0;
    }

    internal static unsafe void ReleaseOwnedObject(gp* b)
    {
        DeletePointer((void*)*(int*)b);
        *(int*)b = 0;
    }

    /// <summary>
    /// Switches the get area to the one-byte slot from offset 60 to 61.
    /// </summary>
    internal static unsafe void FileBufSetBackBuffer(basic_filebuf* b)
    {
        basic_filebuf* putbackSlot = (basic_filebuf*)((nint)b + 60);
        // The current get area is saved at offsets 80 and 84 only if the slot is not already in
        // use. Otherwise a second switch would overwrite the real buffer with the slot.
        if (basic_streambuf_eback((basic_streambuf*)b) != putbackSlot)
        {
            *(int*)((nint)b + 80) = (int)basic_streambuf_eback((basic_streambuf*)b);
            *(int*)((nint)b + 84) = (int)basic_streambuf_egptr((basic_streambuf*)b);
        }

        basic_streambuf_setg((basic_streambuf*)b, (sbyte*)putbackSlot, (sbyte*)putbackSlot, (sbyte*)((nint)b + 61));
    }

    /// <summary>
    /// Undoes FileBufSetBackBuffer. The saved range is restored only while the get area starts at
    /// the slot, and reading resumes at the saved start.
    /// </summary>
    internal static unsafe void FileBufRestoreBuffer(basic_filebuf* b)
    {
        if (basic_streambuf_eback((basic_streambuf*)b) == (basic_filebuf*)((nint)b + 60))
        {
            int savedBuffer = *(int*)((nint)b + 80);
            basic_streambuf_setg((basic_streambuf*)b, (sbyte*)savedBuffer, (sbyte*)savedBuffer, (sbyte*)*(int*)((nint)b + 84));
        }
    }

    /// <summary>
    /// Shrinks the instruction array to zero, which frees its storage; -1 keeps the grow step. It
    /// then sets fields 24 and 20 and the first word to 0, and field 28 to 1.
    /// </summary>
    internal static unsafe void ResetInstructions(CAtlRegExp* b)
    {
        SetInstructionArraySize((InstructionArray*)((nint)b + 4), default, -1);
        *(int*)((nint)b + 24) = 0;
        *(int*)((nint)b + 28) = 1;
        *(int*)((nint)b + 20) = 0;
        *(int*)b = 0;
    }

    /// <summary>
    /// Same inline-or-heap test as GetStringBuffer, with the same result.
    /// </summary>
    internal static unsafe sbyte* GetStringChars(basic_string* b)
    {
        sbyte* result = (sbyte*)b;
        int usesHeap;
        if (16u > *(uint*)((nint)b + 20))
        {
            usesHeap = 0;
        }
        else
        {
            usesHeap = 1;
        }

        if ((byte)usesHeap != 0)
        {
            result = (sbyte*)*(int*)b;
        }

        return result;
    }

    /// <summary>
    /// Array layout used here: +0 data pointer, +4 element count, +8 capacity, +12 grow step.
    /// Passing -1 for `nGrowBy` keeps the current step.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetPointerArraySize(PointerArray* b, uint nNewSize, int nGrowBy)
    {
        if (nGrowBy != -1)
        {
            *(int*)((nint)b + 12) = nGrowBy;
        }

        // Size zero frees the storage and zeroes both count and capacity.
        if (nNewSize == 0)
        {
            uint data = (uint)*(int*)b;
            if (data != 0)
            {
                free(data);
                *(int*)b = 0;
            }

            *(int*)((nint)b + 4) = 0;
            *(int*)((nint)b + 8) = 0;
        }
        else if (nNewSize <= *(uint*)((nint)b + 8))
        {
            // When the new size fits in the current capacity, only new slots past the old count
            // are constructed. Shrinking just lowers the count.
            uint oldSize = (uint)*(int*)((nint)b + 4);
            if (oldSize < nNewSize)
            {
                // Elements are 4 bytes wide, so the first new slot is at data + oldSize*4.
                PointerArray_CallConstructors(unchecked((int)(oldSize * 4) + *(int*)b), nNewSize - oldSize);
            }

            *(int*)((nint)b + 4) = (int)nNewSize;
        }
        else
        {
            // Beyond capacity, the array grows first. On allocation failure it returns false and
            // leaves the count unchanged.
            if (!GrowPointerArray(b, nNewSize))
            {
                return false;
            }

            uint oldSize = (uint)*(int*)((nint)b + 4);
            PointerArray_CallConstructors(unchecked((int)(oldSize * 4) + *(int*)b), nNewSize - oldSize);
            *(int*)((nint)b + 4) = (int)nNewSize;
        }

        return true;
    }

    /// <summary>
    /// Frees the data block if there is one. Count, capacity and the pointer are left as they are.
    /// </summary>
    internal static unsafe void FreePointerArray(PointerArray* b)
    {
        uint data = (uint)*(int*)b;
        if (data != 0)
        {
            free(data);
        }
    }

    /// <summary>
    /// Same logic as SetPointerArraySize, with 8-byte instruction elements and
    /// GrowInstructionArray.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetInstructionArraySize(InstructionArray* b, uint nNewSize, int nGrowBy)
    {
        if (nGrowBy != -1)
        {
            *(int*)((nint)b + 12) = nGrowBy;
        }

        if (nNewSize == 0)
        {
            uint data = (uint)*(int*)b;
            if (data != 0)
            {
                free(data);
                *(int*)b = 0;
            }

            *(int*)((nint)b + 4) = 0;
            *(int*)((nint)b + 8) = 0;
        }
        else if (nNewSize <= *(uint*)((nint)b + 8))
        {
            uint oldSize = (uint)*(int*)((nint)b + 4);
            if (oldSize < nNewSize)
            {
                InstructionArray_CallConstructors(unchecked((int)(oldSize * 8) + *(int*)b), nNewSize - oldSize);
            }

            *(int*)((nint)b + 4) = (int)nNewSize;
        }
        else
        {
            if (!GrowInstructionArray(b, nNewSize))
            {
                return false;
            }

            uint oldSize = (uint)*(int*)((nint)b + 4);
            InstructionArray_CallConstructors(unchecked((int)(oldSize * 8) + *(int*)b), nNewSize - oldSize);
            *(int*)((nint)b + 4) = (int)nNewSize;
        }

        return true;
    }

    /// <summary>
    /// Same as FreePointerArray, for the instruction array's data block.
    /// </summary>
    internal static unsafe void FreeInstructionArray(InstructionArray* b)
    {
        uint data = (uint)*(int*)b;
        if (data != 0)
        {
            free(data);
        }
    }

    /// <summary>
    /// Writes exactly `length` characters from the inline or heap buffer. It uses the stored length
    /// rather than searching for a terminator.
    /// </summary>
    internal static unsafe std.basic_ostream* WriteString(std.basic_ostream* _Ostr, std.basic_string* _Str)
    {
        sbyte* ptr;
        uint length = (uint)*(int*)((nint)_Str + 16);
        ptr = (sbyte*)_Str;
        int usesHeap;
        if (16u > *(uint*)((nint)_Str + 20))
        {
            usesHeap = 0;
        }
        else
        {
            usesHeap = 1;
        }

        if ((byte)usesHeap != 0)
        {
            ptr = (sbyte*)*(int*)_Str;
        }

        return _Insert_string(_Ostr, ptr, length);
    }

    /// <summary>
    /// Returns the sum when it fits in 32 bits. Otherwise it raises the HRESULT below.
    /// </summary>
    internal static uint AddChecked(uint tLeft, uint tRight)
    {
        uint result = default;
        // Compares against the room left instead of adding first, so no wrap occurs. Example:
        // tLeft 0xFFFFFFF0 leaves 15, so tRight 32 fails and tRight 15 gives 0xFFFFFFFF.
        if (uint.MaxValue - tLeft >= tRight)
        {
            result = tLeft + tRight;
        }
        else
        {
            // The default 0 is returned only if ThrowHResult returns instead of throwing.
            ThrowHResult(-2147024362);
        }

        return result;
    }

    /// <summary>
    /// Ensures capacity for `nNewSize` pointer slots. It does nothing when the current capacity is
    /// already large enough.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GrowPointerArray(PointerArray* b, uint nNewSize)
    {
        uint capacity = (uint)*(int*)((nint)b + 8);
        if (nNewSize > capacity)
        {
            // With no storage yet, it allocates the larger of the request and the grow step. It
            // allocates with calloc, so new slots start zeroed.
            if (*(int*)b == 0)
            {
                uint growBy = (uint)*(int*)((nint)b + 12);
                uint initialSize;
                if (growBy <= nNewSize)
                {
                    initialSize = nNewSize;
                }
                else
                {
                    initialSize = growBy;
                }

                void* data = calloc(initialSize, 4u);
                *(int*)b = (int)data;
                // The null result has already been stored in the data field. Capacity stays
                // unchanged, and false is returned.
                if (data == null)
                {
                    return false;
                }

                *(int*)((nint)b + 8) = (int)initialSize;
            }
            else
            {
                uint growBy = (uint)*(int*)((nint)b + 12);
                // A grow step of 0 means growth is automatic: half the current capacity, or the
                // shortfall if that is larger.
                if (growBy == 0)
                {
                    growBy = capacity >> 1;
                    uint shortfall = nNewSize - capacity;
                    uint step;
                    if (shortfall <= growBy)
                    {
                        step = growBy;
                    }
                    else
                    {
                        step = shortfall;
                    }

                    growBy = step;
                }

                // Example: capacity 8 with step 0 and a request of 9 gives step 4 and a new
                // capacity of 12. A request of 20 gives shortfall 12, step 12 and a new capacity
                // of 20.
                uint grownSize = growBy + capacity;
                uint newCapacity;
                if (nNewSize >= grownSize)
                {
                    newCapacity = nNewSize;
                }
                else
                {
                    newCapacity = grownSize;
                }

                // If this allocation fails, false is returned and the old block remains in place
                // untouched.
                void** newData = (void**)calloc(newCapacity, 4u);
                if (newData == null)
                {
                    return false;
                }

                // Only the used elements are copied. The same byte count is given as both
                // destination and source size, so the size check in MemoryCopyChecked cannot fail
                // here.
                uint count = (uint)*(int*)((nint)b + 4);
                void** oldData = (void**)*(int*)b;
                uint byteCount = (uint)(int)(count * 4);
                switch (MemoryCopyChecked(newData, byteCount, oldData, byteCount))
                {
                    // On a result of 0 or 80, the old block is freed and replaced by the new block
                    // and capacity. Result 12 raises a memory exception. Any other result raises
                    // an invalid-argument exception.
                    case 0:
                    case 80:
                        free(*(int*)b);
                        *(int*)b = (int)newData;
                        *(int*)((nint)b + 8) = (int)newCapacity;
                        break;

                    case 12:
                        AfxThrowMemoryException();
                        break;

                    default:
                        AfxThrowInvalidArgException();
                        break;
                }
            }
        }

        // Returns true both when no growth was needed and after a successful swap.
        return true;
    }

    /// <summary>
    /// Same growth rules as GrowPointerArray, with 8-byte instruction elements.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GrowInstructionArray(InstructionArray* b, uint nNewSize)
    {
        uint capacity = (uint)*(int*)((nint)b + 8);
        if (nNewSize > capacity)
        {
            if (*(int*)b == 0)
            {
                uint growBy = (uint)*(int*)((nint)b + 12);
                uint initialSize;
                if (growBy <= nNewSize)
                {
                    initialSize = nNewSize;
                }
                else
                {
                    initialSize = growBy;
                }

                void* data = calloc(initialSize, 8u);
                *(int*)b = (int)data;
                if (data == null)
                {
                    return false;
                }

                *(int*)((nint)b + 8) = (int)initialSize;
            }
            else
            {
                uint growBy = (uint)*(int*)((nint)b + 12);
                if (growBy == 0)
                {
                    growBy = capacity >> 1;
                    uint shortfall = nNewSize - capacity;
                    uint step;
                    if (shortfall <= growBy)
                    {
                        step = growBy;
                    }
                    else
                    {
                        step = shortfall;
                    }

                    growBy = step;
                }

                uint grownSize = growBy + capacity;
                uint newCapacity;
                if (nNewSize >= grownSize)
                {
                    newCapacity = nNewSize;
                }
                else
                {
                    newCapacity = grownSize;
                }

                CAtlRegExp.INSTRUCTION* newData = (CAtlRegExp.INSTRUCTION*)calloc(newCapacity, 8u);
                if (newData == null)
                {
                    return false;
                }

                uint count = (uint)*(int*)((nint)b + 4);
                CAtlRegExp.INSTRUCTION* oldData = (CAtlRegExp.INSTRUCTION*)*(int*)b;
                uint byteCount = (uint)(int)(count * 8);
                // Copies count*8 bytes of existing instructions. The new tail stays zeroed from
                // calloc until SetInstructionArraySize constructs it.
                switch (MemoryCopyChecked(newData, byteCount, oldData, byteCount))
                {
                    case 0:
                    case 80:
                        free(*(int*)b);
                        *(int*)b = (int)newData;
                        *(int*)((nint)b + 8) = (int)newCapacity;
                        break;

                    case 12:
                        AfxThrowMemoryException();
                        break;

                    default:
                        AfxThrowInvalidArgException();
                        break;
                }
            }
        }

        return true;
    }
}
