// The program's own classes as raw memory: the fields its code names, at the offsets it reads.
// Window classes repeat CWnd's leading fields where they name m_hWnd (DisableWnd reads it at +32).
using System.Runtime.InteropServices;

/// <summary>
/// The form view as laid out in memory: a vtable pointer and seven CCmdTarget ints take 4 + 28
/// bytes, which puts m_hWnd at +32. m_pDocument comes right after it and holds the document pointer
/// as an int, which the view code casts to CAXWeatherStationDoc or CAmverSeasGpsDoc. Every field is
/// read at its position, so adding, removing or reordering one shifts all later offsets.
/// </summary>
public unsafe struct CAXWeatherStationView
{
    public int vtbl; public fixed int _CCmdTarget[7]; public HWND__* m_hWnd; public int m_pDocument; public int m_nIDTemplate;
    /// <summary>
    /// Each control wrapper is a whole CWnd held by value, so the size of CWnd sets the spacing of
    /// all the strings and ints declared after these members.
    /// </summary>
    public CWnd m_ctrlMsgBarCC, m_ctrlSystemDateAndTimeHeading, m_ctrlWeatherStationDateAndTimeHeading,
        m_ctrlAmverSeasDateAndTimeHeading, m_ctrlSetupOffsetOfStationFromanotherSource, m_ctrlSystemDateAndTime,
        m_ctrlWeatherStationDateAndTime, m_ctrlTransmissionCount, m_ctrlCurrentObservationDateAndTime,
        m_ctrlTimeEditing, m_ctrlDateEditing, m_ctrlTransmissionCountEditing, m_ctrlObservationTypeOptions,
        m_ctrlMeteorologicalObservationTypeOptions, m_ctrlDataSourceNameOptions, m_ctrlDataSourceNameTypeOptions,
        m_ctrlWeatherStationSerialPortOptions, m_ctrlWeatherStationSerialPortOptionsBaudRate,
        m_ctrlWeatherStationSerialPortOptionsParity, m_ctrlWeatherStationSerialPortOptionsDataBits,
        m_ctrlWeatherStationSerialPortOptionsStopBits, m_ctrlWeatherStationSerialPortOptionsMinInterval,
        m_ctrlSetupStationNameOptions, m_ctrlSetupStationIdNumberOptions, m_ctrlSetupStationGpsOptions,
        m_ctrlSetupTimeZoneOptions, m_ctrlSetupReportIndicatorOptions, m_ctrlSetupLocalTimeIsSystemTimeOptions,
        m_ctrlSetupAmverTimeServerOptions, m_ctrlButtonWeatherStationSerialPortOptions,
        m_ctrlButtonDataSourceNameOptions, m_ctrlButtonDataSourceNameTypeOptions, m_ctrlButtonObservationTypeOptions,
        m_ctrlButtonMeteorologicalObservationTypePressureOptions,
        m_ctrlButtonMeteorologicalObservationTypeSoundingOptions, m_ctrlButtonSetupSetToDefaultConfiguration,
        m_ctrlButtonStationNameOptions, m_ctrlButtonWeatherStationSerialPortOptionsMinInterval,
        m_ctrlButtonReportIndicatorOptions, m_ctrlButtonLocalTimeIsSystemTimeOptions,
        m_ctrlButtonAmverTimeServerOptions, m_ctrlButtonStationGpsOptions, m_ctrlButtonTimeZoneOptions,
        m_ctrlButtonStationIdNumberOptions, m_ctrlButtonLocalDateAndTimeOptions, m_ctrlButtonLocalDateAndTimeEdit;
    /// <summary>
    /// Texts behind the form. The constructor seeds option values and labels here.
    /// UpdateDateAndTimeToScreen rewrites the two display strings and
    /// m_sCurrentObservationDateAndTime. StoreObservation takes m_sCurrentObservationDateAndTime to
    /// name and head the stored observation.
    /// </summary>
    public ATL.CString m_sMsgBarCC, m_sSystemDateAndTime, m_sWeatherStationDateAndTime, m_sAmverSeasDateAndTime,
        m_sSystemDateAndTimeDisplay, m_sWeatherStationDateAndTimeDisplay, m_sTransmissionCount,
        m_sCurrentObservationDateAndTime, m_sTimeEditing, m_sDateEditing, m_sTransmissionCountEditing,
        m_ObservationTypeOptions, m_MeteorologicalObservationTypeOptions, m_DataSourceNameOptions,
        m_DataSourceNameTypeOptions, m_WeatherStationSerialPortOptions, m_WeatherStationSerialPortOptionsBaudRate,
        m_WeatherStationSerialPortOptionsParity, m_WeatherStationSerialPortOptionsDataBits,
        m_WeatherStationSerialPortOptionsStopBits, m_WeatherStationSerialPortOptionsMinInterval,
        m_SetupStationNameOptions, m_SetupStationIdNumberOptions, m_SetupStationGpsOptions, m_SetupTimeZoneOptions,
        m_SetupReportIndicatorOptions, m_SetupLocalTimeIsSystemTimeOptions, m_SetupAmverTimeServerOptions,
        m_sWeatherStationSerialPortOptions, m_sDataSourceNameOptions, m_sDataSourceNameTypeOptions,
        m_sObservationTypeOptions, m_sMeteorologicalObservationTypeOptions,
        m_sMeteorologicalObservationTypeSoundingOptions, m_sSetupSetToDefaultConfiguration, m_sStationNameOptions,
        m_sWeatherStationSerialPortOptionsMinInterval, m_sReportIndicatorOptions, m_sLocalTimeIsSystemTimeOptions,
        m_sAmverTimeServerOptions, m_sStationGpsOptions, m_sTimeZoneOptions, m_sStationIdNumberOptions,
        m_sLocalDateAndTimeOptions, m_sLocalDateAndTimeOptionsEdit;
    /// <summary>
    /// Int flags, nonzero meaning set; the constructor sets only m_bMetStationWSC to 1 here.
    /// m_OffSet decides whether the current observation time includes the operator's offset: only
    /// the exact value 1 adds m_nOffsetSeconds, and any other value gives the plain system time.
    /// </summary>
    public int m_bMetStationWSC, m_bMetStationPLB, m_bMetStationWMO, m_bMetStationWXT, m_bSensorPTU300,
        m_bSensorWindSpeedAndDirection, m_bDataLogging, m_bSystemCheck, m_bReportIndicator,
        m_bGpsGprmcSentenceUtcTime, m_bLocalTimeIsSystemTime, m_OffSet;
    /// <summary>
    /// Timer counters; the constructor starts m_TimeToBroadcast at 10, m_TimeCountDown at 6 and
    /// m_iTimerLimit at 2.
    /// </summary>
    public int m_TimeInSecond, m_TimeToBroadcast, m_OffSetCounter, m_TimeCountDown, m_iTimerSeconds, m_iTimerLimit;
    /// <summary>
    /// Pointers to the data-received and data-uploaded indicator controls, taken from GetDlgItem in
    /// OnInitialUpdate and kept as 32-bit ints.
    /// </summary>
    public int m_pDataReceivedIndicator, m_pDataUploadedIndicator;
    // The operator's clock offset in seconds, and the edit texts it was last taken from.
    public int m_nOffsetSeconds;
    /// <summary>
    /// Edit texts as last seen. UpdateDataToBeTransmittedIfOffsetChangeNeeds acts only when an edit
    /// differs from these. CheckOffSetClockRevision copies its own rewrite in, so that rewrite is
    /// not taken for a new operator entry.
    /// </summary>
    public ATL.CString m_sLastDateEditing, m_sLastTimeEditing, m_sLastTransmissionCountEditing;
}

