/*
 * Starts the program and defines the app object, main frame, status bar, and document base
 * classes, all wired into the framework by hand-built vtables, message maps and runtime classes.
 * Main builds the app, records it in the module state, runs InitInstance and then hands the main
 * window's form to Application.Run. The constructors of the app, frame, status bar, About box and
 * document classes build their vtable on first use, cache it in a static field and write it into
 * the object's first word; message maps and runtime classes are cached through ref statics the
 * same way. CAmverSeasApp_InitInstance refuses a second running copy, names the app, creates the
 * message provider and a single-document template, and opens the first document. Frame menu
 * commands open modal dialogs that are deleted when they close, and documents write observation
 * files and a transmission log through AfxWriteFile.
 */
using System;
using System.IO;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    static CAXWeatherStationApp* s_theApp;
    static int s_vtblApp, s_vtblMainFrame, s_vtblStatusBar, s_vtblAboutDlg, s_vtblAmverSeasDoc, s_vtblGpsDoc;
    static int s_rtMainFrame, s_rtStatusBar, s_rtAmverSeasDoc, s_rtGpsDoc;
    static int s_mapApp, s_mapMainFrame, s_mapStatusBar;

    [STAThread]
    public static void Main()
    {
        // The app object is built first. Its address is stored in the module state at offset 4
        // before exit cleanup is registered and InitInstance runs.
        s_theApp = CAXWeatherStationApp_Construct((CAXWeatherStationApp*)@new((uint)sizeof(CAXWeatherStationApp)));
        *(int*)((nint)AfxGetModuleState() + 4) = (int)s_theApp;
        RegisterExitCleanup();
        // A zero from InitInstance ends Main with no message loop.
        if (CAXWeatherStationApp_InitInstance(s_theApp) == 0)
            return;
        // Application.Run needs the form behind the main window's handle, so m_pMainWnd must
        // already be set when InitInstance returns.
        Application.Run((Form)AfxControl(((CWnd*)((CWinApp*)s_theApp)->m_pMainWnd)->m_hWnd));
    }

    internal static CAXWeatherStationApp* CAXWeatherStationApp_Construct(CAXWeatherStationApp* objptr)
    {
        // The vtable is built on the first construction only and is shared through s_vtblApp. The
        // constructor sets nothing else.
        if (s_vtblApp == 0)
            s_vtblApp = AfxVtbl((nint)(delegate*<CAmverSeasApp*, AFX_MSGMAP*>)&GetAppMessageMap);
        *(int*)objptr = s_vtblApp;
        return objptr;
    }

    /// <summary>
    /// theApp's destructor, run at exit: releases the text message provider and its three GcRoots.
    /// </summary>
    internal static void CAXWeatherStationApp_Destroy()
    {
        var provider = GetTextMessageProvider((CAmverSeasApp*)s_theApp);
        // With no provider there is nothing to release, and the app's slot is left as it is.
        if (provider == null)
            return;
        // Releases three GcRoots held in consecutive four-byte slots from the start of the
        // provider, and only then deletes the provider.
        for (int i = 0; i < 3; i++)
            FreeGCHandle((GcRoot*)((nint)provider + 4 * i));
        delete(provider);
        *(int*)((nint)s_theApp + 256) = 0;
    }

    internal static int CAmverSeasApp_InitInstance(CAmverSeasApp* objptr)
    {
        // Every path below is built from the application's base directory, not from the current
        // directory.
        string home = AppDomain.CurrentDomain.BaseDirectory;
        ATL.CStringT s = default;
        CStringT_operator_assign(&s, "AX Weather Station");
        SetApplicationName(objptr, &s);
        CStringT_operator_assign(&s, "CAXWeatherStationApp");
        SetClassName(objptr, &s);
        CStringT_operator_assign(&s, typeof(Module1).Assembly.GetName().Version.ToString());
        SetModuleVersion(objptr, &s);
        CStringT_operator_assign(&s, Path.Combine(home, "TransmissionQueue"));
        SetTransmissionQueueDirectory(objptr, &s);
        // The process itself is one of those counted.
        CStringT_operator_assign(&s, "Program");
        int running = CountProcesses(&s);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&s);
        // For example, with one other copy running the count is 2. Startup stops here, before any
        // provider, template or window is made.
        if (running > 1)
        {
            Console.Error.WriteLine("AX Weather Station is already running.");
            return 0;
        }

        var provider = CTextMessageProvider_Construct((CTextMessageProvider*)@new((uint)sizeof(CTextMessageProvider)));
        // The provider's address goes into the app at offset 256, the slot
        // CAXWeatherStationApp_Destroy clears. Its database file sits in the base directory.
        CSQLiteDataProvider_DataProviderSetDataBaseFileName((CSQLiteDataProvider*)provider, Path.Combine(home, "AXWeatherStation.db"));
        *(int*)((nint)objptr + 256) = (int)provider;
        // The single-document template ties the document, frame and view runtime classes together.
        // CWinApp_OnFileNew then has them created, and a null result fails startup.
        var template = CSingleDocTemplate_Construct((CDocTemplate*)@new((uint)sizeof(CDocTemplate)), IDR_MAINFRAME,
            CAXWeatherStationDoc_rtClass(), CMainFrame_rtClass(), CAXWeatherStationView_rtClass());
        CWinApp_AddDocTemplate((CWinApp*)objptr, template);
        if (CWinApp_OnFileNew((CWinApp*)objptr) == null)
            return 0;
        // The main window is shown only after the first document and its frame exist.
        CWnd_ShowWindow((CWnd*)((CWinApp*)objptr)->m_pMainWnd, 1);
        return 1;
    }

    /// <summary>
    /// Chains to the CWinApp map and routes ID_APP_ABOUT, the About item on the Help menu, to
    /// CAmverSeasApp_OnAppAbout. The map is built once and kept in s_mapApp.
    /// </summary>
    internal static AFX_MSGMAP* CAmverSeasApp_GetThisMessageMap() => AfxMessageMap(ref s_mapApp, CWinApp_GetThisMessageMap(),
        (WM_COMMAND, 0, ID_APP_ABOUT, AfxSig_v, (nint)(delegate*<CAmverSeasApp*, void>)&CAmverSeasApp_OnAppAbout));

    internal static void CAmverSeasApp_OnAppAbout(CAmverSeasApp* objptr)
    {
        // The dialog lives only for the modal run and is deleted when DoModal returns; the frame's
        // dialog handlers follow the same pattern.
        var dlg = CAboutDlg_Construct((CAboutDlg*)@new((uint)sizeof(CAboutDlg)), objptr);
        CDialog_DoModal((CDialog*)dlg);
        delete(dlg);
    }

    /// <summary>
    /// The About box shows the application name, module version and class name the app was given.
    /// </summary>
    internal static CAboutDlg* CAboutDlg_Construct(CAboutDlg* objptr, CAmverSeasApp* app)
    {
        if (s_vtblAboutDlg == 0)
            s_vtblAboutDlg = AfxVtbl((nint)(delegate*<void*, AFX_MSGMAP*>)&CCmdTarget_GetMessageMap,
                (nint)(delegate*<CAboutDlg*, CDataExchange*, void>)&AboutDlgDoDataExchange);
        *(int*)objptr = s_vtblAboutDlg;
        ((CDialog*)objptr)->m_nIDTemplate = IDD_ABOUTBOX;
        // The three strings are assigned from the app when the dialog is constructed, so the box
        // shows what the app held at that moment.
        CStringT_operator_assign((ATL.CStringT*)((nint)objptr + 296), (ATL.CStringT*)((nint)app + 248));
        CStringT_operator_assign((ATL.CStringT*)((nint)objptr + 432), (ATL.CStringT*)((nint)app + 268));
        CStringT_operator_assign((ATL.CStringT*)((nint)objptr + 568), (ATL.CStringT*)((nint)app + 252));
        return objptr;
    }

    /// <summary>
    /// Gives the template a name, the object size and a factory for creating the frame on demand.
    /// It links no base runtime class, unlike CAmverSeasGpsDoc_GetThisClass.
    /// </summary>
    internal static CRuntimeClass* CMainFrame_GetRuntimeClass() => AfxRuntimeClass(ref s_rtMainFrame, "CMainFrame",
        sizeof(CMainFrame), (nint)(delegate*<CObject*>)&M_CMainFrame_CreateObject, null);

    internal static CObject* M_CMainFrame_CreateObject() => (CObject*)CMainFrame_Construct((CMainFrame*)@new((uint)sizeof(CMainFrame)));

    internal static CMainFrame* CMainFrame_Construct(CMainFrame* objptr)
    {
        // The embedded status bar is constructed before the frame's own vtable is written.
        CSeasStatusBar_Construct(&objptr->m_wndStatusBar);
        if (s_vtblMainFrame == 0)
            s_vtblMainFrame = AfxVtbl((nint)(delegate*<CMainFrame*, AFX_MSGMAP*>)&CMainFrame_GetMessageMap,
                preCreateWindow: (nint)(delegate*<CMainFrame*, tagCREATESTRUCTA*, int>)&CMainFrame_PreCreateWindow);
        *(int*)objptr = s_vtblMainFrame;
        return objptr;
    }

    /// <summary>
    /// Routes WM_CREATE and the three Options menu commands; the command ids match those in
    /// AfxLoadMenu.
    /// </summary>
    internal static AFX_MSGMAP* CMainFrame_GetThisMessageMap() => AfxMessageMap(ref s_mapMainFrame, CCmdTarget_GetThisMessageMap(),
        (WM_CREATE, 0, 0, AfxSig_is, (nint)(delegate*<CMainFrame*, void*, int>)&CMainFrame_OnCreate),
        (WM_COMMAND, 0, ID_ARCHIVE_TRANSMISSION, AfxSig_v, (nint)(delegate*<CMainFrame*, void>)&CMainFrame_OnArchiveTransmission),
        (WM_COMMAND, 0, ID_FILES_LOCATION, AfxSig_v, (nint)(delegate*<CMainFrame*, void>)&CMainFrame_OnFilesLocation),
        (WM_COMMAND, 0, ID_SETUP_DATA_SOURCE, AfxSig_v, (nint)(delegate*<CMainFrame*, void>)&CMainFrame_OnSetupDataSource));

    internal static int CMainFrame_OnCreate(CMainFrame* objptr, void* lpCreateStruct)
    {
        // Pane 0 uses string id 0, which AfxLoadString maps to Ready. Pane 1 is the time indicator
        // that CSeasStatusBar_SetTime writes.
        uint* indicators = stackalloc uint[] { 0, ID_INDICATOR_TIME };
        CStatusBar_Create((CStatusBar*)&objptr->m_wndStatusBar, (CWnd*)objptr);
        CStatusBar_SetIndicators((CStatusBar*)&objptr->m_wndStatusBar, indicators, 2);
        // Returning zero lets window creation go on, as WM_CREATE expects.
        return 0;
    }

    internal static void CMainFrame_OnArchiveTransmission(CMainFrame* objptr)
    {
        // The dialog gets the frame's current document, whose switches and directories it loads.
        var dlg = CArchiveTransmissionDlg_Construct((CArchiveTransmissionDlg*)@new((uint)sizeof(CArchiveTransmissionDlg)),
            (CAXWeatherStationDoc*)objptr->_Base.m_pDocument);
        CDialog_DoModal((CDialog*)dlg);
        delete(dlg);
    }

    internal static void CMainFrame_OnFilesLocation(CMainFrame* objptr)
    {
        var dlg = CFilesLocationDlg_Construct((CFilesLocationDlg*)@new((uint)sizeof(CFilesLocationDlg)));
        // The queue directory is passed from the app at offset 244, the same slot the archive
        // dialog reads and writes.
        CFilesLocationDlg_SetTransmissionQueueDirectory(dlg, (ATL.CString*)((nint)AfxGetApp() + 244));
        CFilesLocationDlg_SetArchivedObservationsDirectory(dlg,
            &((CAXWeatherStationDoc*)objptr->_Base.m_pDocument)->m_sArchivedObservationsDirectory);
        CDialog_DoModal((CDialog*)dlg);
        delete(dlg);
    }

    internal static void CMainFrame_OnSetupDataSource(CMainFrame* objptr)
    {
        // The dialog gets the active view, whose data source boxes it reads and sets.
        var dlg = CSetupDataSourceDlg_Construct((CSetupDataSourceDlg*)@new((uint)sizeof(CSetupDataSourceDlg)),
            (CAXWeatherStationView*)objptr->_Base.m_pViewActive);
        CDialog_DoModal((CDialog*)dlg);
        delete(dlg);
    }

    /// <summary>
    /// Status bar: the message pane and the time pane.
    /// </summary>
    internal static CRuntimeClass* CSeasStatusBar_GetThisClass() => AfxRuntimeClass(ref s_rtStatusBar, "CSeasStatusBar", sizeof(CSeasStatusBar),
        (nint)(delegate*<CObject*>)&M_CSeasStatusBar_CreateObject, null);

    internal static CSeasStatusBar* CSeasStatusBar_Construct(CSeasStatusBar* objptr)
    {
        if (s_vtblStatusBar == 0)
            s_vtblStatusBar = AfxVtbl((nint)(delegate*<CSeasStatusBar*, AFX_MSGMAP*>)&CSeasStatusBar_GetMessageMap);
        *(int*)objptr = s_vtblStatusBar;
        return objptr;
    }

    internal static AFX_MSGMAP* CSeasStatusBar_GetThisMessageMap() => AfxMessageMap(ref s_mapStatusBar, CCmdTarget_GetThisMessageMap());

    /// <summary>
    /// Converts Unix seconds to local time and writes HH:mm:ss into pane 1. For example, a value of
    /// 0 shows 01:00:00 on a machine one hour east of UTC.
    /// </summary>
    internal static void CSeasStatusBar_SetTime(CSeasStatusBar* objptr, ATL.CTime* tTime) =>
        CStatusBar_SetPaneText((CStatusBar*)objptr, 1, DateTimeOffset.FromUnixTimeSeconds(tTime->m_time).ToLocalTime().ToString("HH:mm:ss"));

    // Document base classes

    internal static CRuntimeClass* CAmverSeasDoc_GetThisClass() => AfxRuntimeClass(ref s_rtAmverSeasDoc, "CAmverSeasDoc", sizeof(CAmverSeasDoc),
        (nint)(delegate*<CObject*>)&CreateAmverSeasDoc, null);

    /// <summary>
    /// Links CAmverSeasDoc's runtime class as its base.
    /// </summary>
    internal static CRuntimeClass* CAmverSeasGpsDoc_GetThisClass() => AfxRuntimeClass(ref s_rtGpsDoc, "CAmverSeasGpsDoc", sizeof(CAmverSeasGpsDoc),
        (nint)(delegate*<CObject*>)&CreateAmverSeasGpsDoc, CAmverSeasDoc_GetThisClass());

    internal static CAmverSeasDoc* CAmverSeasDoc_Construct(CAmverSeasDoc* objptr)
    {
        // The base document is constructed before this vtable is written over it.
        CDocument_Construct((CDocument*)objptr);
        if (s_vtblAmverSeasDoc == 0)
            s_vtblAmverSeasDoc = AfxVtbl((nint)(delegate*<void*, AFX_MSGMAP*>)&CCmdTarget_GetMessageMap,
                onNewDocument: (nint)(delegate*<CAmverSeasDoc*, int>)&AmverSeasDocNewDocument);
        *(int*)objptr = s_vtblAmverSeasDoc;
        return objptr;
    }

    internal static CAmverSeasGpsDoc* CAmverSeasGpsDoc_Construct(CAmverSeasGpsDoc* objptr)
    {
        // Running the base constructor first and writing s_vtblGpsDoc after it is what leaves
        // GpsDocNewDocument as the GPS document's OnNewDocument.
        CAmverSeasDoc_Construct((CAmverSeasDoc*)objptr);
        if (s_vtblGpsDoc == 0)
            s_vtblGpsDoc = AfxVtbl((nint)(delegate*<void*, AFX_MSGMAP*>)&CCmdTarget_GetMessageMap,
                onNewDocument: (nint)(delegate*<CAmverSeasGpsDoc*, int>)&GpsDocNewDocument);
        *(int*)objptr = s_vtblGpsDoc;
        return objptr;
    }

    internal static int CAmverSeasGpsDoc_IsGpsDataAvailable(CAmverSeasGpsDoc* objptr) => CGpsData_IsValid(&objptr->m_GpsData);

    /// <summary>
    /// GpsDocReset: the position and the fix's validity first, then the rest of the fix.
    /// </summary>
    internal static void CAmverSeasGpsDoc_ResetPosition(CAmverSeasGpsDoc* objptr)
    {
        int invalid = 0;
        CGpsPosition_Reset(&objptr->m_GpsData.m_Position);
        // SetValid takes the flag by pointer, hence the local.
        CGpsData_SetValid(&objptr->m_GpsData, &invalid);
    }

    internal static void CAmverSeasGpsDoc_ResetCourseSpeedDateTime(CAmverSeasGpsDoc* objptr)
    {
        var gps = &objptr->m_GpsData;
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&gps->m_Speed.m_sValue);
        gps->m_Speed.m_bValid = 0;
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&gps->m_Course.m_sValue);
        gps->m_Course.m_bValid = 0;
        // Each pass empties the i-th string after m_sDD and after m_sHH. The three date parts and
        // the three time parts must therefore lie next to each other in that order.
        for (int i = 0; i < 3; i++)
        {
            CSimpleStringT_Empty((ATL.CSimpleStringT*)&gps->m_Date.m_sDD + i);
            CSimpleStringT_Empty((ATL.CSimpleStringT*)&gps->m_Time.m_sHH + i);
        }
        gps->m_Date.m_bValid = gps->m_Time.m_bValid = 0;
    }

    /// <summary>
    /// AmverSeasDocUpdate: the observation goes into the queue directory as its own file, then a line
    /// into the transmission log.
    /// </summary>
    internal static void CAmverSeasDoc_WriteObservationFile(CAmverSeasDoc* objptr) => AfxWriteFile(&objptr->m_sDirectory,
        CStringText(&objptr->m_sObservationFileName), CStringText(&objptr->m_sObservation), false);

    /// <summary>
    /// Appends a line of the form yyyy-MM-dd HH:mm:ss queued NAME, ended by CR LF, with the local
    /// time and the observation file name. The line goes to TransmissionLog.txt in the log
    /// directory.
    /// </summary>
    internal static void CAmverSeasDoc_AppendTransmissionLog(CAmverSeasDoc* objptr) => AfxWriteFile(&objptr->m_sTransmissionLogDirectory, "TransmissionLog.txt",
        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " queued " + CStringText(&objptr->m_sObservationFileName) + "\r\n", true);

    /// <summary>
    /// Writes a file into a directory, creating the directory when first written.
    /// </summary>
    internal static void AfxWriteFile(ATL.CString* directory, string name, string text, bool append)
    {
        string dir = CStringText(directory);
        // CreateDirectory does nothing when the directory exists, so it can run before every
        // write.
        Directory.CreateDirectory(dir);
        // Appending adds to the file and creates it when missing. Otherwise the whole file is
        // replaced with the text.
        if (append)
            File.AppendAllText(Path.Combine(dir, name), text);
        else
            File.WriteAllText(Path.Combine(dir, name), text);
    }

    // Data classes

    internal static void CGpsLatitude_Reset(CGpsLatitude* objptr)
    {
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&objptr->m_sDD);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&objptr->m_sMM);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&objptr->m_sCardinalPoint);
        objptr->m_bValid = 0;
    }

    internal static void CGpsLongitude_Reset(CGpsLongitude* objptr)
    {
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&objptr->m_sDDD);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&objptr->m_sMM);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&objptr->m_sCardinalPoint);
        objptr->m_bValid = 0;
    }

    internal static CCourse* CCourseRef_GetCourse(CCourseRef* objptr) => &objptr->m_Course;
    internal static CSpeed* CSpeedRef_GetSpeed(CSpeedRef* objptr) => &objptr->m_Speed;

    internal static CSQLiteDataProvider* CSQLiteDataProvider_Construct(CSQLiteDataProvider* objptr)
    {
        // Only the three GcRoots are set up here. The database path is given later through
        // CSQLiteDataProvider_DataProviderSetDataBaseFileName.
        GcRoot_Construct(&objptr->m_sErrorDescription);
        GcRoot_Construct(&objptr->m_sDataBaseFullPathName);
        GcRoot_Construct(&objptr->m_sDataBaseDataProviderSource);
        return objptr;
    }

    internal static CSharedMemory* CSharedMemory_Construct(CSharedMemory* objptr, ATL.CStringT* sName, int nSize)
    {
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sName, sName);
        objptr->m_nSize = nSize;
        objptr->m_hMapping = -1;
        // CreateMutexA with no name and no initial owner gives each object its own mutex.
        objptr->m_hMutex = (int)CreateMutexA(null, 0, null);
        return objptr;
    }
}
