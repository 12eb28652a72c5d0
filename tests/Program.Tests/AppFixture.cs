using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The program started as Main starts it, on a UI thread of its own; tests run their steps on that
// thread, between the program's own timer ticks. COM1 names a port that does not exist.
public static unsafe class AppFixture
{
    static readonly Form s_main;

    static AppFixture()
    {
        Environment.SetEnvironmentVariable("COM1", "/nonexistent/weather-station");
        var ui = new Thread(Module1.Main) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        for (int i = 0; i < 200 && (s_main == null || !s_main.IsHandleCreated); i++)
        {
            Thread.Sleep(50);
            var app = Module1.AfxGetApp();
            if (app != null && app->m_pMainWnd != 0)
                s_main = Module1.AfxControl(((CWnd*)app->m_pMainWnd)->m_hWnd) as Form;
        }
        Assert.NotNull(s_main);
    }

    public static CMainFrame* Frame => (CMainFrame*)Module1.AfxGetApp()->m_pMainWnd;
    public static CAXWeatherStationView* WeatherView => (CAXWeatherStationView*)Frame->_Base.m_pViewActive;
    public static CAXWeatherStationDoc* Doc => (CAXWeatherStationDoc*)WeatherView->m_pDocument;
    public static Form Main => s_main;

    public static void Ui(Action step) => s_main.Invoke(step);

    public static T Ui<T>(Func<T> step) => (T)s_main.Invoke(step);

    public static Control Item(HWND__* parent, int id) => Module1.AfxChild(parent, id);

    public static string Text(void* cstring) => new string(Module1.CSimpleStringT_GetString((ATL.CSimpleStringT*)cstring));

    public static void Until(Func<bool> condition, int seconds = 10)
    {
        for (var end = DateTime.Now.AddSeconds(seconds); !Ui(condition); Thread.Sleep(100))
            Assert.True(DateTime.Now < end, "timed out");
    }
}