public struct CAmverSeasDoc
{
    /// <summary>
    /// The byte pad is 404 - 80 = 324 bytes, which puts m_sDirectory at 404 only while CDocument
    /// takes 80 bytes; a change in either size moves every field below.
    /// </summary>
    public CDocument _Base; public unsafe fixed byte _Fields[404 - 80];
    public ATL.CString m_sDirectory; // 404: the transmission queue directory
    /// <summary>
    /// StoreObservation fills these: the file name made of the observation time's digits plus .txt,
    /// and the full observation text.
    /// </summary>
    public ATL.CString m_sObservationFileName, m_sObservation;
    public ATL.CString m_sTransmissionLogDirectory; // 416
}
/// <summary>
/// The CAmverSeasDoc base comes first, so a pointer to this or to CAXWeatherStationDoc can be cast
/// to CAmverSeasDoc*. m_GpsData sits right after the base, and HandleSentence fills it while the
/// view reads it.
/// </summary>
public struct CAmverSeasGpsDoc { public CAmverSeasDoc _Base; public CGpsData m_GpsData; }
public struct CAXWeatherStationDoc
{
    public CAmverSeasGpsDoc _Base;
    /// <summary>
    /// m_Events holds the serial port thread object and m_pMeteorologicalData the meteorological
    /// data object; both are allocated by the constructor and kept as int pointers. The two enabled
    /// flags start at 1 and decide where StoreObservation writes.
    /// </summary>
    public int m_Events, m_Initialized, m_bArchiveObservationsEnabled, m_bTransmitObservationsEnabled, m_pMeteorologicalData;
    /// <summary>
    /// Number of observations queued for transmission; StoreObservation adds one per queued
    /// observation, and the view overwrites it from its count edit when that edit changes.
    /// </summary>
    public int m_nTransmissionCount;
    /// <summary>
    /// m_sReceived carries the text after the last newline from one receive notification to the
    /// next, so a sentence split across reads is joined before it is parsed.
    /// </summary>
    public ATL.CString m_sArchivedObservationsDirectory, m_sReceived, m_sPortStatus;
}

