/*
 * Drives the running program through its windows on the UI thread that AppFixture owns. Covered
 * are the start-up frame and form view, the accessibility answers, the view's timer handler and
 * offset, and the serial reader fed by a station script. Sentence parsing in the document, the
 * dialogs and the storing of observations follow. Steps touching native objects or controls go
 * through Ui or Until, so they run between the program's own timer ticks. Facts that change the
 * shared document, directories or serial port put them back before finishing, since all of them
 * share one program instance.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static AppFixture;

public unsafe class WindowTests
{
    /// <summary>
    /// An RMC sentence for 12:35:19 on 13 December 2026 at 48 07.038 N, 011 31.000 E, with speed
    /// 022.4 and course 084.4; later facts compare against these fields.
    /// </summary>
    const string Rmc = "$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,131226,003.1,W*6A";

    /// <summary>
    /// Assigns .NET text to a CString field in place.
    /// </summary>
    static void Set(void* cstring, string text) => Module1.CStringT_operator_assign((ATL.CStringT*)cstring, text);

    [Fact]
    public void StartShowsFrameMenuFormViewAndStatusBar()
    {
        Ui(() =>
        {
            Assert.True(Main.Visible);
            Assert.Equal((true, false, FormBorderStyle.Sizable), (Main.MinimizeBox, Main.MaximizeBox, Main.FormBorderStyle));
            Assert.Equal(new[] { "&File", "&Options", "&Help" }, Main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            var view = WeatherView;
            // Every control in the form template exists, by id, as a child of the view.
            foreach (var (id, _, _) in Module1.AfxLoadTemplate(Module1.IDD_AXWEATHERSTATION_FORM))
                Assert.NotNull(Item(view->m_hWnd, id));
            Assert.NotEqual(0, (int)view->m_ctrlCurrentObservationDateAndTime.m_hWnd);
            Assert.Equal("System date and time", Item(view->m_hWnd, 1033).Text);
            var bar = (StatusStrip)Module1.AfxControl(Frame->m_wndStatusBar._Base._Base.m_hWnd);
            Assert.Equal("Ready", bar.Items[0].Text);
        });
        // The port named by COM1 does not exist: the message bar says so and the program runs on.
        Until(() => Item(WeatherView->m_hWnd, 1023).Text.StartsWith("COM1: no such device"));
    }

    [Fact]
    public void FormViewAnswersAnAccessibilityClient()
    {
        Ui(() =>
        {
            var acc = Module1.AfxControl(WeatherView->m_hWnd).AccessibilityObject;
            // The accessible children match the template one for one. The Offset child's bounds
            // are the screen rectangle of control 1505: a hit test at its centre finds it, and a
            // point far off screen finds nothing.
            Assert.Equal(Module1.AfxLoadTemplate(Module1.IDD_AXWEATHERSTATION_FORM).Count(), acc.GetChildCount());
            var offset = Enumerable.Range(0, acc.GetChildCount()).Select(acc.GetChild).Single(c => c.Name == "Offset");
            var box = offset.Bounds;
            Assert.Equal(Item(WeatherView->m_hWnd, 1505).RectangleToScreen(Item(WeatherView->m_hWnd, 1505).ClientRectangle), box);
            Assert.Equal("Offset", acc.HitTest(box.X + box.Width / 2, box.Y + box.Height / 2).Name);
            Assert.Null(acc.HitTest(-10000, -10000));
        });
    }

    [Fact]
    public void TimerRefreshesScreenKeepsEntriesAppliesOffsetAndArmsArchiving()
    {
        // The entered date and time are an hour ahead, so the offset shifts the shown clock by
        // about an hour.
        var typed = DateTime.Now.AddHours(1);
        Ui(() =>
        {
            var view = WeatherView;
            ((CheckBox)Item(view->m_hWnd, 1505)).Checked = true;
            Item(view->m_hWnd, 1058).Text = typed.ToString("yyyy-MM-dd");
            Item(view->m_hWnd, 1055).Text = typed.ToString("HH:mm:ss");
            Item(view->m_hWnd, 1045).Text = "5";
            // Timer id 1150 refreshes the screen, and 1151 is sent m_iTimerLimit times between two
            // refreshes, as the program's timers would.
            Module1.SendMessageA(view->m_hWnd, Module1.WM_TIMER, 1150, 0);
            for (int i = 0; i < view->m_iTimerLimit; i++)
                Module1.SendMessageA(view->m_hWnd, Module1.WM_TIMER, 1151, 0);
            Module1.SendMessageA(view->m_hWnd, Module1.WM_TIMER, 1150, 0);
        });
        Ui(() =>
        {
            var view = WeatherView;
            // The typed count stays in its box and has become the document's transmission count.
            Assert.Equal("5", Item(view->m_hWnd, 1045).Text);
            Assert.Equal(5, Doc->m_nTransmissionCount);
            Assert.InRange((DateTime.Parse(Text(&view->m_sSystemDateAndTimeDisplay)) - DateTime.Now).TotalSeconds, -3, 1);
            // With Offset checked, control 1056 shows the clock moved by the typed date and time,
            // within a few seconds.
            Assert.InRange((DateTime.Parse(Item(view->m_hWnd, 1056).Text) - typed).TotalSeconds, -2, 3);
            var bar = (StatusStrip)Module1.AfxControl(Frame->m_wndStatusBar._Base._Base.m_hWnd);
            Assert.InRange((DateTime.Parse(bar.Items[1].Text) - DateTime.Now).TotalSeconds, -3, 1);
            var thread = (CReadWeatherStationSerialPortThread*)Doc->m_Events;
            // After the counter is reset, archiving arms only on the m_TimeToBroadcast-th 1150
            // tick: one tick short leaves the flag 0, and the next one sets it.
            thread->m_bArchivingQueue = 0;
            view->m_TimeInSecond = 0;
            for (int i = 0; i < view->m_TimeToBroadcast - 1; i++)
                Module1.SendMessageA(view->m_hWnd, Module1.WM_TIMER, 1150, 0);
            Assert.Equal(0, thread->m_bArchivingQueue);
            Module1.SendMessageA(view->m_hWnd, Module1.WM_TIMER, 1150, 0);
            Assert.Equal(1, thread->m_bArchivingQueue);
            thread->m_bArchivingQueue = 0;
            ((CheckBox)Item(view->m_hWnd, 1505)).Checked = false;
            Module1.SendMessageA(view->m_hWnd, Module1.WM_TIMER, 1150, 0);
            Assert.Equal(Item(view->m_hWnd, 1029).Text, Item(view->m_hWnd, 1056).Text);
        });
    }

    [Fact]
    public void OffsetIsTakenOnlyFromChangedParsableEntriesAndRevisedClockKeepsIt()
    {
        Ui(() =>
        {
            var view = WeatherView;
            // A parsable date and time turn the offset into the gap in seconds between 2030-01-01
            // 08:00 and now.
            Item(view->m_hWnd, 1058).Text = "2030-01-01";
            Item(view->m_hWnd, 1055).Text = "08:00:00";
            Module1.CAXWeatherStationView_GetOperatorKeyboardEntryOptions(view);
            Module1.CAXWeatherStationView_UpdateDataToBeTransmittedIfOffsetChangeNeeds(view);
            int offset = view->m_nOffsetSeconds;
            Assert.InRange(offset - (new DateTime(2030, 1, 1, 8, 0, 0) - DateTime.Now).TotalSeconds, -2, 2);

            // An unparsable time and count leave both the offset and the transmission count as
            // they were.
            Item(view->m_hWnd, 1055).Text = "8 o'clock";
            Item(view->m_hWnd, 1045).Text = "many";
            int count = Doc->m_nTransmissionCount;
            Module1.CAXWeatherStationView_GetOperatorKeyboardEntryOptions(view);
            Module1.CAXWeatherStationView_UpdateDataToBeTransmittedIfOffsetChangeNeeds(view);
            Assert.Equal(offset, view->m_nOffsetSeconds);
            Assert.Equal(count, Doc->m_nTransmissionCount);

            // Clock revision writes now plus the kept offset back into the edit texts as
            // yyyy-MM-dd and HH:mm:ss.
            Module1.CAXWeatherStationView_CheckOffSetClockRevision(view);
            var revised = DateTime.ParseExact(Text(&view->m_sDateEditing) + " " + Text(&view->m_sTimeEditing), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange((revised - DateTime.Now.AddSeconds(offset)).TotalSeconds, -2, 1);
            // The entries have not been read again since, so after the offset is zeroed an update
            // leaves it at 0.
            view->m_nOffsetSeconds = 0;
            Module1.CAXWeatherStationView_UpdateDataToBeTransmittedIfOffsetChangeNeeds(view);
            Assert.Equal(0, view->m_nOffsetSeconds);
            // Emptying the entries leaves no typed values behind for later facts.
            Item(view->m_hWnd, 1058).Text = Item(view->m_hWnd, 1055).Text = Item(view->m_hWnd, 1045).Text = "";
        });
    }

    /// <summary>
    /// Walks up from the test binary's directory until Program.csproj appears; the stub script path
    /// is built from that root.
    /// </summary>
    static string RepositoryRoot()
    {
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Program.csproj")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    /// <summary>
    /// Runs stty on the port and returns its output; it sets the rate and reads the settings back.
    /// </summary>
    static string Stty(string port, string args)
    {
        var p = Process.Start(new ProcessStartInfo("stty", $"-F {port} {args}") { RedirectStandardOutput = true, UseShellExecute = false });
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    [Fact]
    public void SerialThreadReadsTheWeatherStationIntoTheDocument()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N"))).FullName;
        // The readings are an RMC, a satellite line with no satellites, and an MDA line with
        // 1.0133 bars, 21.5 C air temperature and 65.0 in the humidity field.
        File.WriteAllLines(Path.Combine(dir, "readings"), new[] { Rmc, "$GPGSV,1,1,0*65", "$WIMDA,29.92,I,1.0133,B,21.5,C,,C,65.0,,14.6,C*2B" });
        // The stub script gets the port path, the readings and 0.2; the loop below waits up to
        // five seconds for the port file to appear.
        var station = Process.Start("bash", $"{RepositoryRoot()}/stubs/weather-station {dir}/port {dir}/readings 0.2");
        var thread = (CReadWeatherStationSerialPortThread*)Doc->m_Events;
        try
        {
            for (int i = 0; i < 50 && !File.Exists(dir + "/port"); i++)
                Thread.Sleep(100);
            // The port is set to 9600 first, so the 4800 read back later can only come from the
            // program's own setup.
            Stty(dir + "/port", "9600");
            Ui(() =>
            {
                // The reader is stopped before its port name changes and started again afterwards.
                Module1.CReadWeatherStationSerialPortThread_Stop(thread, 10000);
                Set(&thread->m_SerialSetup.m_sComPort, dir + "/port");
                Module1.CReadWeatherStationSerialPortThread_Start(thread);
            });
            // Waits until both a meteorological value and a GPS fix have arrived.
            Until(() => Text((void*)(Doc->m_pMeteorologicalData + 16)) != "" && Module1.CAXWeatherStationDoc_IsGpsDataAvailable(Doc) != 0);
            Ui(() =>
            {
                var gps = &Doc->_Base.m_GpsData;
                // The RMC fields come back as strings, with degrees and minutes split for each
                // axis.
                Assert.Equal("48 07.038 N 011 31.000 E 022.4 084.4", string.Join(" ", Text(&gps->m_Position.m_Latitude.m_sDD), Text(&gps->m_Position.m_Latitude.m_sMM),
                    Text(&gps->m_Position.m_Latitude.m_sCardinalPoint), Text(&gps->m_Position.m_Longitude.m_sDDD), Text(&gps->m_Position.m_Longitude.m_sMM),
                    Text(&gps->m_Position.m_Longitude.m_sCardinalPoint), Text(&gps->m_Speed.m_sValue), Text(&gps->m_Course.m_sValue)));
                var met = Doc->m_pMeteorologicalData;
                Assert.Equal("1.0133 21.5 65.0", $"{Text((void*)(met + 16))} {Text((void*)(met + 28))} {Text((void*)(met + 24))}");
                Assert.True(Module1.AfxControl(((CWnd*)WeatherView->m_pDataReceivedIndicator)->m_hWnd).Enabled);
                Module1.SendMessageA(WeatherView->m_hWnd, Module1.WM_TIMER, 1150, 0);
                // A single refresh puts the fix's date and time into control 1031.
                Assert.Equal("2026-12-13 12:35:19", Item(WeatherView->m_hWnd, 1031).Text);
                // The view's options (4800, 8, None, 1) reached the device; a rate termios lacks is refused.
                var serial = (CSerial*)&thread->m_Serial;
                // The refused setup returns 87, and the settings read back after it still match
                // the view's options.
                Assert.Equal(87, Module1.CSerial_Setup(serial, CSerial.EBaudrate.EBaud128000, CSerial.EDataBits.eData7, 2, 2));
                var settings = Stty(dir + "/port", "-a").Split(' ', ';', '\n');
                foreach (var setting in new[] { "4800", "cs8", "-parenb", "-cstopb" })
                    Assert.Contains(setting, settings);
                // Stop must return within its 10-second limit and leave the port handle at 0.
                var watch = Stopwatch.StartNew();
                Module1.CReadWeatherStationSerialPortThread_Stop(thread, 10000);
                Assert.True(watch.Elapsed.TotalSeconds < 10);
                Assert.Equal(0, thread->m_Serial._Base._Base._Base.m_hFileCom);
            });
        }
        finally
        {
            // The station is killed and the reader returned to COM1 whatever the outcome, so later
            // facts find the program as it started.
            Process.Start("kill", station.Id.ToString()).WaitForExit();
            Ui(() =>
            {
                Set(&thread->m_SerialSetup.m_sComPort, "COM1");
                Module1.CReadWeatherStationSerialPortThread_Start(thread);
            });
        }
    }

    [Fact]
    public void SentencesKeepPartialLinesPassOverOthersAndVoidFixesReset()
    {
        // A document of its own from CreateObject, so the parsing below does not go through the
        // running view's document.
        var doc = (CAXWeatherStationDoc*)Module1.M_CAXWeatherStationDoc_CreateObject();
        var gps = &doc->_Base.m_GpsData;
        Set(&doc->m_sReceived, Rmc + "\r\n$WIMDA,29.92,I,1.01");
        // The complete RMC line is parsed and removed from m_sReceived, while the unfinished MDA
        // tail stays for the next notification and yields no value yet.
        Module1.CAXWeatherStationDoc_OnDataReceivedNotification(doc, 1, 0);
        Assert.Equal(1, Module1.CAXWeatherStationDoc_IsGpsDataAvailable(doc));
        Assert.Equal("$WIMDA,29.92,I,1.01", Text(&doc->m_sReceived));
        Assert.Equal("", Text((void*)(doc->m_pMeteorologicalData + 16)));

        // A GGA line at another position leaves the stored latitude minutes unchanged.
        Set(&doc->m_sReceived, "$GPGGA,123520,4900.000,N,01200.000,E,1,08,0.9,545.4,M*47\r\n");
        Module1.CAXWeatherStationDoc_OnDataReceivedNotification(doc, 1, 0);
        Assert.Equal("07.038", Text(&gps->m_Position.m_Latitude.m_sMM));

        // An RMC with status V clears the fix: GPS is no longer available and the position, time
        // and speed strings are emptied.
        Set(&doc->m_sReceived, "$GPRMC,123521,V,,,,,,,131226,,*00\r\n");
        Module1.CAXWeatherStationDoc_OnDataReceivedNotification(doc, 1, 0);
        Assert.Equal(0, Module1.CAXWeatherStationDoc_IsGpsDataAvailable(doc));
        Assert.Equal(0, gps->m_Position.m_bValid);
        Assert.Equal("", Text(&gps->m_Position.m_Latitude.m_sDD) + Text(&gps->m_Time.m_sHH) + Text(&gps->m_Speed.m_sValue));
    }

    /// <summary>
    /// Creates the dialog from its template on the UI thread, with the frame as parent, and hands
    /// the same pointer back for later steps.
    /// </summary>
    static CDialog* Open(CDialog* dlg, int id)
    {
        Ui(() => Module1.CreateDialogFromTemplate(dlg, (uint)id, (CWnd*)Frame));
        return dlg;
    }

    [Fact]
    public void ArchiveTransmissionDialogLoadsEnablesAndStoresTheSwitches()
    {
        // Transmission starts off, so only the OK click below can turn it on.
        Doc->m_bTransmitObservationsEnabled = 0;
        var dlg = (CArchiveTransmissionDlg*)Open((CDialog*)Ui(() => (nint)Module1.CArchiveTransmissionDlg_Construct(
            (CArchiveTransmissionDlg*)Module1.@new((uint)sizeof(CArchiveTransmissionDlg)), Doc)), Module1.IDD_ARCHIVE_TRANSMISSION);
        // Waits until 1501 is filled; it must match the string at byte 244 of the app object,
        // which the files dialog is given as the transmission queue directory.
        Until(() => Item(dlg->_Base.m_hWnd, 1501).Text != "");
        Ui(() =>
        {
            var h = dlg->_Base.m_hWnd;
            Assert.Equal(Text((void*)((nint)Module1.AfxGetApp() + 244)), Item(h, 1501).Text);
            Assert.Equal(Text(&Doc->m_sArchivedObservationsDirectory), Item(h, 1504).Text);
            // With transmission off, its four controls are disabled while the two archive controls
            // are enabled.
            Assert.Equal(new[] { false, false, false, false, true, true }, new[] { 1500, 1501, 1503, 1502, 1506, 1504 }.Select(id => Item(h, id).Enabled));
            Assert.Contains("off", Item(h, 1032).Text);
            ((CheckBox)Item(h, 1041)).Checked = true;
            ((Button)Item(h, 1)).PerformClick();
        });
        // Checking 1041 and pressing OK stores transmission as on and ends the dialog with result
        // 1.
        Assert.Equal(1, Doc->m_bTransmitObservationsEnabled);
        Assert.Equal(1, ((CDialog*)dlg)->m_nModalResult);
    }

    [Fact]
    public void FilesLocationDialogShowsTheDirectoriesInUse()
    {
        // The dialog is built on the UI thread and given both directories before its window
        // exists.
        var dlg = Ui(() =>
        {
            var d = Module1.CFilesLocationDlg_Construct((CFilesLocationDlg*)Module1.@new((uint)sizeof(CFilesLocationDlg)));
            Module1.CFilesLocationDlg_SetTransmissionQueueDirectory(d, (ATL.CString*)((nint)Module1.AfxGetApp() + 244));
            Module1.CFilesLocationDlg_SetArchivedObservationsDirectory(d, &Doc->m_sArchivedObservationsDirectory);
            return (nint)d;
        });
        var h = Open((CDialog*)dlg, Module1.IDD_FILES_LOCATION)->m_hWnd;
        Ui(() =>
        {
            Assert.Equal(Text((void*)((nint)Module1.AfxGetApp() + 244)), Item(h, 1054).Text);
            Assert.Equal(Text(&Doc->m_sArchivedObservationsDirectory), Item(h, 1057).Text);
            Module1.CDialog_EndDialog((CDialog*)dlg, 1);
        });
    }

    [Fact]
    public void StoringAnObservationFollowsEachSwitch()
    {
        // A fresh root for queue, archive and log; the real paths are saved first and put back at
        // the end.
        var dir = Path.Combine(Path.GetTempPath(), "obs-" + Guid.NewGuid().ToString("N"));
        Ui(() =>
        {
            var doc = Doc;
            var app = (CAmverSeasApp*)Module1.AfxGetApp();
            string queue = Text(&app->m_sTransmissionQueueDirectory), archive = Text(&doc->m_sArchivedObservationsDirectory);
            string log = Text(&((CAmverSeasDoc*)doc)->m_sTransmissionLogDirectory);
            Set(&app->m_sTransmissionQueueDirectory, dir + "/q");
            Set(&doc->m_sArchivedObservationsDirectory, dir + "/a");
            Set(&((CAmverSeasDoc*)doc)->m_sTransmissionLogDirectory, dir + "/l");
            int count = doc->m_nTransmissionCount;
            // Three observations ten seconds apart: both switches on, archive only, transmit only.
            // Files are named by observation time, and only the transmitted ones land in the
            // queue, the log and the count.
            foreach (var (archiving, transmitting, when) in new[] { (1, 1, "2030-01-01 08:00:00"), (1, 0, "2030-01-01 08:00:10"), (0, 1, "2030-01-01 08:00:20") })
            {
                doc->m_bArchiveObservationsEnabled = archiving;
                doc->m_bTransmitObservationsEnabled = transmitting;
                Set(&WeatherView->m_sCurrentObservationDateAndTime, when);
                Module1.CAXWeatherStationDoc_QueueArchiving(doc, 1);
                Module1.CAXWeatherStationDoc_StoreObservation(doc);
                // StoreObservation clears the archiving flag that QueueArchiving set.
                Assert.Equal(0, ((CReadWeatherStationSerialPortThread*)doc->m_Events)->m_bArchivingQueue);
            }
            Assert.Equal(new[] { "20300101080000.txt", "20300101080010.txt" }, Directory.GetFiles(dir + "/a").Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "20300101080000.txt", "20300101080020.txt" }, Directory.GetFiles(dir + "/q").Select(Path.GetFileName).OrderBy(n => n));
            // A queued file starts with the observation time as set, then CRLF and the latitude
            // line.
            Assert.StartsWith("Observation date and time: 2030-01-01 08:00:00\r\nLatitude:", File.ReadAllText(dir + "/q/20300101080000.txt"));
            Assert.Equal(2, File.ReadAllLines(dir + "/l/TransmissionLog.txt").Length);
            Assert.Equal(count + 2, doc->m_nTransmissionCount);
            Assert.True(Module1.AfxControl(((CWnd*)WeatherView->m_pDataUploadedIndicator)->m_hWnd).Enabled);
            Set(&app->m_sTransmissionQueueDirectory, queue);
            Set(&doc->m_sArchivedObservationsDirectory, archive);
            Set(&((CAmverSeasDoc*)doc)->m_sTransmissionLogDirectory, log);
            // Both switches are left on.
            doc->m_bArchiveObservationsEnabled = doc->m_bTransmitObservationsEnabled = 1;
        });
    }

    [Fact]
    public void SetupDataSourceDialogChecksTheSourceTabAndMovesIt()
    {
        var view = WeatherView;
        var dlg = (CSetupDataSourceDlg*)Open((CDialog*)Ui(() => (nint)Module1.CSetupDataSourceDlg_Construct(
            (CSetupDataSourceDlg*)Module1.@new((uint)sizeof(CSetupDataSourceDlg)), view)), Module1.IDD_SETUP_DATA_SOURCE);
        // The checked states of the six source tabs, ids 1001 to 1006.
        bool[] Tabs() => Enumerable.Range(1001, 6).Select(id => ((CheckBox)Item(dlg->m_hWnd, id)).Checked).ToArray();
        Ui(() =>
        {
            Assert.Equal(new[] { true, false, false, false, false, false }, Tabs());
            ((CheckBox)Item(dlg->m_hWnd, 1004)).Checked = true;
            // Checking 1004 and sending its command makes it the only checked tab, switches the
            // view from WSC to WXT and ticks 1019 on the view.
            Module1.SendMessageA(dlg->m_hWnd, Module1.WM_COMMAND, 1004, 0);
            Assert.Equal(new[] { false, false, false, true, false, false }, Tabs());
            Assert.Equal(new[] { 0, 1 }, new[] { view->m_bMetStationWSC, view->m_bMetStationWXT });
            Assert.True(((CheckBox)Item(view->m_hWnd, 1019)).Checked);
            ((CheckBox)Item(dlg->m_hWnd, 1004)).Checked = false;
            // Unchecking the current source is undone: 1004 remains the one checked tab.
            Module1.SendMessageA(dlg->m_hWnd, Module1.WM_COMMAND, 1004, 0);
            Assert.Equal(new[] { false, false, false, true, false, false }, Tabs());
            ((CheckBox)Item(dlg->m_hWnd, 1001)).Checked = true;
            // Source 1001 is chosen again before the dialog ends.
            Module1.SendMessageA(dlg->m_hWnd, Module1.WM_COMMAND, 1001, 0);
            Module1.CDialog_EndDialog((CDialog*)dlg, 1);
        });
    }

    [Fact]
    public void AboutDialogShowsNameVersionAndClass()
    {
        var app = Module1.AfxGetApp();
        var dlg = Open((CDialog*)Ui(() => (nint)Module1.CAboutDlg_Construct((CAboutDlg*)Module1.@new((uint)sizeof(CAboutDlg)), (CAmverSeasApp*)app)), Module1.IDD_ABOUTBOX);
        Ui(() =>
        {
            // The name, the string at byte 268 of the app object and the class name fill 1042,
            // 1497 and 1498.
            Assert.Equal(new[] { "AX Weather Station", Text((void*)((nint)app + 268)), "CAXWeatherStationApp" },
                new[] { 1042, 1497, 1498 }.Select(id => Item(dlg->m_hWnd, id).Text));
            Module1.CDialog_EndDialog(dlg, 1);
        });
    }
}
