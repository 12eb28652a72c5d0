// The program's resources in their plainest form: strings, the menu, and the dialog templates as
// tables of control id, kind (S static, F value field, E edit, C check box, T tab button, B button,
// I indicator) and caption. Captions of fields bound by DDX_Text come from their members.
using System.Collections.Generic;

internal unsafe partial class Module1
{
    /// <summary>
    /// IDR_MAINFRAME and the IDD_ values of the four dialogs are also keys in s_strings.
    /// AfxLoadTemplate returns the main form table for IDD_AXWEATHERSTATION_FORM and for any other
    /// id it does not list.
    /// </summary>
    internal const int IDD_ABOUTBOX = 100, IDD_AXWEATHERSTATION_FORM = 101, IDD_ARCHIVE_TRANSMISSION = 102,
        IDD_FILES_LOCATION = 103, IDD_SETUP_DATA_SOURCE = 104, IDR_MAINFRAME = 128;
    /// <summary>
    /// The first three are the Options menu commands routed by the frame's message map.
    /// ID_INDICATOR_TIME is both the status bar's time pane and its string key.
    /// </summary>
    internal const uint ID_ARCHIVE_TRANSMISSION = 32771, ID_FILES_LOCATION = 32772, ID_SETUP_DATA_SOURCE = 32773,
        ID_INDICATOR_TIME = 32774;
    /// <summary>
    /// These two ids are the indicator controls in the main form table.
    /// </summary>
    internal const int IDC_DATA_RECEIVED = 1060, IDC_DATA_UPLOADED = 1061;
    // The message the serial port thread posts to the view when data has arrived.
    internal const uint WM_WEATHER_STATION_DATA = WM_APP + 1;

    /// <summary>
    /// Key 0 is the message pane's Ready text. The time pane shows 00:00:00 until
    /// CSeasStatusBar_SetTime writes it.
    /// </summary>
    static readonly Dictionary<int, string> s_strings = new Dictionary<int, string>
    {
        [0] = "Ready", [(int)ID_INDICATOR_TIME] = "00:00:00", [IDR_MAINFRAME] = "AX Weather Station",
        [IDD_ABOUTBOX] = "About", [IDD_ARCHIVE_TRANSMISSION] = "Archive and transmission",
        [IDD_FILES_LOCATION] = "Files location", [IDD_SETUP_DATA_SOURCE] = "Setup data source",
    };

    /// <summary>
    /// An id missing from the table gives an empty string rather than an error.
    /// </summary>
    internal static string AfxLoadString(int id) => s_strings.TryGetValue(id, out var s) ? s : "";

    /// <summary>
    /// The id is not used: every call returns the same three menus. The ampersand marks each item's
    /// access key.
    /// </summary>
    internal static (string caption, (string text, uint id)[] items)[] AfxLoadMenu(int id) => new[]
    {
        ("&File", new[] { ("E&xit", ID_APP_EXIT) }),
        ("&Options", new[] { ("&Archive and transmission...", ID_ARCHIVE_TRANSMISSION),
            ("&Files location...", ID_FILES_LOCATION), ("&Setup data source...", ID_SETUP_DATA_SOURCE) }),
        ("&Help", new[] { ("&About...", ID_APP_ABOUT) }),
    };

    internal static (int id, char kind, string caption)[] AfxLoadTemplate(int id)
    {
        switch (id)
        {
            case IDD_ABOUTBOX:
                // Its three value fields show the strings CAboutDlg_Construct assigns from the
                // app.
                return new[] { (1042, 'F', "Application"), (1497, 'F', "Version"), (1498, 'F', "Class name"), (1, 'B', "OK") };
            case IDD_ARCHIVE_TRANSMISSION:
                // Each null caption is a browse button. Ids 1501, 1504 and 1502 match the handlers
                // in the archive dialog's message map.
                return new[]
                {
                    (1031, 'C', "Archive observations"), (1041, 'C', "Transmit observations"),
                    (1500, 'S', "Transmission queue directory"), (1501, 'B', null),
                    (1506, 'S', "Archived observations directory"), (1504, 'B', null),
                    (1503, 'S', "Transmission log directory"), (1502, 'B', null),
                    (1032, 'F', "Status"), (1, 'B', "OK"), (2, 'B', "Cancel"),
                };
            case IDD_FILES_LOCATION:
                // Shows the two directories CMainFrame_OnFilesLocation passes in; the log
                // directory is not among them.
                return new[] { (1054, 'F', "Transmission queue directory"), (1057, 'F', "Archived observations directory"), (1, 'B', "OK") };
            case IDD_SETUP_DATA_SOURCE:
                // Tab ids 1001 to 1006 run in the same order as the source boxes the setup dialog
                // indexes from m_cTab1.
                return new[]
                {
                    (1001, 'T', "WSC"), (1002, 'T', "PLB"), (1003, 'T', "WMO"), (1004, 'T', "WXT"),
                    (1005, 'T', "PTU300"), (1006, 'T', "Wind speed and direction"), (1, 'B', "OK"), (2, 'B', "Cancel"),
                };
        }
        // The source check boxes 1007 to 1024 carry the same six names as the setup dialog's tabs.
        return new[]
        {
            (1023, 'F', "Messages"), (1033, 'S', null), (1029, 'F', null), (1036, 'S', null), (1031, 'F', null),
            (1037, 'S', null), (1056, 'F', null), (1051, 'F', "Transmission count"),
            (IDC_DATA_RECEIVED, 'I', "Data received"), (IDC_DATA_UPLOADED, 'I', "Data uploaded"),
            (1505, 'C', "Offset"), (1043, 'S', "Offset of station from another source"), (1058, 'E', "Date (yyyy-mm-dd)"),
            (1055, 'E', "Time (hh:mm:ss)"), (1045, 'E', "Transmission count"),
            (1007, 'C', "WSC"), (1015, 'C', "PLB"), (1017, 'C', "WMO"), (1019, 'C', "WXT"), (1021, 'C', "PTU300"),
            (1024, 'C', "Wind speed and direction"), (1032, 'C', "Data logging"), (1035, 'C', "System check"),
            (1040, 'C', "Report indicator"), (1026, 'C', "GPRMC sentence UTC time"), (1038, 'C', "Local time is system time"),
            (1063, 'F', "Observation type"), (1064, 'F', "Meteorological observation type"), (1065, 'F', "Data source name"),
            (1066, 'F', "Data source type"), (1067, 'F', "Serial port"), (1068, 'F', "Baud rate"), (1069, 'F', "Parity"),
            (1070, 'F', "Data bits"), (1071, 'F', "Stop bits"), (1072, 'F', "Minimum interval"), (1075, 'F', "Station name"),
            (1073, 'F', "Station id number"), (1074, 'F', "Station GPS"), (1076, 'F', "Time zone"),
            (1077, 'F', "Report indicator"), (1078, 'F', "Local time is system time"), (1079, 'F', "Time server"),
            (1008, 'B', null), (1499, 'B', null), (1025, 'B', null), (1027, 'B', null), (1009, 'B', null), (1016, 'B', null),
            (1010, 'B', null), (1011, 'B', null), (1012, 'B', null), (1013, 'B', null), (1014, 'B', null), (1018, 'B', null),
            (1020, 'B', null), (1022, 'B', null), (1039, 'B', null), (1041, 'B', null), (1028, 'B', null),
        };
    }
}