public unsafe struct CAmverSeasApp
{
    public CWinApp _Base;
    /// <summary>
    /// StoreObservation reaches the queue directory by the raw offset 244 from AfxGetApp() rather
    /// than through this field, so the field must stay at 244.
    /// </summary>
    public ATL.CString m_sTransmissionQueueDirectory, m_sApplicationName, m_sClassName; // 244, 248, 252
    public int m_pTextMessageProvider, _260, _264; // 256
    public ATL.CString m_sModuleVersion; // 268
}
public struct CAXWeatherStationApp { public CAmverSeasApp _Base; }

/// <summary>
/// The view finds the frame through AfxGetApp()-&gt;m_pMainWnd and passes it to CMainFrame_SetTime
/// only when it is not null.
/// </summary>
public struct CMainFrame { public CFrameWnd _Base; public CSeasStatusBar m_wndStatusBar; }
public struct CSeasStatusBar { public CStatusBar _Base; }

public struct CArchiveTransmissionDlg
{
    public CDialog _Base;
    public int m_bArchiveObservationsEnabled, m_bTransmitObservationsEnabled, m_pDoc;
    public CWnd m_ctrlButtonTransmissionQueueDirectoryDetails, m_ctrlTransmissionQueueDirectory,
        m_ctrlButtonObservationsDirectoryDetails, m_ctrlArchivedObservationsDirectory,
        m_ctrlButtonTransmissionLogDirectoryDetails, m_ctrlTransmissionLogDirectory,
        m_ctrlTransmitWeatherStationObservationsMessage;
    public ATL.CString m_sTransmissionQueueDirectory, m_sArchivedObservationsDirectory, m_sTransmissionLogDirectory;
}
public unsafe struct CSetupDataSourceDlg
{
    /// <summary>
    /// Starts like CWnd, so m_hWnd is at +32 here too, with the modal dialog fields after it.
    /// </summary>
    public int vtbl; public fixed int _CCmdTarget[7]; public HWND__* m_hWnd; public int m_nIDTemplate, m_pParentWnd, m_nModalResult;
    public int m_hIcon;
    /// <summary>
    /// The six tab controls, each a whole CWnd held by value.
    /// </summary>
    public CWnd m_cTab1, m_cTab2, m_cTab3, m_cTab4, m_cTab5, m_cTab6;
    public int m_pView; // the view whose data source boxes the tabs stand for
}
public struct CFilesLocationDlg
{
    public CDialog _Base;
    public CWnd m_ctrlExchangeQueueDirectoryValue, m_ctrlArchivedObservationsDirectoryValue;
    public ATL.CString m_sTransmissionQueueDirectory, m_sArchivedObservationsDirectory;
}
// Controls at +168/+304/+440, their texts at +296/+432/+568.
public unsafe struct CAboutDlg { public CDialog _Base; public fixed byte _Fields[572 - 56]; }
// lpData of the folder browser: the folder to preselect at +12, as BrowseFolderCallback reads it.
public struct CBrowseFolder { public int vtbl, _4, _8; public ATL.CString m_sInitialPath; }

