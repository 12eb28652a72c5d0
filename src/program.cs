/*
 * Glue routines for a Windows weather-station program: serial-port detection, closing and event
 * reporting, an SQLite data provider, and MFC dialog, view, frame and document handlers, each
 * taking its object as a raw pointer. Managed strings are kept in GcRoot slots. A slot holds a
 * GCHandle that GcRoot_Construct must allocate before GcRoot_GetTarget or GcRoot_SetTarget touch
 * it. The data provider stores its path and connection string in two such slots and its last error
 * text in a slot at its start. The view's timer drives screen refresh and periodic archiving
 * through the document, which forwards settings to the serial-port reader thread object it holds
 * in m_Events.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Maps a data-bits setting string to the serial enum by parsing it with atoi and comparing
    /// against 5, 6, 7 and 8 in turn, re-parsing for each test. atoi skips leading spaces and stops
    /// at the first non-digit, so "7" and " 7x" both give eData7. Empty or non-numeric text parses
    /// to 0 and, like "9", falls through to eDataUnknown.
    /// </summary>
    public static CSerial.EDataBits DataBitsToEDataBits(ATL.CString* sDataBits)
    {
        if (atoi(CString_GetString((ATL.CSimpleString*)sDataBits)) == 5)
            return CSerial.EDataBits.eData5;
        if (atoi(CString_GetString((ATL.CSimpleString*)sDataBits)) == 6)
            return CSerial.EDataBits.eData6;
        if (atoi(CString_GetString((ATL.CSimpleString*)sDataBits)) == 7)
            return CSerial.EDataBits.eData7;
        return atoi(CString_GetString((ATL.CSimpleString*)sDataBits)) == 8 ? CSerial.EDataBits.eData8 : CSerial.EDataBits.eDataUnknown;
    }

    /// <summary>
    /// Probes whether a serial device can be opened by opening it and closing the handle straight
    /// away; the port is not configured or kept. The result classifies the open failure from
    /// GetLastError: 2 maps to _eportUnknownDevice, 5 maps to _eportBusy, and any other code maps
    /// to _eportUnknownError.
    /// </summary>
    public static CSerial.EPort _FnDetect(sbyte* lpszDevice)
    {
        var pointer = CreateFileA(lpszDevice, 3221225472U, 0U, 0, 3U, 0U, 0);
        // -1 is the invalid-handle value CreateFileA returns on failure, so only then is the error
        // code read.
        if ((nint)pointer == -1)
        {
            uint num = GetLastError();
            if (num == 2U)
                return CSerial.EPort._eportUnknownDevice;
            return num == 5U ? CSerial.EPort._eportBusy : CSerial.EPort._eportUnknownError;
        }
        // Reaching here means the open succeeded, so the probe handle is released before reporting
        // OK.
        if (pointer != null)
            CloseHandle(pointer);
        return CSerial.EPort._eportOK;
    }

    /// <summary>
    /// Tears down a serial object by clearing its state, then releasing the reader-thread handle
    /// and the port handle. Both 0 and uint.MaxValue are treated as "no handle" and are not passed
    /// to CloseHandle, but the field is reset to 0 in every case. The state is cleared first, so
    /// both return paths yield 0.
    /// </summary>
    public static int CSerial_Close(CSerial* serial)
    {
        serial->m_iState = 0;
        // With no open port there is nothing else to release; the thread handle is left as it is.
        if (serial->m_hFileCom == 0)
            return 0;
        // The thread handle is only closed here; nothing in this method waits for the thread.
        var hThreadRead = (uint)serial->m_hThreadRead;
        if (hThreadRead != 0U)
        {
            if (hThreadRead != uint.MaxValue)
                CloseHandle(hThreadRead);
            serial->m_hThreadRead = 0;
        }

        var hFileCom = (uint)serial->m_hFileCom;
        if (hFileCom != 0U && hFileCom != uint.MaxValue)
            CloseHandle(hFileCom);
        serial->m_hFileCom = 0;
        return serial->m_iState;
    }

    /// <summary>
    /// Returns the pending events that are also enabled in m_evMask and then clears the whole
    /// pending set. For example, mask 0b0110 with pending 0b0011 returns 0b0010, and the unmasked
    /// pending bit 0b0001 is discarded rather than kept for a later call.
    /// </summary>
    public static CSerial.EEvent ChkEvent(CSerial* serial)
    {
        int num = serial->m_evMask.bitVector & serial->m_evPending.bitVector;
        serial->m_evPending.bitVector = 0;
        return (CSerial.EEvent)num;
    }

    /// <summary>
    /// Thread entry point with the untyped void* signature; it casts the argument back to the
    /// CSerialEx that started the thread and runs that object's read loop.
    /// </summary>
    public static uint _ThreadRead(void* lpArg)
    {
        return _ThreadRead((CSerialEx*)lpArg);
    }

    /// <summary>
    /// Clears the notification target and message id before the base close, so any event raised
    /// during the close has no window or message to post to.
    /// </summary>
    public static int CSerialWnd_Close(CSerialWnd* objptr)
    {
        objptr->m_hwndDest = default;
        objptr->m_nComMsg = 0;
        return CSerialEx_Close((CSerialEx*)objptr);
    }

    /// <summary>
    /// Posts a serial event to the destination window, packing the error into the high 16 bits of
    /// wParam and the event into the low 16 bits. For example, eError 3 and eEvent 0x0001 give
    /// wParam 0x00030001. Both are cast to ushort first, so bits above 0xFFFF are dropped. lParam
    /// is the caller-supplied value stored on the object.
    /// </summary>
    public static void CSerialWnd_OnEvent(CSerialWnd* objptr, CSerial.EEvent eEvent, CSerial.EError eError)
    {
        PostMessageA(objptr->m_hwndDest, (uint)objptr->m_nComMsg, (uint)(ushort)eError << 16 | (ushort)eEvent, objptr->m_lParam);
    }

    /// <summary>
    /// Construction consists only of the SQLite provider base; this type adds no initialisation of
    /// its own.
    /// </summary>
    public static CAdminDataProvider* CAdminDataProvider_Construct(CAdminDataProvider* objptr)
    {
        CSQLiteDataProvider_Construct((CSQLiteDataProvider*)objptr);
        return objptr;
    }

    /// <summary>
    /// Reads the string in the GcRoot at the start of a data-provider object, which holds the last
    /// error message. The code is the same as GcRoot_GetTarget.
    /// </summary>
    [SecuritySafeCritical]
    public static string ErrorDescription_GetTarget(GcRoot* root)
    {
        // The root's first four bytes hold the GCHandle value written by GcRoot_Construct; reading
        // an unconstructed root would turn arbitrary bytes into a handle.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
        return (string)handle.Target;
    }

    [SecuritySafeCritical]
    public static string GcRoot_GetTarget(GcRoot* root)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
        return (string)handle.Target;
    }

    /// <summary>
    /// Replaces the string a GcRoot refers to while keeping the same GCHandle, so the slot stays
    /// allocated and only its target changes. Returns the root so calls can be chained.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    public static GcRoot* GcRoot_SetTarget(
        GcRoot* root,
        string value)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Like the other providers, this only runs the SQLite provider base constructor.
    /// </summary>
    public static CRemoteCommandSystemAdminDataProvider* CRemoteCommandSystemAdminDataProvider_Construct(
        CRemoteCommandSystemAdminDataProvider* objptr)
    {
        CSQLiteDataProvider_Construct((CSQLiteDataProvider*)objptr);
        return objptr;
    }

    /// <summary>
    /// Reports whether the configured database file exists on disk. File.Exists returns false for a
    /// null or empty path, so a provider whose file name was never set reports false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool CSQLiteDataProvider_DataProviderIsDataBaseFileAvailable(CSQLiteDataProvider* objptr) =>
        File.Exists(GcRoot_GetTarget(
            &objptr->m_sDataBaseFullPathName));

    /// <summary>
    /// Sets the database path and derives the SQLite connection string from it by prefixing "Data
    /// Source=". For example, "wx.db" gives "Data Source=wx.db". The path is stored first because
    /// the connection string is built by reading it back from its slot.
    /// </summary>
    public static void CSQLiteDataProvider_DataProviderSetDataBaseFileName(CSQLiteDataProvider* objptr,
        string sDataBasePath)
    {
        GcRoot_SetTarget(
            &objptr->m_sDataBaseFullPathName, sDataBasePath);
        GcRoot_SetTarget(
            &objptr->m_sDataBaseDataProviderSource,
            "Data Source=" +
            GcRoot_GetTarget(
                &objptr->m_sDataBaseFullPathName));
    }

    /// <summary>
    /// Tests the configured connection by opening and closing it once, returning true on success.
    /// On any exception it returns false and stores the exception message in the provider's leading
    /// error slot, where ErrorDescription_GetTarget can read it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool CSQLiteDataProvider_DataProviderOpenDataBase(CSQLiteDataProvider* objptr)
    {
        var flag = true;
        ErrorDescription_GetTarget((GcRoot*)objptr);
        SQLiteConnection connection = null;
        try
        {
            // The connection string comes from DataProviderSetDataBaseFileName, so that must have
            // run first.
            connection = new SQLiteConnection(
                GcRoot_GetTarget(
                    &objptr->m_sDataBaseDataProviderSource));
            connection.Open();
            connection.Close();
            if (connection != null)
                connection.Dispose();
        }
        catch (Exception ex)
        {
            flag = false;
            GcRoot_SetTarget((GcRoot*)objptr, ex.Message);
            if (ex is IDisposable disposable)
                disposable.Dispose();
            // A failure can leave the connection open, so it is closed and disposed only when it
            // got as far as the Open state.
            if (connection != null && connection.State == ConnectionState.Open)
            {
                connection.Close();
                connection.Dispose();
            }
        }

        return flag;
    }

    /// <summary>
    /// Runs one SQL query on a fresh connection and returns all result rows loaded into a new
    /// DataTable. The connection, command and reader live only for this call. On failure every
    /// resource is released and a new plain Exception carrying only the original message is thrown.
    /// Unlike DataProviderOpenDataBase, the error slot is not written.
    /// </summary>
    public static DataTable CSQLiteDataProvider_DataProviderOpenAndQueryDataBase(
        CSQLiteDataProvider* objptr,
        string sql)
    {
        DataTable dataTable = new DataTable();
        ErrorDescription_GetTarget((GcRoot*)objptr);
        SQLiteConnection connection = null;
        SQLiteDataReader reader = null;
        SQLiteCommand command = null;
        try
        {
            connection = new SQLiteConnection(
                GcRoot_GetTarget(
                    &objptr->m_sDataBaseDataProviderSource));
            connection.Open();
            command = new SQLiteCommand(connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
            // DataTable.Load reads the whole result set before the reader and connection are
            // closed.
            dataTable.Load(reader);
            reader.Close();
            connection.Close();
            if (connection != null)
                connection.Dispose();
            if (command != null)
                command.Dispose();
        }
        catch (Exception ex)
        {
            var message = ex.Message;
            if (ex is IDisposable disposable)
                disposable.Dispose();
            // Whatever got created before the failure is released in reverse order: reader, then
            // connection, then command.
            if (reader != null && !reader.IsClosed)
                reader.Close();
            if (connection != null && connection.State == ConnectionState.Open)
            {
                connection.Close();
                connection.Dispose();
            }

            if (command != null)
                command.Dispose();

            // Callers see only the message text; the original exception type is not passed on.
            throw new Exception(message);
        }

        return dataTable;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target and writes its value as a 32-bit int into the root's
    /// first bytes. Every GcRoot must go through this before GcRoot_GetTarget or GcRoot_SetTarget
    /// use it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    public static GcRoot* GcRoot_Construct(
        GcRoot* root)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)root = (int)intPtr.ToPointer();
        return root;
    }

    /// <summary>
    /// As with the other providers, construction is just the SQLite provider base.
    /// </summary>
    public static CTextMessageProvider* CTextMessageProvider_Construct(CTextMessageProvider* objptr)
    {
        CSQLiteDataProvider_Construct((CSQLiteDataProvider*)objptr);
        return objptr;
    }

    /// <summary>
    /// Application start-up delegates completely to the base application's InitInstance, and its
    /// return value is passed back unchanged.
    /// </summary>
    public static int CAXWeatherStationApp_InitInstance(CAXWeatherStationApp* objptr) => CAmverSeasApp_InitInstance(
        (CAmverSeasApp*)objptr);

    public static CRuntimeClass* CArchiveTransmissionDlg_GetBaseClass()
    {
        return CDialog_GetThisClass();
    }

    /// <summary>
    /// Binds the archive/transmission dialog's controls to members. DDX_Check moves checkbox states
    /// to or from int flags. Where DDX_Control and DDX_Text share an id, the same control is bound
    /// both as an object and as a string. The direction depends on pDX, as set by UpdateData.
    /// </summary>
    public static void CArchiveTransmissionDlg_DoDataExchange(
        CArchiveTransmissionDlg* objptr,
        CDataExchange* pDX)
    {
        DDX_Check(pDX, 1031, &objptr->m_bArchiveObservationsEnabled);
        DDX_Check(pDX, 1041, &objptr->m_bTransmitObservationsEnabled);
        DDX_Control(pDX, 1501, &objptr->m_ctrlButtonTransmissionQueueDirectoryDetails);
        DDX_Text(pDX, 1501, &objptr->m_sTransmissionQueueDirectory);
        DDX_Control(pDX, 1500, &objptr->m_ctrlTransmissionQueueDirectory);
        DDX_Control(pDX, 1504, &objptr->m_ctrlButtonObservationsDirectoryDetails);
        DDX_Text(pDX, 1504, &objptr->m_sArchivedObservationsDirectory);
        DDX_Control(pDX, 1506, &objptr->m_ctrlArchivedObservationsDirectory);
        DDX_Control(pDX, 1502, &objptr->m_ctrlButtonTransmissionLogDirectoryDetails);
        DDX_Text(pDX, 1502, &objptr->m_sTransmissionLogDirectory);
        DDX_Control(pDX, 1503, &objptr->m_ctrlTransmissionLogDirectory);
        DDX_Control(pDX, 1032, &objptr->m_ctrlTransmitWeatherStationObservationsMessage);
    }

    public static AFX_MSGMAP* CArchiveTransmissionDlg_GetMessageMap(CArchiveTransmissionDlg* objptr)
    {
        return CArchiveTransmissionDlg_GetThisMessageMap();
    }

    /// <summary>
    /// Commits the dialog. UpdateData(1) first copies control values into the member flags, because
    /// the document setters then read those flags. The status is shown before CDialog_OnOK closes
    /// the dialog.
    /// </summary>
    public static void CArchiveTransmissionDlg_OnOK(CArchiveTransmissionDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CArchiveTransmissionDlg_EnableControls(objptr);
        CAXWeatherStationDoc_SetArchiveObservationsEnabled((CAXWeatherStationDoc*)objptr->m_pDoc,
            &objptr->m_bArchiveObservationsEnabled);
        CAXWeatherStationDoc_SetTransmitObservationsEnabled((CAXWeatherStationDoc*)objptr->m_pDoc,
            &objptr->m_bTransmitObservationsEnabled);
        CArchiveTransmissionDlg_DisplayTransmitObservationStatusToOperator(objptr);
        CDialog_OnOK((CDialog*)objptr);
    }

    /// <summary>
    /// Default processing runs first so the window is shown before the dialog's own pre-activation
    /// step.
    /// </summary>
    public static void CArchiveTransmissionDlg_OnShowWindow(
        CArchiveTransmissionDlg* objptr,
        int bShow,
        uint nStatus)
    {
        CWnd_Default((CWnd*)objptr);
        CArchiveTransmissionDlg_BeforeDialogIsActivated(objptr);
    }

    /// <summary>
    /// Opens the port with a CWnd destination by taking the CWnd's HWND; a null CWnd becomes a null
    /// HWND, and the real work is done by CSerialWnd_Open.
    /// </summary>
    public static int CSerialMFC_Open(
        CSerialMFC* objptr,
        sbyte* lpszDevice,
        CWnd* pwndDest,
        uint nComMsg,
        int lParam,
        uint dwInQueue,
        uint dwOutQueue)
    {
        HWND__* hwndDest;
        if (pwndDest == null)
        {
            hwndDest = null;
        }
        else
        {
            hwndDest = pwndDest->m_hWnd;
        }

        return CSerialWnd_Open((CSerialWnd*)objptr, lpszDevice, hwndDest,
            nComMsg, lParam, dwInQueue, dwOutQueue);
    }

    /// <summary>
    /// Dynamic-creation factory for the document. It allocates 2208 bytes and constructs the
    /// document in place. If construction throws, regionCreated stays false and the finally block
    /// frees the raw memory through the unwind helper. A null allocation skips construction and
    /// returns null.
    /// </summary>
    public static CObject* M_CAXWeatherStationDoc_CreateObject()
    {
        CAXWeatherStationDoc* objptr = (CAXWeatherStationDoc*)@new(2208U);
        var regionCreated = false;
        CAXWeatherStationDoc* cAxWeatherStationDoc;
        try
        {
            cAxWeatherStationDoc = objptr != null
                ? CAXWeatherStationDoc_Construct(objptr)
                : null;
            regionCreated = true;
        }
        finally
        {
            if (!regionCreated) ___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, (void*)objptr);
        }

        return (CObject*)cAxWeatherStationDoc;
    }

    public static CRuntimeClass* CAXWeatherStationDoc_rtClass()
    {
        return CAXWeatherStationDoc_GetRuntimeClass();
    }

    public static void CSerialMFC_Dispose(CSerialMFC* objptr) => CSerialWnd_Dispose((CSerialWnd*)objptr);

    /// <summary>
    /// Returns the document's initialised flag as stored.
    /// </summary>
    public static int CAXWeatherStationDoc_IsInitialized(CAXWeatherStationDoc* objptr) =>
        objptr->m_Initialized;

    /// <summary>
    /// Passes the archiving request to the serial-port reader thread object held in m_Events by
    /// setting that object's m_bArchivingQueue.
    /// </summary>
    public static void CAXWeatherStationDoc_QueueArchiving(CAXWeatherStationDoc* objptr, int bArchivingQueue)
    {
        CReadWeatherStationSerialPortThread_QueueForArchiving((CReadWeatherStationSerialPortThread*)objptr->m_Events,
            bArchivingQueue);
    }

    public static void CAXWeatherStationDoc_StartSerialPortThread(CAXWeatherStationDoc* objptr)
    {
        CReadWeatherStationSerialPortThread_Start(
            (CReadWeatherStationSerialPortThread*)objptr->m_Events);
    }

    public static CMeteorologicalData* CAXWeatherStationDoc_GetMeteorologicalData(CAXWeatherStationDoc* objptr) =>
        (CMeteorologicalData*)objptr->m_pMeteorologicalData;

    public static int CAXWeatherStationDoc_GetArchiveObservationsEnabled(CAXWeatherStationDoc* objptr) =>
        objptr->m_bArchiveObservationsEnabled;

    /// <summary>
    /// The setters take int pointers and copy the pointed-to value, so the caller's flag must be
    /// valid at the moment of the call.
    /// </summary>
    public static void CAXWeatherStationDoc_SetArchiveObservationsEnabled(
        CAXWeatherStationDoc* objptr,
        int* bArchiveObservationsEnabled)
    {
        objptr->m_bArchiveObservationsEnabled = *bArchiveObservationsEnabled;
    }

    public static int CAXWeatherStationDoc_GetTransmitObservationsEnabled(CAXWeatherStationDoc* objptr) =>
        objptr->m_bTransmitObservationsEnabled;

    public static void CAXWeatherStationDoc_SetTransmitObservationsEnabled(
        CAXWeatherStationDoc* objptr,
        int* bTransmitObservationsEnabled)
    {
        objptr->m_bTransmitObservationsEnabled = *bTransmitObservationsEnabled;
    }

    /// <summary>
    /// Normalises the GPS document's availability result to exactly 0 or 1; any nonzero value
    /// becomes 1.
    /// </summary>
    public static int CAXWeatherStationDoc_IsGpsDataAvailable(CAXWeatherStationDoc* objptr) =>
        CAmverSeasGpsDoc_IsGpsDataAvailable((CAmverSeasGpsDoc*)objptr) != 0 ? 1 : 0;

    /// <summary>
    /// Stops the reader thread, passing a timeout of 10000, before the base document close runs,
    /// because that thread object is reached through this document's m_Events.
    /// </summary>
    public static void CAXWeatherStationDoc_OnCloseDocument(CAXWeatherStationDoc* objptr)
    {
        CReadWeatherStationSerialPortThread_Stop(
            (CReadWeatherStationSerialPortThread*)objptr->m_Events, 10000U);
        CDocument_DoOnCloseDocument((CDocument*)objptr);
    }

    public static void CAXWeatherStationDoc_Serialize(CAXWeatherStationDoc* objptr, CArchive* ar)
    {
    }

    /// <summary>
    /// Posts to this window's own HWND and returns PostMessageA's result, which is nonzero when the
    /// message was queued.
    /// </summary>
    public static int CWnd_PostMessage(
        CWnd* objptr,
        uint message,
        uint wParam,
        int lParam)
    {
        return PostMessageA(objptr->m_hWnd, message, wParam, lParam);
    }

    public static int CFormView_get_accChild(CFormView* objptr, tagVARIANT varChild, IDispatch** ppdispChild) =>
        CWnd_get_accChild((CWnd*)objptr, varChild, ppdispChild);

    /// <summary>
    /// Writes the child count through the out pointer and always returns 0 as the success code.
    /// </summary>
    public static int CFormView_get_accChildCount(CFormView* objptr, int* pcountChildren)
    {
        *pcountChildren = CWnd_get_accChildCount((CWnd*)objptr);
        return 0;
    }

    public static int CFormView_get_accName(CFormView* objptr, tagVARIANT varChild, char** pszName)
    {
        return CWnd_get_accName((CWnd*)objptr, varChild, pszName);
    }

    /// <summary>
    /// Reorders the arguments to match CWnd_accLocation, which takes varChild first.
    /// </summary>
    public static int CFormView_accLocation(
        CFormView* objptr,
        int* pxLeft,
        int* pyTop,
        int* pcxWidth,
        int* pcyHeight,
        tagVARIANT varChild)
    {
        return CWnd_accLocation((CWnd*)objptr, varChild, pxLeft, pyTop, pcxWidth,
            pcyHeight);
    }

    public static int CFormView_accNavigate(
        CFormView* objptr,
        int xLeft,
        int yTop,
        tagVARIANT* pvarChild)
    {
        return CWnd_accNavigate((CWnd*)objptr, xLeft, yTop, pvarChild);
    }

    /// <summary>
    /// Same allocate-and-construct pattern as the document factory: it allocates 6552 bytes for the
    /// view, frees them if the constructor throws, and returns null if the allocation failed.
    /// </summary>
    public static CObject* M_CAXWeatherStationView_CreateObject()
    {
        CAXWeatherStationView* objptr = (CAXWeatherStationView*)@new(6552U);
        var regionCreated = false;
        CAXWeatherStationView* cAxWeatherStationView;
        try
        {
            cAxWeatherStationView = objptr != null
                ? CAXWeatherStationView_Construct(objptr)
                : null;
            regionCreated = true;
        }
        finally
        {
            if (!regionCreated) ___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, (void*)objptr);
        }

        return (CObject*)cAxWeatherStationView;
    }

    public static CRuntimeClass* CAXWeatherStationView_rtClass()
    {
        return CAXWeatherStationView_GetRuntimeClass();
    }

    public static AFX_MSGMAP* CAXWeatherStationView_GetMessageMap(CAXWeatherStationView* objptr)
    {
        return CAXWeatherStationView_GetThisMessageMap();
    }

    /// <summary>
    /// Binds the main view's controls to members: the date and time displays, station and sensor
    /// checkboxes, the option fields, and their option buttons. Most ids are bound twice, once by
    /// DDX_Control to a control object and once by DDX_Text to a string. m_OffSet, bound last as a
    /// checkbox, is the flag that OnTimer tests to enable offset broadcasting.
    /// </summary>
    public static void CAXWeatherStationView_DoDataExchange(
        CAXWeatherStationView* objptr,
        CDataExchange* pDX)
    {
        DDX_Control(pDX, 1023, &objptr->m_ctrlMsgBarCC);
        DDX_Text(pDX, 1023, &objptr->m_sMsgBarCC);
        DDX_Control(pDX, 1033, &objptr->m_ctrlSystemDateAndTimeHeading);
        DDX_Text(pDX, 1033, &objptr->m_sSystemDateAndTime);
        DDX_Control(pDX, 1036, &objptr->m_ctrlWeatherStationDateAndTimeHeading);
        DDX_Text(pDX, 1036, &objptr->m_sWeatherStationDateAndTime);
        DDX_Control(pDX, 1037, &objptr->m_ctrlAmverSeasDateAndTimeHeading);
        DDX_Text(pDX, 1037, &objptr->m_sAmverSeasDateAndTime);
        DDX_Check(pDX, 1007, &objptr->m_bMetStationWSC);
        DDX_Check(pDX, 1015, &objptr->m_bMetStationPLB);
        DDX_Check(pDX, 1017, &objptr->m_bMetStationWMO);
        DDX_Check(pDX, 1019, &objptr->m_bMetStationWXT);
        DDX_Check(pDX, 1021, &objptr->m_bSensorPTU300);
        DDX_Check(pDX, 1024, &objptr->m_bSensorWindSpeedAndDirection);
        DDX_Check(pDX, 1032, &objptr->m_bDataLogging);
        DDX_Check(pDX, 1035, &objptr->m_bSystemCheck);
        DDX_Check(pDX, 1040, &objptr->m_bReportIndicator);
        DDX_Check(pDX, 1026, &objptr->m_bGpsGprmcSentenceUtcTime);
        DDX_Check(pDX, 1038, &objptr->m_bLocalTimeIsSystemTime);
        DDX_Control(pDX, 1043, &objptr->m_ctrlSetupOffsetOfStationFromanotherSource);
        DDX_Control(pDX, 1029, &objptr->m_ctrlSystemDateAndTime);
        DDX_Text(pDX, 1029, &objptr->m_sSystemDateAndTimeDisplay);
        DDX_Control(pDX, 1031, &objptr->m_ctrlWeatherStationDateAndTime);
        DDX_Text(pDX, 1031, &objptr->m_sWeatherStationDateAndTimeDisplay);
        DDX_Control(pDX, 1051, &objptr->m_ctrlTransmissionCount);
        DDX_Text(pDX, 1051, &objptr->m_sTransmissionCount);
        DDX_Control(pDX, 1056, &objptr->m_ctrlCurrentObservationDateAndTime);
        DDX_Text(pDX, 1056, &objptr->m_sCurrentObservationDateAndTime);
        DDX_Control(pDX, 1055, &objptr->m_ctrlTimeEditing);
        DDX_Text(pDX, 1055, &objptr->m_sTimeEditing);
        DDX_Control(pDX, 1058, &objptr->m_ctrlDateEditing);
        DDX_Text(pDX, 1058, &objptr->m_sDateEditing);
        DDX_Control(pDX, 1045, &objptr->m_ctrlTransmissionCountEditing);
        DDX_Text(pDX, 1045, &objptr->m_sTransmissionCountEditing);
        DDX_Control(pDX, 1063, &objptr->m_ctrlObservationTypeOptions);
        DDX_Text(pDX, 1063, &objptr->m_ObservationTypeOptions);
        DDX_Control(pDX, 1064, &objptr->m_ctrlMeteorologicalObservationTypeOptions);
        DDX_Text(pDX, 1064, &objptr->m_MeteorologicalObservationTypeOptions);
        DDX_Control(pDX, 1065, &objptr->m_ctrlDataSourceNameOptions);
        DDX_Text(pDX, 1065, &objptr->m_DataSourceNameOptions);
        DDX_Control(pDX, 1066, &objptr->m_ctrlDataSourceNameTypeOptions);
        DDX_Text(pDX, 1066, &objptr->m_DataSourceNameTypeOptions);
        DDX_Control(pDX, 1067, &objptr->m_ctrlWeatherStationSerialPortOptions);
        DDX_Text(pDX, 1067, &objptr->m_WeatherStationSerialPortOptions);
        DDX_Control(pDX, 1068, &objptr->m_ctrlWeatherStationSerialPortOptionsBaudRate);
        DDX_Text(pDX, 1068, &objptr->m_WeatherStationSerialPortOptionsBaudRate);
        DDX_Control(pDX, 1067, &objptr->m_ctrlWeatherStationSerialPortOptions);
        DDX_Text(pDX, 1067, &objptr->m_WeatherStationSerialPortOptions);
        DDX_Control(pDX, 1069, &objptr->m_ctrlWeatherStationSerialPortOptionsParity);
        DDX_Text(pDX, 1069, &objptr->m_WeatherStationSerialPortOptionsParity);
        DDX_Control(pDX, 1070, &objptr->m_ctrlWeatherStationSerialPortOptionsDataBits);
        DDX_Text(pDX, 1070, &objptr->m_WeatherStationSerialPortOptionsDataBits);
        DDX_Control(pDX, 1071, &objptr->m_ctrlWeatherStationSerialPortOptionsStopBits);
        DDX_Text(pDX, 1071, &objptr->m_WeatherStationSerialPortOptionsStopBits);
        DDX_Control(pDX, 1072, &objptr->m_ctrlWeatherStationSerialPortOptionsMinInterval);
        DDX_Text(pDX, 1072, &objptr->m_WeatherStationSerialPortOptionsMinInterval);
        DDX_Control(pDX, 1075, &objptr->m_ctrlSetupStationNameOptions);
        DDX_Text(pDX, 1075, &objptr->m_SetupStationNameOptions);
        DDX_Control(pDX, 1073, &objptr->m_ctrlSetupStationIdNumberOptions);
        DDX_Text(pDX, 1073, &objptr->m_SetupStationIdNumberOptions);
        DDX_Control(pDX, 1074, &objptr->m_ctrlSetupStationGpsOptions);
        DDX_Text(pDX, 1074, &objptr->m_SetupStationGpsOptions);
        DDX_Control(pDX, 1076, &objptr->m_ctrlSetupTimeZoneOptions);
        DDX_Text(pDX, 1076, &objptr->m_SetupTimeZoneOptions);
        DDX_Control(pDX, 1077, &objptr->m_ctrlSetupReportIndicatorOptions);
        DDX_Text(pDX, 1077, &objptr->m_SetupReportIndicatorOptions);
        DDX_Control(pDX, 1078, &objptr->m_ctrlSetupLocalTimeIsSystemTimeOptions);
        DDX_Text(pDX, 1078, &objptr->m_SetupLocalTimeIsSystemTimeOptions);
        DDX_Control(pDX, 1079, &objptr->m_ctrlSetupAmverTimeServerOptions);
        DDX_Text(pDX, 1079, &objptr->m_SetupAmverTimeServerOptions);
        DDX_Control(pDX, 1009, &objptr->m_ctrlButtonWeatherStationSerialPortOptions);
        DDX_Text(pDX, 1009, &objptr->m_sWeatherStationSerialPortOptions);
        DDX_Control(pDX, 1010, &objptr->m_ctrlButtonDataSourceNameOptions);
        DDX_Text(pDX, 1010, &objptr->m_sDataSourceNameOptions);
        DDX_Control(pDX, 1011, &objptr->m_ctrlButtonDataSourceNameTypeOptions);
        DDX_Text(pDX, 1011, &objptr->m_sDataSourceNameTypeOptions);
        DDX_Control(pDX, 1012, &objptr->m_ctrlButtonObservationTypeOptions);
        DDX_Text(pDX, 1012, &objptr->m_sObservationTypeOptions);
        DDX_Control(pDX, 1013, &objptr->m_ctrlButtonMeteorologicalObservationTypePressureOptions);
        DDX_Text(pDX, 1013, &objptr->m_sMeteorologicalObservationTypeOptions);
        DDX_Control(pDX, 1014, &objptr->m_ctrlButtonMeteorologicalObservationTypeSoundingOptions);
        DDX_Text(pDX, 1014, &objptr->m_sMeteorologicalObservationTypeSoundingOptions);
        DDX_Control(pDX, 1028, &objptr->m_ctrlButtonSetupSetToDefaultConfiguration);
        DDX_Text(pDX, 1028, &objptr->m_sSetupSetToDefaultConfiguration);
        DDX_Control(pDX, 1008, &objptr->m_ctrlButtonStationNameOptions);
        DDX_Text(pDX, 1008, &objptr->m_sStationNameOptions);
        DDX_Control(pDX, 1016, &objptr->m_ctrlButtonWeatherStationSerialPortOptionsMinInterval);
        DDX_Text(pDX, 1016, &objptr->m_sWeatherStationSerialPortOptionsMinInterval);
        DDX_Control(pDX, 1018, &objptr->m_ctrlButtonReportIndicatorOptions);
        DDX_Text(pDX, 1018, &objptr->m_sReportIndicatorOptions);
        DDX_Control(pDX, 1020, &objptr->m_ctrlButtonLocalTimeIsSystemTimeOptions);
        DDX_Text(pDX, 1020, &objptr->m_sLocalTimeIsSystemTimeOptions);
        DDX_Control(pDX, 1022, &objptr->m_ctrlButtonAmverTimeServerOptions);
        DDX_Text(pDX, 1022, &objptr->m_sAmverTimeServerOptions);
        DDX_Control(pDX, 1025, &objptr->m_ctrlButtonStationGpsOptions);
        DDX_Text(pDX, 1025, &objptr->m_sStationGpsOptions);
        DDX_Control(pDX, 1027, &objptr->m_ctrlButtonTimeZoneOptions);
        DDX_Text(pDX, 1027, &objptr->m_sTimeZoneOptions);
        DDX_Control(pDX, 1499, &objptr->m_ctrlButtonStationIdNumberOptions);
        DDX_Text(pDX, 1499, &objptr->m_sStationIdNumberOptions);
        DDX_Control(pDX, 1039, &objptr->m_ctrlButtonLocalDateAndTimeOptions);
        DDX_Text(pDX, 1039, &objptr->m_sLocalDateAndTimeOptions);
        DDX_Control(pDX, 1041, &objptr->m_ctrlButtonLocalDateAndTimeEdit);
        DDX_Text(pDX, 1041, &objptr->m_sLocalDateAndTimeOptionsEdit);
        DDX_Check(pDX, 1505, &objptr->m_OffSet);
    }

    public static int CAXWeatherStationView_PreCreateWindow(
        CAXWeatherStationView* objptr,
        tagCREATESTRUCTA* cs)
    {
        return CView_PreCreateWindow((CView*)objptr, cs);
    }

    /// <summary>
    /// Enables the data-received indicator control; nothing here disables it again.
    /// </summary>
    public static void CAXWeatherStationView_OnDataReceived(CAXWeatherStationView* objptr)
    {
        CWnd_EnableWindow((CWnd*)objptr->m_pDataReceivedIndicator, 1);
    }

    /// <summary>
    /// Handles two timers. Id 1150 refreshes the screen on each tick and, when m_OffSet is 1, runs
    /// the broadcast countdown. Id 1151 counts ticks up to m_iTimerLimit and then calls the
    /// offset-change update; for example, a limit of 5 fires on every fifth tick. Any other id only
    /// gets default processing.
    /// </summary>
    public static void CAXWeatherStationView_OnTimer(CAXWeatherStationView* objptr, uint nIDEvent)
    {
        if (nIDEvent != 1150U)
        {
            if (nIDEvent == 1151U)
            {
                ++objptr->m_iTimerSeconds;
                if (objptr->m_iTimerSeconds >= objptr->m_iTimerLimit)
                {
                    objptr->m_iTimerSeconds = 0;
                    CAXWeatherStationView_UpdateDataToBeTransmittedIfOffsetChangeNeeds(objptr);
                }
            }
        }
        else
        {
            CAXWeatherStationView_GetOperatorKeyboardEntryOptions(objptr);
            CAXWeatherStationView_UpdateDateAndTimeToScreen(objptr);
            CAXWeatherStationView_UpdateTransmitStatusToScreen(objptr);
            // With m_TimeToBroadcast 60 and m_TimeCountDown 3, archiving is queued on ticks 60,
            // 120 and 180, and the clock revision check runs on tick 180, when the counter reaches
            // 3 and is reset. Only the value 1 enables this; the checkbox binding stores its state
            // in m_OffSet.
            if (objptr->m_OffSet == 1)
            {
                ++objptr->m_TimeInSecond;
                if (objptr->m_TimeInSecond >= objptr->m_TimeToBroadcast)
                {
                    objptr->m_TimeInSecond = 0;
                    CAXWeatherStationDoc_QueueArchiving((CAXWeatherStationDoc*)objptr->m_pDocument, 1);
                    ++objptr->m_OffSetCounter;
                }

                if (objptr->m_OffSetCounter >= objptr->m_TimeCountDown)
                {
                    objptr->m_OffSetCounter = 0;
                    CAXWeatherStationView_CheckOffSetClockRevision(objptr);
                }
            }

            // UpdateData(0) pushes the refreshed member strings back into the controls, so it must
            // come after the update calls above.
            CWnd_UpdateData((CWnd*)objptr, 0);
        }

        CWnd_Default((CWnd*)objptr);
    }

    /// <summary>
    /// Counterpart of OnDataReceived for the uploaded indicator.
    /// </summary>
    public static void CAXWeatherStationView_OnDataUploaded(CAXWeatherStationView* objptr)
    {
        CWnd_EnableWindow((CWnd*)objptr->m_pDataUploadedIndicator, 1);
    }

    /// <summary>
    /// Message handler that passes the received-data notification's wParam and lParam to the
    /// document, then returns 0 as the message result.
    /// </summary>
    public static int CAXWeatherStationView_OnDataReceivedNotificationToDisplayView(
        CAXWeatherStationView* objptr,
        uint wParam,
        int lParam)
    {
        CAXWeatherStationDoc_OnDataReceivedNotification((CAXWeatherStationDoc*)objptr->m_pDocument, wParam, lParam);
        return 0;
    }

    public static CRuntimeClass* CFilesLocationDlg_GetBaseClass()
    {
        return CDialog_GetThisClass();
    }

    /// <summary>
    /// Binds the two directory edit controls both as control objects and as the text of their path
    /// members.
    /// </summary>
    public static void CFilesLocationDlg_DoDataExchange(CFilesLocationDlg* objptr, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1054, &objptr->m_ctrlExchangeQueueDirectoryValue);
        DDX_Text(pDX, 1054, &objptr->m_sTransmissionQueueDirectory);
        DDX_Control(pDX, 1057, &objptr->m_ctrlArchivedObservationsDirectoryValue);
        DDX_Text(pDX, 1057, &objptr->m_sArchivedObservationsDirectory);
    }

    /// <summary>
    /// Copies the given directory string into the dialog member, so the caller's CString can be
    /// changed afterwards without affecting the dialog.
    /// </summary>
    public static void CFilesLocationDlg_SetTransmissionQueueDirectory(CFilesLocationDlg* objptr, ATL.CString* sTransmissionQueueDirectory)
    {
        CString_operator_assign(&objptr->m_sTransmissionQueueDirectory, sTransmissionQueueDirectory);
    }

    public static void CFilesLocationDlg_SetArchivedObservationsDirectory(CFilesLocationDlg* objptr,
        ATL.CString* sArchivedObservationsDirectory)
    {
        CString_operator_assign(&objptr->m_sArchivedObservationsDirectory, sArchivedObservationsDirectory);
    }

    public static uint CFrameWnd_GetHelpId(CFrameWnd* objptr) => (uint)objptr->m_nIDHelp;

    /// <summary>
    /// Looks up the child by this window's HWND, so the window must already have been created.
    /// </summary>
    public static CWnd* CWnd_GetDlgItem(CWnd* objptr, int nID, int bOnlyPerm) => CWnd_GetDlgItem(objptr->m_hWnd, nID, bOnlyPerm);

    public static CRuntimeClass* CMainFrame_rtClass()
    {
        return CMainFrame_GetRuntimeClass();
    }

    public static AFX_MSGMAP* CMainFrame_GetMessageMap(CMainFrame* objptr)
    {
        return CMainFrame_GetThisMessageMap();
    }

    /// <summary>
    /// Lets the frame base fill in the create structure first and returns 0 without touching it if
    /// that fails. Otherwise it replaces the whole style with a fixed value, dropping any style
    /// bits the base set.
    /// </summary>
    public static int CMainFrame_PreCreateWindow(CMainFrame* objptr, tagCREATESTRUCTA* cs)
    {
        if (CFrameWnd_PreCreateWindow((CFrameWnd*)objptr, cs) == 0)
            return 0;
        cs->style = 13500416;
        return 1;
    }

    /// <summary>
    /// Passes the time to the status bar embedded in the frame.
    /// </summary>
    public static void CMainFrame_SetTime(CMainFrame* objptr, ATL.CTime* tTime)
    {
        CSeasStatusBar_SetTime(&objptr->m_wndStatusBar, tTime);
    }

    public static void
        CReadWeatherStationSerialPortThread_CheckForShutdownSignal(
            CReadWeatherStationSerialPortThread* objptr)
    {
    }

    /// <summary>
    /// Thread entry point that casts the untyped argument back to the reader-thread object and runs
    /// its thread function.
    /// </summary>
    public static uint CReadWeatherStationSerialPortThread_ThreadFunction(void* lpArg)
    {
        return CReadWeatherStationSerialPortThread_ThreadFunction((CReadWeatherStationSerialPortThread*)lpArg);
    }

    /// <summary>
    /// Stores the window message id that the reader thread object uses; the value is narrowed from
    /// uint to int.
    /// </summary>
    public static void CReadWeatherStationSerialPortThread_ConfigureComms(CReadWeatherStationSerialPortThread* objptr,
        uint nWeatherStationComMsg)
    {
        objptr->m_nComMsg = (int)nWeatherStationComMsg;
    }

    /// <summary>
    /// Records the archiving request flag; CAXWeatherStationDoc_QueueArchiving sets it to 1 from
    /// the view's broadcast timer.
    /// </summary>
    public static void CReadWeatherStationSerialPortThread_QueueForArchiving(CReadWeatherStationSerialPortThread* objptr,
        int bArchivingQueue)
    {
        objptr->m_bArchivingQueue = bArchivingQueue;
    }

    public static CRuntimeClass* CSetupDataSourceDlg_GetBaseClass() => CDialog_GetThisClass();

    /// <summary>
    /// Binds the six tab controls by id to their members as control objects only; no value data
    /// moves here.
    /// </summary>
    public static void CSetupDataSourceDlg_DoDataExchange(CSetupDataSourceDlg* objptr, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1001, &objptr->m_cTab1);
        DDX_Control(pDX, 1002, &objptr->m_cTab2);
        DDX_Control(pDX, 1003, &objptr->m_cTab3);
        DDX_Control(pDX, 1004, &objptr->m_cTab4);
        DDX_Control(pDX, 1005, &objptr->m_cTab5);
        DDX_Control(pDX, 1006, &objptr->m_cTab6);
    }

    public static AFX_MSGMAP* CSetupDataSourceDlg_GetMessageMap(CSetupDataSourceDlg* objptr)
    {
        return CSetupDataSourceDlg_GetThisMessageMap();
    }

    /// <summary>
    /// Runs base dialog initialisation, then sets the dialog icon as both the big (wParam 1) and
    /// small (wParam 0) icon. It then initialises the controls and pushes member values to them.
    /// Returning 1 lets the framework set the initial focus.
    /// </summary>
    public static int CSetupDataSourceDlg_OnInitDialog(CSetupDataSourceDlg* objptr)
    {
        CDialog_OnInitDialog((CDialog*)objptr);
        SendMessageA(objptr->m_hWnd, WM_SETICON, 1U, (int)objptr->m_hIcon);
        SendMessageA(objptr->m_hWnd, WM_SETICON, 0U, (int)objptr->m_hIcon);
        CSetupDataSourceDlg_InitialiseControls(objptr);
        CWnd_UpdateData((CWnd*)objptr, 0);
        return 1;
    }

    /// <summary>
    /// Default processing shows the window. The pre-activation step then prepares members, and
    /// UpdateData(0) displays them, in that order.
    /// </summary>
    public static void CSetupDataSourceDlg_OnShowWindow(CSetupDataSourceDlg* objptr, int bShow, uint nStatus)
    {
        CWnd_Default((CWnd*)objptr);
        CSetupDataSourceDlg_BeforeDialogIsActivated(objptr);
        CWnd_UpdateData((CWnd*)objptr, 0);
    }

    /// <summary>
    /// Each tab handler first pulls control values into members with UpdateData(1) so that
    /// SetActiveTab works from the current selection; the six handlers are identical.
    /// </summary>
    public static void CSetupDataSourceDlg_OnSetupDataSourceTab1(CSetupDataSourceDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CSetupDataSourceDlg_SetActiveTab(objptr);
    }

    public static void CSetupDataSourceDlg_OnSetupDataSourceTab2(CSetupDataSourceDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CSetupDataSourceDlg_SetActiveTab(objptr);
    }

    public static void CSetupDataSourceDlg_OnSetupDataSourceTab3(CSetupDataSourceDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CSetupDataSourceDlg_SetActiveTab(objptr);
    }

    public static void CSetupDataSourceDlg_OnSetupDataSourceTab4(CSetupDataSourceDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CSetupDataSourceDlg_SetActiveTab(objptr);
    }

    public static void CSetupDataSourceDlg_OnSetupDataSourceTab5(CSetupDataSourceDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CSetupDataSourceDlg_SetActiveTab(objptr);
    }

    public static void CSetupDataSourceDlg_OnSetupDataSourceTab6(CSetupDataSourceDlg* objptr)
    {
        CWnd_UpdateData((CWnd*)objptr, 1);
        CSetupDataSourceDlg_SetActiveTab(objptr);
    }

    /// <summary>
    /// Copies the pointed-to validity flag into the synoptic code object; the pointer must be
    /// non-null.
    /// </summary>
    public static void CShipsSynopticCodeLocal_SetGroupYYGGiwValid(
        CShipsSynopticCodeLocal* objptr,
        int* bGroupYYGGiwValid)
    {
        objptr->GroupYYGGiwValid = *bGroupYYGGiwValid;
    }

    public static void CShipsSynopticCodeLocal_SetGroup99LaLaLaValid(CShipsSynopticCodeLocal* objptr, int* bGroup99LaLaLaValid)
    {
        objptr->Group99LaLaLaValid = *bGroup99LaLaLaValid;
    }

    public static void CShipsSynopticCodeLocal_SetGroupQcLoLoLoLoValid(
        CShipsSynopticCodeLocal* objptr,
        int* bGroupQcLoLoLoLoValid)
    {
        objptr->GroupQcLoLoLoLoValid = *bGroupQcLoLoLoLoValid;
    }

    /// <summary>
    /// The string setters copy the given CString into the matching synoptic field via CString
    /// assignment, so the object keeps its own copy.
    /// </summary>
    public static void CShipsSynopticCodeLocal_SetReportIndicator(CShipsSynopticCodeLocal* objptr,
        ATL.CString* sReportIndicator)
    {
        CString_operator_assign(&objptr->ReportIndicator, sReportIndicator);
    }

    public static void CShipsSynopticCodeLocal_SetCallSign(
        CShipsSynopticCodeLocal* objptr,
        ATL.CString* sCallSign)
    {
        CString_operator_assign(&objptr->CallSign, sCallSign);
    }

    public static void CShipsSynopticCodeLocal_SetCodeiw(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeiw)
    {
        CString_operator_assign(&objptr->Codeiw, sCodeiw);
    }

    public static void CShipsSynopticCodeLocal_SetCodeYY(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeYY)
    {
        CString_operator_assign(&objptr->CodeYY, sCodeYY);
    }

    public static void CShipsSynopticCodeLocal_SetCodeGG(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeGG)
    {
        CString_operator_assign(&objptr->CodeGG, sCodeGG);
    }

    /// <summary>
    /// The parameter is named sCodeLaLaLa but it fills Code99LaLaLa as given.
    /// </summary>
    public static void CShipsSynopticCodeLocal_SetCode99LaLaLa(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeLaLaLa)
    {
        CString_operator_assign(&objptr->Code99LaLaLa, sCodeLaLaLa);
    }

    public static void CShipsSynopticCodeLocal_SetCodeQo(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeQo)
    {
        CString_operator_assign(&objptr->CodeQo, sCodeQo);
    }

    public static void CShipsSynopticCodeLocal_SetCodeLoLoLoLo(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeLoLoLoLo)
    {
        CString_operator_assign(&objptr->CodeLoLoLoLo, sCodeLoLoLoLo);
    }

    public static void CShipsSynopticCodeLocal_SetCodeiR(CShipsSynopticCodeLocal* objptr, ATL.CString* sCodeiR)
    {
        CString_operator_assign(&objptr->CodeiR, sCodeiR);
    }
}
