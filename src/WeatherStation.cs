/*
 * The document owns a serial port thread object and a meteorological data object; the view copies
 * its port options into that thread, then starts it along with two one-second timers. The thread
 * opens the port with the view as destination, and the serial library's listener waits for receive
 * events. On a receive notification the document reads the waiting bytes and parses $WIMDA and
 * $GPRMC lines into its data. It then refreshes the view and, while the thread's archiving flag is
 * armed, stores one observation. The view's timer helpers keep the clocks, the operator's offset,
 * the count and the port status text current.
 */
using System;
using System.Globalization;
using System.Linq;

internal unsafe partial class Module1
{
    /// <summary>
    /// Built on first use and then reused: the constructors make the two vtables while they are
    /// still zero, and the runtime class and message map slots are passed by reference to the Afx
    /// helpers.
    /// </summary>
    static int s_vtblDoc, s_vtblView, s_rtDoc, s_rtView, s_mapView;
    /// <summary>
    /// Shared by the displayed clocks, the current observation time and the parse of the operator's
    /// edits; the date edit (yyyy-MM-dd) and the time edit (HH:mm:ss) joined by a space must match
    /// it exactly.
    /// </summary>
    const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Copies a CString's text into a managed string, so later changes to the CString do not reach
    /// the copy.
    /// </summary>
    static string CStringText(void* s) => new string(CSimpleStringT_GetString((ATL.CSimpleStringT*)s));

    internal static CRuntimeClass* CAXWeatherStationDoc_GetRuntimeClass() => AfxRuntimeClass(ref s_rtDoc, "CAXWeatherStationDoc",
        sizeof(CAXWeatherStationDoc), (nint)(delegate*<CObject*>)&M_CAXWeatherStationDoc_CreateObject, CAmverSeasGpsDoc_GetThisClass());