public struct CReadWeatherStationSerialPortThread
{
    /// <summary>
    /// m_nComMsg is the message the port posts, set by ConfigureComms. A nonzero m_bArchivingQueue
    /// makes the next recognised sentence store an observation, and StoreObservation clears it
    /// again. m_pWndDest is the view, set in OnInitialUpdate. m_hThread and m_hShutdown belong to
    /// Start and Stop, with zero meaning no thread. m_ePortStatus holds a CSerial.EPort value that
    /// the thread writes and the view shows.
    /// </summary>
    public int m_nComMsg, m_bArchivingQueue, m_pWndDest, m_hThread, m_hShutdown, m_ePortStatus;
    public CSerialSetup m_SerialSetup;
    /// <summary>
    /// CSerialMFC begins with CSerialWnd, which begins with CSerialEx and then CSerial, so
    /// &amp;m_Serial can be cast to any of them; the serial code depends on that chain.
    /// </summary>
    public CSerialMFC m_Serial;
}
public struct CSerial
{
    /// <summary>
    /// m_hFileCom is the open port handle and is zero when closed, which Dispose checks. m_iState
    /// becomes 1 on open, and setting m_fStopping to 1 ends the listener loop. m_lLastError holds
    /// the Win32 error code of the last failed call.
    /// </summary>
    public int m_lLastError, m_hFileCom, m_iState, m_hThreadRead, m_fStopping;
    /// <summary>
    /// m_evMask holds the events asked for at open; m_evPending collects the events the listener
    /// has seen, OR-ed together.
    /// </summary>
    public EventBits m_evMask, m_evPending;
    public struct EventBits { public int bitVector; }
    /// <summary>
    /// Each baud and data-bits value equals its number, so CSerial_Setup copies it straight into
    /// the DCB; -1 marks an unknown value.
    /// </summary>
    public enum EBaudrate { EBaudUnknown = -1, EBaud300 = 300, EBaud1200 = 1200, EBaud2400 = 2400, EBaud4800 = 4800,
        EBaud9600 = 9600, EBaud19200 = 19200, EBaud38400 = 38400, EBaud57600 = 57600, EBaud115200 = 115200,
        EBaud128000 = 128000, EBaud256000 = 256000 }
    public enum EDataBits { eDataUnknown = -1, eData5 = 5, eData6 = 6, eData7 = 7, eData8 = 8 }
    /// <summary>
    /// Port detection result: 0 means usable, and 1 and 2 get their own status texts in the view;
    /// anything else is shown as cannot be opened.
    /// </summary>
    public enum EPort { _eportUnknownError = -1, _eportOK = 0, _eportUnknownDevice = 1, _eportBusy = 2 }
    /// <summary>
    /// EEventRecv is the only event mask Open asks for.
    /// </summary>
    public enum EEvent { EEventNone = 0, EEventRecv = 1 }
    public enum EError { EErrorNone = 0 }
}
public struct CSerialEx { public CSerial _Base; }
/// <summary>
/// Where the listener reports: the destination window, message id and lParam stored by
/// CSerialWnd_Open.
/// </summary>
public unsafe struct CSerialWnd { public CSerialEx _Base; public HWND__* m_hwndDest; public int m_nComMsg, m_lParam; }
public struct CSerialMFC { public CSerialWnd _Base; }
public unsafe struct CSerialPortHandle
{
    /// <summary>
    /// Field names give their offsets. Three ints and a CString end at 16, so the 1000-byte block
    /// puts m_s1016 at 1016. Each further 4-byte CString steps on to m_pSerial at 1044 and m_n1048
    /// at 1048.
    /// </summary>
    public int vtbl, _4, _8; public ATL.CString m_sName; public fixed byte m_Data[1000];
    public ATL.CString m_s1016, m_s1020, m_s1024, m_s1028, m_s1032, m_s1036, m_s1040; public int m_pSerial, m_n1048;
}
public struct CSerialSetup
{
    public int vtbl, m_bReadingEnabled;
    /// <summary>
    /// Port options as text, converted by ThreadFunction. Parity must be one of None, Odd, Even,
    /// Mark or Space and stop bits one of 1, 1.5 or 2; the option's position in that list becomes
    /// its DCB value.
    /// </summary>
    public ATL.CString m_sComPort, m_sBaudRate, m_sDataBits, m_sParity, m_sStopBits, m_sFlowControl;
}

