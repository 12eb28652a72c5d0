internal unsafe partial class Module1
{
    /// <summary>
    /// Zero in each of these means not built yet. The first constructor call or map lookup fills
    /// it, and later ones reuse it.
    /// </summary>
    static int s_vtblArchiveDlg, s_vtblSetupDlg, s_vtblFilesDlg, s_mapArchiveDlg, s_mapSetupDlg;

    internal static CArchiveTransmissionDlg* CArchiveTransmissionDlg_Construct(CArchiveTransmissionDlg* objptr, CAXWeatherStationDoc* pDoc)
    {
        // The vtable adds DoDataExchange and an OnOK override to the message map, and is shared by
        // every archive dialog.
        if (s_vtblArchiveDlg == 0)
            s_vtblArchiveDlg = AfxVtbl((nint)(delegate*<CArchiveTransmissionDlg*, AFX_MSGMAP*>)&CArchiveTransmissionDlg_GetMessageMap,
                (nint)(delegate*<CArchiveTransmissionDlg*, CDataExchange*, void>)&CArchiveTransmissionDlg_DoDataExchange,
                onOK: (nint)(delegate*<CArchiveTransmissionDlg*, void>)&CArchiveTransmissionDlg_OnOK);
        *(int*)objptr = s_vtblArchiveDlg;
        objptr->_Base.m_nIDTemplate = IDD_ARCHIVE_TRANSMISSION;
        // The document address is kept as an int and cast back by every handler that reaches the
        // document.
        objptr->m_pDoc = (int)pDoc;
        return objptr;
    }

    /// <summary>
    /// Buttons 1501, 1504 and 1502 are the browse buttons beside the queue, archive and log
    /// directory captions in the IDD_ARCHIVE_TRANSMISSION template.
    /// </summary>
    internal static AFX_MSGMAP* CArchiveTransmissionDlg_GetThisMessageMap() => AfxMessageMap(ref s_mapArchiveDlg, CCmdTarget_GetThisMessageMap(),
        (WM_SHOWWINDOW, 0, 0, AfxSig_vbu, (nint)(delegate*<CArchiveTransmissionDlg*, int, uint, void>)&CArchiveTransmissionDlg_OnShowWindow),
        (WM_COMMAND, 0, 1501, AfxSig_v, (nint)(delegate*<CArchiveTransmissionDlg*, void>)&CArchiveTransmissionDlg_OnTransmissionQueueDirectoryDetails),
        (WM_COMMAND, 0, 1504, AfxSig_v, (nint)(delegate*<CArchiveTransmissionDlg*, void>)&CArchiveTransmissionDlg_OnArchivedObservationsDirectoryDetails),
        (WM_COMMAND, 0, 1502, AfxSig_v, (nint)(delegate*<CArchiveTransmissionDlg*, void>)&CArchiveTransmissionDlg_OnTransmissionLogDirectoryDetails));

    /// <summary>
    /// Loads the switches from the document and the three directories from the app and the document.
    /// </summary>
    internal static void CArchiveTransmissionDlg_BeforeDialogIsActivated(CArchiveTransmissionDlg* objptr)
    {
        var doc = (CAXWeatherStationDoc*)objptr->m_pDoc;
        // The switches are loaded before CArchiveTransmissionDlg_EnableControls reads them.
        // UpdateData with 0 moves the member values into the controls before the status text is
        // set.
        objptr->m_bArchiveObservationsEnabled = CAXWeatherStationDoc_GetArchiveObservationsEnabled(doc);
        objptr->m_bTransmitObservationsEnabled = CAXWeatherStationDoc_GetTransmitObservationsEnabled(doc);
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sTransmissionQueueDirectory, (ATL.CStringT*)((nint)AfxGetApp() + 244));
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sArchivedObservationsDirectory, (ATL.CStringT*)&doc->m_sArchivedObservationsDirectory);
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sTransmissionLogDirectory, (ATL.CStringT*)&((CAmverSeasDoc*)doc)->m_sTransmissionLogDirectory);
        CWnd_UpdateData((CWnd*)objptr, 0);
        CArchiveTransmissionDlg_EnableControls(objptr);
        CArchiveTransmissionDlg_DisplayTransmitObservationStatusToOperator(objptr);
    }

    /// <summary>
    /// Each directory's controls follow its switch: the queue and the log go with transmitting.
    /// </summary>
    internal static void CArchiveTransmissionDlg_EnableControls(CArchiveTransmissionDlg* objptr)
    {
        // Each pointer is chosen once from its switch. It is then applied to both the directory
        // control and its browse button.
        delegate*<CWnd*, void> transmit = objptr->m_bTransmitObservationsEnabled != 0 ? &EnableWnd : &DisableWnd;
        delegate*<CWnd*, void> archive = objptr->m_bArchiveObservationsEnabled != 0 ? &EnableWnd : &DisableWnd;
        transmit(&objptr->m_ctrlTransmissionQueueDirectory);
        transmit(&objptr->m_ctrlButtonTransmissionQueueDirectoryDetails);
        transmit(&objptr->m_ctrlTransmissionLogDirectory);
        transmit(&objptr->m_ctrlButtonTransmissionLogDirectoryDetails);
        archive(&objptr->m_ctrlArchivedObservationsDirectory);
        archive(&objptr->m_ctrlButtonObservationsDirectoryDetails);
    }

    internal static void CArchiveTransmissionDlg_DisplayTransmitObservationStatusToOperator(CArchiveTransmissionDlg* objptr)
    {
        var doc = (CAXWeatherStationDoc*)objptr->m_pDoc;
        // The text follows the document's flag, not the dialog's copy. With transmission on and a
        // count of 5 it reads Transmitting weather station observations: 5 sent.
        CWnd_SetWindowText(&objptr->m_ctrlTransmitWeatherStationObservationsMessage, CAXWeatherStationDoc_GetTransmitObservationsEnabled(doc) != 0
            ? "Transmitting weather station observations: " + doc->m_nTransmissionCount + " sent"
            : "Transmission of weather station observations is off");
    }

    /// <summary>
    /// Browses for a folder, starting at the current one; the chosen folder becomes the new one.
    /// </summary>
    internal static bool CArchiveTransmissionDlg_BrowseDirectory(CArchiveTransmissionDlg* objptr, ATL.CString* sDirectory, ATL.CStringT* sTarget)
    {
        // The initial path reaches BrowseFolderCallback through lParam. The CBrowseFolder block
        // must therefore outlive SHBrowseForFolderA, and it is released only after that call
        // returns.
        var info = (CBrowseFolder*)@new((uint)sizeof(CBrowseFolder));
        CString_operator_assign(&info->m_sInitialPath, sDirectory);
        BROWSEINFOA CSimpleStringT = default;
        CSimpleStringT.hwndOwner = (int)objptr->_Base.m_hWnd;
        CSimpleStringT.ulFlags = 0x41;
        CSimpleStringT.lpfn = (nint)(delegate*<HWND__*, uint, int, int, int>)&BrowseFolderCallback;
        CSimpleStringT.lParam = (int)info;
        sbyte* path = SHBrowseForFolderA(&CSimpleStringT);
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&info->m_sInitialPath);
        delete(info);
        // A null result leaves both strings as they were and returns false.
        if (path == null)
            return false;
        // The target, the app's or document's own string, is written first. The dialog's copy is
        // then assigned from it, so both hold the same text before UpdateData shows it.
        CStringT_operator_assign(sTarget, new string(path));
        delete(path);
        CString_operator_assign(sDirectory, (ATL.CString*)sTarget);
        CWnd_UpdateData((CWnd*)objptr, 0);
        return true;
    }

    /// <summary>
    /// The chosen folder goes into the app's string at offset 244 as soon as it is picked, before
    /// the dialog closes.
    /// </summary>
    internal static void CArchiveTransmissionDlg_OnTransmissionQueueDirectoryDetails(CArchiveTransmissionDlg* objptr) =>
        CArchiveTransmissionDlg_BrowseDirectory(objptr, &objptr->m_sTransmissionQueueDirectory, (ATL.CStringT*)((nint)AfxGetApp() + 244));

    /// <summary>
    /// The chosen folder goes straight into the document's own archive directory string.
    /// </summary>
    internal static void CArchiveTransmissionDlg_OnArchivedObservationsDirectoryDetails(CArchiveTransmissionDlg* objptr) =>
        CArchiveTransmissionDlg_BrowseDirectory(objptr, &objptr->m_sArchivedObservationsDirectory,
            (ATL.CStringT*)&((CAXWeatherStationDoc*)objptr->m_pDoc)->m_sArchivedObservationsDirectory);

    internal static void CArchiveTransmissionDlg_OnTransmissionLogDirectoryDetails(CArchiveTransmissionDlg* objptr) =>
        CArchiveTransmissionDlg_BrowseDirectory(objptr, &objptr->m_sTransmissionLogDirectory,
            (ATL.CStringT*)&((CAmverSeasDoc*)objptr->m_pDoc)->m_sTransmissionLogDirectory);

    /// <summary>
    /// Setup data source dialog: six tabs, one for each of the view's data source boxes
    /// (WSC, PLB, WMO, WXT, PTU300, wind speed and direction); the active tab is the view's source.
    /// </summary>
    internal static CSetupDataSourceDlg* CSetupDataSourceDlg_Construct(CSetupDataSourceDlg* objptr, CAXWeatherStationView* pView)
    {
        // Besides the map and data exchange, this vtable carries CSetupDataSourceDlg_OnInitDialog.
        // The view is kept as an int for reaching its source boxes.
        if (s_vtblSetupDlg == 0)
            s_vtblSetupDlg = AfxVtbl((nint)(delegate*<CSetupDataSourceDlg*, AFX_MSGMAP*>)&CSetupDataSourceDlg_GetMessageMap,
                (nint)(delegate*<CSetupDataSourceDlg*, CDataExchange*, void>)&CSetupDataSourceDlg_DoDataExchange,
                (nint)(delegate*<CSetupDataSourceDlg*, int>)&CSetupDataSourceDlg_OnInitDialog);
        objptr->vtbl = s_vtblSetupDlg;
        objptr->m_nIDTemplate = IDD_SETUP_DATA_SOURCE;
        objptr->m_hIcon = AfxLoadIcon();
        objptr->m_pView = (int)pView;
        return objptr;
    }

    /// <summary>
    /// Ids 1001 to 1006 are the six tab buttons of the IDD_SETUP_DATA_SOURCE template, in the same
    /// order as the buttons from m_cTab1 on.
    /// </summary>
    internal static AFX_MSGMAP* CSetupDataSourceDlg_GetThisMessageMap() => AfxMessageMap(ref s_mapSetupDlg, CCmdTarget_GetThisMessageMap(),
        (WM_SHOWWINDOW, 0, 0, AfxSig_vbu, (nint)(delegate*<CSetupDataSourceDlg*, int, uint, void>)&CSetupDataSourceDlg_OnShowWindow),
        (WM_COMMAND, 0, 1001, AfxSig_v, (nint)(delegate*<CSetupDataSourceDlg*, void>)&CSetupDataSourceDlg_OnSetupDataSourceTab1),
        (WM_COMMAND, 0, 1002, AfxSig_v, (nint)(delegate*<CSetupDataSourceDlg*, void>)&CSetupDataSourceDlg_OnSetupDataSourceTab2),
        (WM_COMMAND, 0, 1003, AfxSig_v, (nint)(delegate*<CSetupDataSourceDlg*, void>)&CSetupDataSourceDlg_OnSetupDataSourceTab3),
        (WM_COMMAND, 0, 1004, AfxSig_v, (nint)(delegate*<CSetupDataSourceDlg*, void>)&CSetupDataSourceDlg_OnSetupDataSourceTab4),
        (WM_COMMAND, 0, 1005, AfxSig_v, (nint)(delegate*<CSetupDataSourceDlg*, void>)&CSetupDataSourceDlg_OnSetupDataSourceTab5),
        (WM_COMMAND, 0, 1006, AfxSig_v, (nint)(delegate*<CSetupDataSourceDlg*, void>)&CSetupDataSourceDlg_OnSetupDataSourceTab6));

    /// <summary>
    /// The view's six data source boxes lie side by side, as the tabs do.
    /// </summary>
    static int* CSetupDataSourceDlg_Sources(CSetupDataSourceDlg* objptr) => &((CAXWeatherStationView*)objptr->m_pView)->m_bMetStationWSC;

    internal static void CSetupDataSourceDlg_InitialiseControls(CSetupDataSourceDlg* objptr)
    {
        // Indexing from m_cTab1 needs the six tab buttons to lie next to each other, as the six
        // source boxes do.
        int* sources = CSetupDataSourceDlg_Sources(objptr);
        for (int i = 0; i < 6; i++)
            CButton_SetCheck(&objptr->m_cTab1 + i, sources[i] != 0 ? 1 : 0);
    }

    /// <summary>
    /// The tab just checked becomes the active one and the others are unchecked; the view's box for it
    /// is ticked alone. A click on the active tab leaves it active.
    /// </summary>
    internal static void CSetupDataSourceDlg_SetActiveTab(CSetupDataSourceDlg* objptr)
    {
        int* sources = CSetupDataSourceDlg_Sources(objptr);
        // The first checked tab is taken, then any later checked tab whose box is still zero
        // replaces it, which picks out the newly checked one. For example, with boxes 1,0,0,0,0,0
        // and tabs 1 and 3 checked, i=0 sets active to 0 and i=2 replaces it, so tab 3 wins. With
        // boxes 0,0,1,0,0,0 and the same checks, tab 3's box is 1, so tab 1 becomes active.
        int active = -1;
        for (int i = 0; i < 6; i++)
            if (CButton_GetCheck(&objptr->m_cTab1 + i) != 0 && (active < 0 || sources[i] == 0))
                active = i;
        // When no tab is checked, for example after the active one was clicked off, the checks are
        // restored from the view's boxes and nothing changes.
        if (active < 0)
        {
            CSetupDataSourceDlg_InitialiseControls(objptr);
            return;
        }
        for (int i = 0; i < 6; i++)
        {
            sources[i] = i == active ? 1 : 0;
            CButton_SetCheck(&objptr->m_cTab1 + i, sources[i]);
        }
        // UpdateData with 0 moves the new box values into the view's controls.
        CWnd_UpdateData((CWnd*)objptr->m_pView, 0);
    }

    /// <summary>
    /// Before the dialog shows, the tab checks are set from the view's boxes.
    /// </summary>
    internal static void CSetupDataSourceDlg_BeforeDialogIsActivated(CSetupDataSourceDlg* objptr) => CSetupDataSourceDlg_InitialiseControls(objptr);

    internal static CFilesLocationDlg* CFilesLocationDlg_Construct(CFilesLocationDlg* objptr)
    {
        // This dialog has no message map of its own; it uses CCmdTarget_GetMessageMap.
        if (s_vtblFilesDlg == 0)
            s_vtblFilesDlg = AfxVtbl((nint)(delegate*<void*, AFX_MSGMAP*>)&CCmdTarget_GetMessageMap,
                (nint)(delegate*<CFilesLocationDlg*, CDataExchange*, void>)&CFilesLocationDlg_DoDataExchange);
        *(int*)objptr = s_vtblFilesDlg;
        objptr->_Base.m_nIDTemplate = IDD_FILES_LOCATION;
        return objptr;
    }
}