    internal static CAXWeatherStationDoc* CAXWeatherStationDoc_Construct(CAXWeatherStationDoc* objptr)
    {
        // The base constructor runs first and the vtable pointer is written after it, so this
        // class's table is the one left in place whatever the base wrote there.
        CAmverSeasGpsDoc_Construct((CAmverSeasGpsDoc*)objptr);
        if (s_vtblDoc == 0)
            s_vtblDoc = AfxVtbl((nint)(delegate*<void*, AFX_MSGMAP*>)&CCmdTarget_GetMessageMap,
                onNewDocument: (nint)(delegate*<CAmverSeasGpsDoc*, int>)&GpsDocNewDocument,
                onCloseDocument: (nint)(delegate*<CAXWeatherStationDoc*, void>)&CAXWeatherStationDoc_OnCloseDocument);
        *(int*)objptr = s_vtblDoc;
        // Both helpers live on the heap and are kept as int pointers. m_Events holds the serial
        // port thread object, and ConfigureComms gives it WM_WEATHER_STATION_DATA, the message
        // that the view's map routes.
        objptr->m_pMeteorologicalData = (int)@new((uint)sizeof(CMeteorologicalData));
        objptr->m_Events = (int)@new((uint)sizeof(CReadWeatherStationSerialPortThread));
        CReadWeatherStationSerialPortThread_ConfigureComms((CReadWeatherStationSerialPortThread*)objptr->m_Events, WM_WEATHER_STATION_DATA);
        // Archiving and transmitting both start enabled.
        objptr->m_bArchiveObservationsEnabled = objptr->m_bTransmitObservationsEnabled = 1;
        // Both directories sit under the program's base directory, for example
        // <base>\ArchivedObservations; the log directory belongs to the CAmverSeasDoc part, hence
        // the cast.
        string home = AppDomain.CurrentDomain.BaseDirectory;
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sArchivedObservationsDirectory, System.IO.Path.Combine(home, "ArchivedObservations"));
        CStringT_operator_assign((ATL.CStringT*)&((CAmverSeasDoc*)objptr)->m_sTransmissionLogDirectory, System.IO.Path.Combine(home, "TransmissionLog"));
        objptr->m_Initialized = 1;
        return objptr;
    }

    /// <summary>
    /// Takes what the port received, keeps an unfinished line for next time, and handles each whole
    /// NMEA sentence: $GPRMC into the GPS data, $WIMDA into the meteorological data.
    /// </summary>
    internal static void CAXWeatherStationDoc_OnDataReceivedNotification(CAXWeatherStationDoc* objptr, uint wParam, int lParam)
    {
        // m_Events is the serial thread object, whose embedded port is read below.
        var thread = (CReadWeatherStationSerialPortThread*)objptr->m_Events;
        var buffer = stackalloc byte[256];
        // Starts from the unfinished tail kept by the previous call.
        string received = CStringText(&objptr->m_sReceived);
        uint read;
        // Reads in 256-byte chunks, appending each one, until a read fails or returns no bytes.
        while (CSerial_Read((CSerial*)&thread->m_Serial, buffer, 256, &read) == 0 && read > 0)
            received += new string((sbyte*)buffer, 0, (int)read);
        // The last piece is whatever follows the final newline and is kept for next time: A<LF>B
        // handles A and keeps B, while A<LF> handles A and keeps an empty tail.
        var lines = received.Split('\n');
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sReceived, lines[lines.Length - 1]);
        bool known = false;
        for (int i = 0; i < lines.Length - 1; i++)
            known |= CAXWeatherStationDoc_HandleSentence(objptr, lines[i].TrimEnd('\r'));
        // When nothing was recognised there is no view refresh and no storing.
        if (!known)
            return;
        var view = (CAXWeatherStationView*)((CDocument*)objptr)->m_pView;
        // The view may not exist yet, so it is refreshed only when the document has one.
        if (view != null)
            CAXWeatherStationView_OnDataReceived(view);
        // Storing happens only while the thread's archiving flag is armed. StoreObservation
        // disarms it, so one observation is stored per arming.
        if (thread->m_bArchivingQueue != 0)
            CAXWeatherStationDoc_StoreObservation(objptr);
    }

    /// <summary>
    /// Returns true for a recognised $WIMDA or $GPRMC sentence, including a $GPRMC without a fix,
    /// and false for anything else.
    /// </summary>
    internal static bool CAXWeatherStationDoc_HandleSentence(CAXWeatherStationDoc* objptr, string sentence)
    {
        // Everything from '*' on, the checksum, is dropped before splitting on commas, so f[0] is
        // the sentence tag.
        var f = sentence.Split('*')[0].Split(',');
        ATL.CStringT s = default;
        // In $WIMDA field order, f[3] is pressure in bars, f[5] air temperature and f[9] relative
        // humidity; more than nine fields are required so that f[9] exists.
        if (f[0] == "$WIMDA" && f.Length > 9)
        {
            var met = (CMeteorologicalData*)objptr->m_pMeteorologicalData;
            CStringT_operator_assign(&s, f[3]);
            CMeteorologicalData_SetBarometricPressure(met, &s);
            CStringT_operator_assign(&s, f[5]);
            CMeteorologicalData_SetAirTemperature(met, &s);
            CStringT_operator_assign(&s, f[9]);
            CMeteorologicalData_SetRelativeHumidity(met, &s);
        }
        else if (f[0] == "$GPRMC" && f.Length > 9)
        {
            var gpsDoc = (CAmverSeasGpsDoc*)objptr;
            // A status other than A, or fields too short for the cuts below, count as no fix. The
            // length checks keep every Substring in range: time hhmmss needs 6 characters,
            // latitude ddmm 4, longitude dddmm 5 and date ddmmyy 6.
            if (f[2] != "A" || f[1].Length < 6 || f[3].Length < 4 || f[5].Length < 5 || f[9].Length < 6)
            {
                // A void fix: no position, speed, course, date or time stands.
                GpsDocReset(gpsDoc);
                // The scratch string is emptied on this path too, since it returns before the
                // common cleanup.
                CSimpleStringT_Empty((ATL.CSimpleStringT*)&s);
                return true;
            }
            var gps = &gpsDoc->m_GpsData;
            // The same flag value, 1, is passed to every SetValid call.
            int valid = 1;
            // hhmmss.ss splits into HH, MM and SS; any fraction after the seconds is not kept.
            CStringT_operator_assign(&s, f[1].Substring(0, 2)); CGpsTime_SetHH(&gps->m_Time, &s);
            CStringT_operator_assign(&s, f[1].Substring(2, 2)); CGpsTime_SetMM(&gps->m_Time, &s);
            CStringT_operator_assign(&s, f[1].Substring(4, 2)); CGpsTime_SetSS(&gps->m_Time, &s);
            CGpsTime_SetValid(&gps->m_Time, &valid);
            // Latitude 4916.45 gives DD 49 and MM 16.45.
            CStringT_operator_assign(&s, f[3].Substring(0, 2)); CGpsLatitude_SetDD(&gps->m_Position.m_Latitude, &s);
            CStringT_operator_assign(&s, f[3].Substring(2)); CGpsLatitude_SetMM(&gps->m_Position.m_Latitude, &s);
            CStringT_operator_assign(&s, f[4]); CGpsLatitude_SetCardinalPoint(&gps->m_Position.m_Latitude, &s);
            CGpsLatitude_SetValid(&gps->m_Position.m_Latitude, &valid);
            // Longitude 12311.12 gives DDD 123 and MM 11.12.
            CStringT_operator_assign(&s, f[5].Substring(0, 3)); CGpsLongitude_SetDDD(&gps->m_Position.m_Longitude, &s);
            CStringT_operator_assign(&s, f[5].Substring(3)); CGpsLongitude_SetMM(&gps->m_Position.m_Longitude, &s);
            CStringT_operator_assign(&s, f[6]); CGpsLongitude_SetCardinalPoint(&gps->m_Position.m_Longitude, &s);
            CGpsLongitude_SetValid(&gps->m_Position.m_Longitude, &valid);
            CGpsPosition_SetValid(&gps->m_Position, &valid);
            // RMC speed over ground is in knots, so the unit is set to knots alongside the value.
            CStringT_operator_assign(&s, f[7]); CSpeed_SetValue(&gps->m_Speed, &s);
            CStringT_operator_assign(&s, "knots"); CSpeed_SetUnitOfMeasurement(&gps->m_Speed, &s);
            CSpeed_SetValid(&gps->m_Speed, &valid);
            CStringT_operator_assign(&s, f[8]); CCourse_SetValue(&gps->m_Course, &s);
            CCourse_SetValid(&gps->m_Course, &valid);
            // ddmmyy is cut into three two-digit pieces in that order.
            CStringT_operator_assign(&s, f[9].Substring(0, 2)); CGpsDate_SetDD(&gps->m_Date, &s);
            CStringT_operator_assign(&s, f[9].Substring(2, 2)); CGpsDate_SetMM(&gps->m_Date, &s);
            CStringT_operator_assign(&s, f[9].Substring(4, 2)); CGpsDate_SetYY(&gps->m_Date, &s);
            CGpsDate_SetValid(&gps->m_Date, &valid);
            CGpsData_SetValid(gps, &valid);
        }
        else
            return false;
        // One CString is reused for every setter above and emptied once here.
        CSimpleStringT_Empty((ATL.CSimpleStringT*)&s);
        return true;
    }

    /// <summary>
    /// Stores the current observation once and disarms the queue: a file named by its date and time
    /// in the archive when archiving is on, and in the transmission queue when transmitting is on.
    /// </summary>
    internal static void CAXWeatherStationDoc_StoreObservation(CAXWeatherStationDoc* objptr)
    {
        // The view must exist, since its current observation time is read below.
        var view = (CAXWeatherStationView*)((CDocument*)objptr)->m_pView;
        var gps = &objptr->_Base.m_GpsData;
        var met = (CMeteorologicalData*)objptr->m_pMeteorologicalData;
        var doc = (CAmverSeasDoc*)objptr;
        string when = CStringText(&view->m_sCurrentObservationDateAndTime);
        // The file name keeps only the digits of the observation time, so yyyy-MM-dd HH:mm:ss
        // gives a 14-digit name plus .txt; two stores in the same second share a name.
        CStringT_operator_assign((ATL.CStringT*)&doc->m_sObservationFileName, new string(when.Where(char.IsDigit).ToArray()) + ".txt");
        // Meteorological values are read as CStrings by raw offset (+16 pressure, +28 temperature,
        // +24 humidity), and each line ends with CRLF.
        CStringT_operator_assign((ATL.CStringT*)&doc->m_sObservation, "Observation date and time: " + when +
            "\r\nLatitude: " + CStringText(&gps->m_Position.m_Latitude.m_sDD) + " " + CStringText(&gps->m_Position.m_Latitude.m_sMM) + " " + CStringText(&gps->m_Position.m_Latitude.m_sCardinalPoint) +
            "\r\nLongitude: " + CStringText(&gps->m_Position.m_Longitude.m_sDDD) + " " + CStringText(&gps->m_Position.m_Longitude.m_sMM) + " " + CStringText(&gps->m_Position.m_Longitude.m_sCardinalPoint) +
            "\r\nSpeed: " + CStringText(&gps->m_Speed.m_sValue) + " " + CStringText(&gps->m_Speed.m_sUnitOfMeasurement) +
            "\r\nCourse: " + CStringText(&gps->m_Course.m_sValue) +
            "\r\nBarometric pressure (bar): " + CStringText((void*)((nint)met + 16)) +
            "\r\nAir temperature (C): " + CStringText((void*)((nint)met + 28)) +
            "\r\nRelative humidity (%): " + CStringText((void*)((nint)met + 24)) + "\r\n");
        // The archive copy goes to the archive directory under the same file name and text.
        if (objptr->m_bArchiveObservationsEnabled != 0)
            AfxWriteFile(&objptr->m_sArchivedObservationsDirectory, CStringText(&doc->m_sObservationFileName), CStringText(&doc->m_sObservation), false);
        if (objptr->m_bTransmitObservationsEnabled != 0)
        {
            // Offset 244 of the application is m_sTransmissionQueueDirectory in the CAmverSeasApp
            // layout, so the document's directory points at the queue before the update.
            SetDirectory(doc, (ATL.CStringT*)((nint)AfxGetApp() + 244));
            AmverSeasDocUpdate(doc);
            // The count rises once per queued observation, and the view is told of the upload.
            objptr->m_nTransmissionCount++;
            CAXWeatherStationView_OnDataUploaded(view);
        }
        // Disarms archiving whether or not either copy was written.
        CAXWeatherStationDoc_QueueArchiving(objptr, 0);
    }

    internal static CRuntimeClass* CAXWeatherStationView_GetRuntimeClass() => AfxRuntimeClass(ref s_rtView, "CAXWeatherStationView",
        sizeof(CAXWeatherStationView), (nint)(delegate*<CObject*>)&M_CAXWeatherStationView_CreateObject, null);

    /// <summary>
    /// Timer ticks go to OnTimer; WM_WEATHER_STATION_DATA goes to the view handler that takes
    /// wParam and lParam and returns a result.
    /// </summary>
    internal static AFX_MSGMAP* CAXWeatherStationView_GetThisMessageMap() => AfxMessageMap(ref s_mapView, CCmdTarget_GetThisMessageMap(),
        (WM_TIMER, 0, 0, AfxSig_vu, (nint)(delegate*<CAXWeatherStationView*, uint, void>)&CAXWeatherStationView_OnTimer),
        (WM_WEATHER_STATION_DATA, 0, 0, AfxSig_lwl, (nint)(delegate*<CAXWeatherStationView*, uint, int, int>)&CAXWeatherStationView_OnDataReceivedNotificationToDisplayView));

    internal static CAXWeatherStationView* CAXWeatherStationView_Construct(CAXWeatherStationView* objptr)
    {
        // The shared vtable is built once, for the first view, with the message map, data
        // exchange, window creation and initial update entries.
        if (s_vtblView == 0)
            s_vtblView = AfxVtbl((nint)(delegate*<CAXWeatherStationView*, AFX_MSGMAP*>)&CAXWeatherStationView_GetMessageMap,
                (nint)(delegate*<CAXWeatherStationView*, CDataExchange*, void>)&CAXWeatherStationView_DoDataExchange,
                preCreateWindow: (nint)(delegate*<CAXWeatherStationView*, tagCREATESTRUCTA*, int>)&CAXWeatherStationView_PreCreateWindow,
                onInitialUpdate: (nint)(delegate*<CAXWeatherStationView*, void>)&CAXWeatherStationView_OnInitialUpdate);
        *(int*)objptr = s_vtblView;
        // Sets the form template, the timer starting values and the WSC station flag.
        objptr->m_nIDTemplate = IDD_AXWEATHERSTATION_FORM;
        objptr->m_TimeToBroadcast = 10;
        objptr->m_TimeCountDown = 6;
        objptr->m_iTimerLimit = 2;
        objptr->m_bMetStationWSC = 1;
        // Each pair is a member's address and its default text. The serial defaults (COM1, 4800
        // baud, 8 data bits, no parity, 1 stop bit) are what OnInitialUpdate later hands to the
        // port thread.
        foreach (var (member, text) in new (nint, string)[]
        {
            ((nint)(&objptr->m_sSystemDateAndTime), "System date and time"), ((nint)(&objptr->m_sWeatherStationDateAndTime), "Weather station date and time"),
            ((nint)(&objptr->m_sAmverSeasDateAndTime), "Current observation date and time"), ((nint)(&objptr->m_sTransmissionCount), "0"),
            ((nint)(&objptr->m_ObservationTypeOptions), "Meteorological"), ((nint)(&objptr->m_MeteorologicalObservationTypeOptions), "Surface"),
            ((nint)(&objptr->m_DataSourceNameOptions), "Weather station"), ((nint)(&objptr->m_DataSourceNameTypeOptions), "Serial port"),
            ((nint)(&objptr->m_WeatherStationSerialPortOptions), "COM1"), ((nint)(&objptr->m_WeatherStationSerialPortOptionsBaudRate), "4800"),
            ((nint)(&objptr->m_WeatherStationSerialPortOptionsParity), "None"), ((nint)(&objptr->m_WeatherStationSerialPortOptionsDataBits), "8"),
            ((nint)(&objptr->m_WeatherStationSerialPortOptionsStopBits), "1"), ((nint)(&objptr->m_WeatherStationSerialPortOptionsMinInterval), "1"),
            ((nint)(&objptr->m_SetupStationGpsOptions), "GPRMC"), ((nint)(&objptr->m_SetupTimeZoneOptions), "UTC"),
            ((nint)(&objptr->m_SetupLocalTimeIsSystemTimeOptions), "Yes"),
            ((nint)(&objptr->m_sWeatherStationSerialPortOptions), "Serial port"), ((nint)(&objptr->m_sDataSourceNameOptions), "Data source name"),
            ((nint)(&objptr->m_sDataSourceNameTypeOptions), "Data source type"), ((nint)(&objptr->m_sObservationTypeOptions), "Observation type"),
            ((nint)(&objptr->m_sMeteorologicalObservationTypeOptions), "Pressure"), ((nint)(&objptr->m_sMeteorologicalObservationTypeSoundingOptions), "Sounding"),
            ((nint)(&objptr->m_sSetupSetToDefaultConfiguration), "Default configuration"), ((nint)(&objptr->m_sStationNameOptions), "Station name"),
            ((nint)(&objptr->m_sWeatherStationSerialPortOptionsMinInterval), "Minimum interval"), ((nint)(&objptr->m_sReportIndicatorOptions), "Report indicator"),
            ((nint)(&objptr->m_sLocalTimeIsSystemTimeOptions), "Local time"), ((nint)(&objptr->m_sAmverTimeServerOptions), "Time server"),
            ((nint)(&objptr->m_sStationGpsOptions), "Station GPS"), ((nint)(&objptr->m_sTimeZoneOptions), "Time zone"),
            ((nint)(&objptr->m_sStationIdNumberOptions), "Station id number"), ((nint)(&objptr->m_sLocalDateAndTimeOptions), "Local date and time"),
            ((nint)(&objptr->m_sLocalDateAndTimeOptionsEdit), "Edit local date and time"),
        })
            CStringT_operator_assign((ATL.CStringT*)member, text);
        return objptr;
    }

    /// <summary>
    /// First shown: the form's values, the two one-second timers, and the serial port thread on the
    /// port the options name.
    /// </summary>
    internal static void CAXWeatherStationView_OnInitialUpdate(CAXWeatherStationView* objptr)
    {
        CFormView_OnInitialUpdate((CFormView*)objptr);
        // The base initial update runs first; the two indicator controls are then looked up by id
        // and their pointers kept as ints.
        objptr->m_pDataReceivedIndicator = (int)CWnd_GetDlgItem((CWnd*)objptr, IDC_DATA_RECEIVED, 0);
        objptr->m_pDataUploadedIndicator = (int)CWnd_GetDlgItem((CWnd*)objptr, IDC_DATA_UPLOADED, 0);
        // Two timers of 1000 ms on the view window, with ids 1150 and 1151; their WM_TIMER
        // messages reach OnTimer through the message map.
        SetTimer(objptr->m_hWnd, 1150, 1000, null);
        SetTimer(objptr->m_hWnd, 1151, 1000, null);
        var doc = (CAXWeatherStationDoc*)objptr->m_pDocument;
        var thread = (CReadWeatherStationSerialPortThread*)doc->m_Events;
        // The view becomes the port's destination, so receive notifications are posted to it.
        thread->m_pWndDest = (int)objptr;
        // The options must be copied before the thread starts, since the thread reads them from
        // the setup when it opens the port; the minimum interval option is not copied.
        CSerialSetup_SetComPort(&thread->m_SerialSetup, (ATL.CStringT*)&objptr->m_WeatherStationSerialPortOptions);
        CSerialSetup_SetBaudRate(&thread->m_SerialSetup, (ATL.CStringT*)&objptr->m_WeatherStationSerialPortOptionsBaudRate);
        CSerialSetup_SetDataBits(&thread->m_SerialSetup, (ATL.CStringT*)&objptr->m_WeatherStationSerialPortOptionsDataBits);
        CSerialSetup_SetParity(&thread->m_SerialSetup, (ATL.CStringT*)&objptr->m_WeatherStationSerialPortOptionsParity);
        CSerialSetup_SetStopBits(&thread->m_SerialSetup, (ATL.CStringT*)&objptr->m_WeatherStationSerialPortOptionsStopBits);
        CAXWeatherStationDoc_StartSerialPortThread(doc);
    }

    /// <summary>
    /// What the operator typed or ticked is read back first, so the UpdateData(0) that closes the
    /// timer tick keeps it.
    /// </summary>
    internal static void CAXWeatherStationView_GetOperatorKeyboardEntryOptions(CAXWeatherStationView* objptr) =>
        CWnd_UpdateData((CWnd*)objptr, 1);

    internal static void CAXWeatherStationView_UpdateDateAndTimeToScreen(CAXWeatherStationView* objptr)
    {
        // One reading of the clock feeds the system display, the observation time and the frame,
        // so all three show the same second.
        var now = DateTime.Now;
        var gps = &((CAmverSeasGpsDoc*)objptr->m_pDocument)->m_GpsData;
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sSystemDateAndTimeDisplay, now.ToString(DateTimeFormat));
        // The station clock is shown only when GPS data is available and is blank otherwise. The
        // two-digit GPS year gets 20 in front, so years run from 2000 to 2099.
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sWeatherStationDateAndTimeDisplay, CAXWeatherStationDoc_IsGpsDataAvailable((CAXWeatherStationDoc*)objptr->m_pDocument) == 0 ? "" :
            "20" + CStringText(&gps->m_Date.m_sYY) + "-" + CStringText(&gps->m_Date.m_sMM) + "-" + CStringText(&gps->m_Date.m_sDD) + " " +
            CStringText(&gps->m_Time.m_sHH) + ":" + CStringText(&gps->m_Time.m_sMM) + ":" + CStringText(&gps->m_Time.m_sSS));
        // The current observation time adds the operator's offset only when m_OffSet is 1; with an
        // offset of -90 it reads 1 min 30 s behind the system clock.
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sCurrentObservationDateAndTime, now.AddSeconds(objptr->m_OffSet == 1 ? objptr->m_nOffsetSeconds : 0).ToString(DateTimeFormat));
        ATL.CTime time;
        // DateTimeOffset keeps the local offset, so the Unix seconds are the true instant for the
        // frame's CTime.
        time.m_time = new DateTimeOffset(now).ToUnixTimeSeconds();
        var frame = (CMainFrame*)AfxGetApp()->m_pMainWnd;
        if (frame != null)
            CMainFrame_SetTime(frame, &time);
    }

    internal static void CAXWeatherStationView_UpdateTransmitStatusToScreen(CAXWeatherStationView* objptr)
    {
        var doc = (CAXWeatherStationDoc*)objptr->m_pDocument;
        var thread = (CReadWeatherStationSerialPortThread*)doc->m_Events;
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sTransmissionCount, doc->m_nTransmissionCount.ToString());
        // Empty while the port is OK; otherwise the port name and a reason, so a busy COM1 gives
        // "COM1: port busy. Transmission enabled". Any status other than 1 or 2 reads cannot be
        // opened.
        string port = (CSerial.EPort)thread->m_ePortStatus == CSerial.EPort._eportOK ? "" :
            CStringText(CSerialSetup_GetComPort(&thread->m_SerialSetup)) + ": " + ((CSerial.EPort)thread->m_ePortStatus == CSerial.EPort._eportUnknownDevice ? "no such device. " :
            (CSerial.EPort)thread->m_ePortStatus == CSerial.EPort._eportBusy ? "port busy. " : "cannot be opened. ");
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sMsgBarCC, port + (CAXWeatherStationDoc_GetTransmitObservationsEnabled(doc) != 0 ?
            "Transmission enabled" : "Transmission disabled"));
    }

    /// <summary>
    /// The operator's clock, corrected by the offset, is written back into the date and time edits.
    /// </summary>
    internal static void CAXWeatherStationView_CheckOffSetClockRevision(CAXWeatherStationView* objptr)
    {
        // The operator's clock is the system clock plus m_nOffsetSeconds, written in the two
        // formats that rejoin to DateTimeFormat.
        var corrected = DateTime.Now.AddSeconds(objptr->m_nOffsetSeconds);
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sDateEditing, corrected.ToString("yyyy-MM-dd"));
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sTimeEditing, corrected.ToString("HH:mm:ss"));
        // The last-seen copies are refreshed so the next change check does not take this rewrite
        // for an operator edit and recompute the offset.
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sLastDateEditing, (ATL.CStringT*)&objptr->m_sDateEditing);
        CStringT_operator_assign((ATL.CStringT*)&objptr->m_sLastTimeEditing, (ATL.CStringT*)&objptr->m_sTimeEditing);
    }

    /// <summary>
    /// A changed date or time edit gives a new offset (operator's clock less the system clock); a
    /// changed transmission count edit becomes the document's count.
    /// </summary>
    internal static void CAXWeatherStationView_UpdateDataToBeTransmittedIfOffsetChangeNeeds(CAXWeatherStationView* objptr)
    {
        string date = CStringText(&objptr->m_sDateEditing), time = CStringText(&objptr->m_sTimeEditing);
        // Only a changed date or time edit is parsed. Text that fails the exact invariant-culture
        // parse leaves the offset and the last-seen copies alone, so it is tried again on the next
        // call.
        if ((date != CStringText(&objptr->m_sLastDateEditing) || time != CStringText(&objptr->m_sLastTimeEditing)) &&
            DateTime.TryParseExact(date + " " + time, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var typed))
        {
            // Typing 12:00:30 while the system clock reads 12:00:00.4 gives 29.6 s, rounded to 30;
            // Math.Round rounds exact halves to the even neighbour.
            objptr->m_nOffsetSeconds = (int)Math.Round((typed - DateTime.Now).TotalSeconds);
            CStringT_operator_assign((ATL.CStringT*)&objptr->m_sLastDateEditing, (ATL.CStringT*)&objptr->m_sDateEditing);
            CStringT_operator_assign((ATL.CStringT*)&objptr->m_sLastTimeEditing, (ATL.CStringT*)&objptr->m_sTimeEditing);
        }
        string count = CStringText(&objptr->m_sTransmissionCountEditing);
        // A changed count edit is taken only if it parses as an int; otherwise it is retried on
        // the next call and the document keeps its count.
        if (count != CStringText(&objptr->m_sLastTransmissionCountEditing) && int.TryParse(count, out int n))
        {
            ((CAXWeatherStationDoc*)objptr->m_pDocument)->m_nTransmissionCount = n;
            CStringT_operator_assign((ATL.CStringT*)&objptr->m_sLastTransmissionCountEditing, (ATL.CStringT*)&objptr->m_sTransmissionCountEditing);
        }
    }

    /// <summary>
    /// Serial port thread: opens the port named in the options and keeps it until told to stop;
    /// the serial library's listener posts the configured message to the view for received data.
    /// </summary>
    internal static void CReadWeatherStationSerialPortThread_Start(CReadWeatherStationSerialPortThread* objptr)
    {
        // A manual-reset event, initially clear, so once Stop sets it the thread's wait finds it
        // signalled.
        objptr->m_hShutdown = (int)CreateEventA(null, 1, 0, null);
        // The thread receives this object as its argument.
        objptr->m_hThread = (int)CreateThread(null, 0, (delegate*<void*, uint>)&CReadWeatherStationSerialPortThread_ThreadFunction, objptr, 0, null);
    }

    internal static void CReadWeatherStationSerialPortThread_Stop(CReadWeatherStationSerialPortThread* objptr, uint dwTimeout)
    {
        // Not started or already stopped: nothing to do.
        if (objptr->m_hThread == 0)
            return;
        SetEvent((void*)objptr->m_hShutdown);
        // After signalling, waits at most dwTimeout for the thread to end.
        WaitForSingleObject((void*)objptr->m_hThread, dwTimeout);
        CloseHandle((uint)objptr->m_hThread);
        CloseHandle((uint)objptr->m_hShutdown);
        // The handles are zeroed so a second Stop returns at once.
        objptr->m_hThread = objptr->m_hShutdown = 0;
    }

    internal static uint CReadWeatherStationSerialPortThread_ThreadFunction(CReadWeatherStationSerialPortThread* objptr)
    {
        var setup = &objptr->m_SerialSetup;
        // The port name comes from the setup that the view filled.
        var port = CSimpleStringT_GetString((ATL.CSimpleStringT*)CSerialSetup_GetComPort(setup));
        // Only a port detected as OK is opened; other statuses are left for the view to show.
        objptr->m_ePortStatus = (int)_FnDetect(port);
        if (objptr->m_ePortStatus == (int)CSerial.EPort._eportOK)
        {
            // A nonzero Open result becomes unknown error. The view is the notification window and
            // m_nComMsg the message.
            if (CSerialMFC_Open(&objptr->m_Serial, port, (CWnd*)objptr->m_pWndDest, (uint)objptr->m_nComMsg, 0, 0, 0) != 0)
                objptr->m_ePortStatus = (int)CSerial.EPort._eportUnknownError;
            else
                CSerial_Setup((CSerial*)&objptr->m_Serial, BaudRateToEBaudrate(CSerialSetup_GetBaudRate(setup)), DataBitsToEDataBits((ATL.CString*)CSerialSetup_GetDataBits(setup)),
                    Array.IndexOf(new[] { "None", "Odd", "Even", "Mark", "Space" }, CStringText(CSerialSetup_GetParity(setup))),
                    Array.IndexOf(new[] { "1", "1.5", "2" }, CStringText(CSerialSetup_GetStopBits(setup))));
        }
        // Blocks until the shutdown event is signalled (wait result 0), keeping the port open all
        // that time.
        while (WaitForSingleObject((void*)objptr->m_hShutdown, uint.MaxValue) != 0)
        {
        }
        // Closes the port if it was opened.
        CSerialMFC_Dispose(&objptr->m_Serial);
        return 0;
    }

    // Serial library

    internal static int CSerialWnd_Open(CSerialWnd* objptr, sbyte* lpszDevice, HWND__* hwndDest, uint nComMsg, int lParam, uint dwInQueue, uint dwOutQueue)
    {
        // The CSerialWnd is used as its CSerial, which begins it through CSerialEx.
        var serial = (CSerial*)objptr;
        // Opened with share mode 0, so no other handle can hold the port while it is open.
        void* file = CreateFileA(lpszDevice, 3221225472U, 0U, 0, 3U, 0U, 0);
        // An invalid handle returns the Win32 error, also stored in m_lLastError, with nothing
        // else set up.
        if ((nint)file == -1)
            return serial->m_lLastError = (int)GetLastError();
        serial->m_hFileCom = (int)file;
        // Queue sizes are applied only when one of them is given.
        if (dwInQueue != 0 || dwOutQueue != 0)
            SetupComm(file, dwInQueue, dwOutQueue);
        // Only receive events are asked for.
        serial->m_evMask.bitVector = (int)CSerial.EEvent.EEventRecv;
        SetCommMask(file, (uint)serial->m_evMask.bitVector);
        serial->m_iState = 1;
        // The destination and message are stored before the listener starts, so its first event
        // has somewhere to go.
        objptr->m_hwndDest = hwndDest;
        objptr->m_nComMsg = (int)nComMsg;
        objptr->m_lParam = lParam;
        serial->m_fStopping = 0;
        serial->m_hThreadRead = (int)CreateThread(null, 0, (delegate*<void*, uint>)&_ThreadRead, objptr, 0, null);
        return 0;
    }

    internal static int CSerial_Setup(CSerial* serial, CSerial.EBaudrate eBaudrate, CSerial.EDataBits eDataBits, int parity, int stopBits)
    {
        // The current state is read first so the DCB keeps every setting not changed here; only
        // baud rate, byte size, parity and stop bits are replaced.
        _DCB dcb;
        dcb.DCBlength = (uint)sizeof(_DCB);
        if (GetCommState((void*)serial->m_hFileCom, &dcb) == 0)
            return serial->m_lLastError = (int)GetLastError();
        dcb.BaudRate = (uint)eBaudrate;
        dcb.ByteSize = (byte)eDataBits;
        dcb.Parity = (byte)parity;
        dcb.StopBits = (byte)stopBits;
        // Returns 0 on success, or else the Win32 error, which is also kept in m_lLastError.
        return SetCommState((void*)serial->m_hFileCom, &dcb) != 0 ? 0 : serial->m_lLastError = (int)GetLastError();
    }

    /// <summary>
    /// Uses the same 0-or-error convention; the notification loop treats a nonzero result as the
    /// end of the data.
    /// </summary>
    internal static int CSerial_Read(CSerial* serial, void* pData, uint iLen, uint* pdwRead) =>
        ReadFile((void*)serial->m_hFileCom, pData, iLen, pdwRead, null) != 0 ? 0 : serial->m_lLastError = (int)GetLastError();

    /// <summary>
    /// The listener: waits for port events and hands each to OnEvent, until Close stops it.
    /// </summary>
    internal static uint _ThreadRead(CSerialEx* csE)
    {
        var serial = (CSerial*)csE;
        // Loops until Close sets m_fStopping; a failed wait just rechecks the flag.
        while (serial->m_fStopping == 0)
        {
            uint events;
            if (WaitCommEvent((void*)serial->m_hFileCom, &events, null) == 0)
                continue;
            // New events are added to the pending set before OnEvent is called with ChkEvent's
            // result.
            serial->m_evPending.bitVector |= (int)events;
            CSerialWnd_OnEvent((CSerialWnd*)csE, ChkEvent(serial), CSerial.EError.EErrorNone);
        }
        return 0;
    }

    internal static int CSerialEx_Close(CSerialEx* objptr)
    {
        var serial = (CSerial*)objptr;
        if (serial->m_hThreadRead != 0)
        {
            // The flag is set before the mask is cleared. Clearing the mask wakes the pending
            // WaitCommEvent, and the woken listener must then see the flag and leave, which the
            // unbounded wait below depends on.
            serial->m_fStopping = 1;
            SetCommMask((void*)serial->m_hFileCom, 0);
            WaitForSingleObject((void*)serial->m_hThreadRead, uint.MaxValue);
        }
        // The port itself is closed only after the listener has ended.
        return CSerial_Close(serial);
    }

    internal static void CSerialWnd_Dispose(CSerialWnd* objptr)
    {
        // A zero handle means the port was never opened or is already closed, so Close is skipped.
        if (((CSerial*)objptr)->m_hFileCom != 0)
            CSerialWnd_Close(objptr);
    }
}