public struct CSQLiteDataProvider { public GcRoot m_sErrorDescription, m_sDataBaseFullPathName, m_sDataBaseDataProviderSource; }
public struct CAdminDataProvider { public CSQLiteDataProvider _Base; }
public struct CRemoteCommandSystemAdminDataProvider { public CSQLiteDataProvider _Base; }
public struct CTextMessageProvider { public CSQLiteDataProvider _Base; }

// Shared block: +12 mapping, +16 view, +20 size, +24 read-only, +28 name, +32 existed, +36 opened,
// +40 last error, +48 mutex handle.
public struct CSharedMemory
{
    public int vtbl, _4, _8, m_hMapping, m_pView, m_nSize, m_bReadOnly; public ATL.CString m_sName;
    public int m_bExisted, m_bOpened, m_dwLastError, _44, m_hMutex;
}

public unsafe struct CShip { public int vtbl, _4, _8; public fixed int m_Fields[19]; }
public unsafe struct CPerson { public int vtbl, _4, _8; public fixed int m_Fields[4]; }
public unsafe struct CAdminInfo { public int vtbl; public fixed int m_Fields[44]; }
public struct CAdminInfoDecoder { public int vtbl, _4, _8; public ATL.CString m_sAdminInfoString; }
public struct CReportFile { public int vtbl, _4, _8, _12, _16; public ATL.CString m_sPcDate; }
public struct CShipsSynopticCodeLocal
{
    public int vtbl;
    public ATL.CString ReportIndicator, CallSign, Codeiw, CodeYY, CodeGG, Code99LaLaLa, CodeQo, CodeLoLoLoLo, CodeiR;
    public int GroupYYGGiwValid, Group99LaLaLaValid, GroupQcLoLoLoLoValid;
}
/// <summary>
/// StoreObservation reads CStrings at +16, +24 and +28, inside m_Fields, which starts at +12: these
/// are m_Fields[1], m_Fields[3] and m_Fields[4].
/// </summary>
public unsafe struct CMeteorologicalData { public int vtbl, _4, _8; public fixed int m_Fields[20]; }
/// <summary>
/// An ini file as a vector of sections, each a name with its records held as strings.
/// </summary>
public unsafe struct CIniFile { public int vtbl; public std.vector_section m_Sections; public struct section { public std.basic_string name; public std.vector_string records; } }

public struct CCourse { public int vtbl, _4, _8; public ATL.CString m_sValue; public int m_bValid; }
public struct CSpeed { public int vtbl, _4, _8; public ATL.CString m_sValue, m_sUnitOfMeasurement; public int m_bValid; }
/// <summary>
/// Each GPS part keeps its NMEA pieces as text, plus a validity flag that HandleSentence sets to 1
/// for every part it fills.
/// </summary>
public struct CGpsDate { public int vtbl, _4, _8; public ATL.CString m_sDD, m_sMM, m_sYY; public int m_bValid; }
public struct CGpsTime { public int vtbl, _4, _8; public ATL.CString m_sHH, m_sMM, m_sSS; public int m_bValid; }
public struct CGpsLatitude { public int vtbl, _4, _8; public ATL.CString m_sDD, m_sMM, m_sCardinalPoint; public int m_bValid; }
public struct CGpsLongitude { public int vtbl, _4, _8; public ATL.CString m_sDDD, m_sMM, m_sCardinalPoint; public int m_bValid; }
public struct CGpsPosition { public int vtbl, _4, _8; public CGpsLatitude m_Latitude; public CGpsLongitude m_Longitude; public int m_bValid; }
public struct CGpsData
{
    /// <summary>
    /// Position, speed, course, date and time are embedded by value; m_n184 and m_s188 are named by
    /// their offsets.
    /// </summary>
    public int vtbl, _4, _8; public CGpsPosition m_Position; public CSpeed m_Speed; public CCourse m_Course;
    public CGpsDate m_Date; public CGpsTime m_Time; public int m_n184; public ATL.CString m_s188; public int m_bValid;
}
// The course and speed wrappers that CCourseRef_GetCourse and CSpeedRef_GetSpeed unwrap.
public struct CCourseRef { public CCourse m_Course; }
public struct CSpeedRef { public CSpeed m_Speed; }
