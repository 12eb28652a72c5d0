/*
 * Exercises library routines directly through Module1, with no window involved: a named
 * shared-memory block, the SQLite data provider, the assignment operators of the GPS and
 * serial-port-handle records, the ProjectPosition great-circle step, and the serial parsers and
 * device probes. Native objects are carved from M.@new at their struct size by New<T>. Strings
 * cross as ATL CStringT objects built by A, and C and T turn those into raw char pointers or back
 * into .NET strings.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using M = Module1;

// The parts no window reaches: shared memory, the SQLite provider, copies, ProjectPosition, parsers.
public unsafe class LibraryTests
{
    /// <summary>
    /// Raw storage of exactly sizeof(T) bytes from the program's allocator; no constructor runs and
    /// nothing here frees it.
    /// </summary>
    static T* New<T>() where T : unmanaged => (T*)M.@new((uint)sizeof(T));
    /// <summary>
    /// Builds a CStringT in fresh storage and assigns the .NET text to it, the form most Module1
    /// setters take.
    /// </summary>
    static ATL.CStringT* A(string s) { var a = New<ATL.CStringT>(); M.CStringT_operator_assign(a, s); return a; }
    /// <summary>
    /// Raw char pointer into a CStringT's buffer for routines taking sbyte*; the CStringT behind it
    /// is never freed, so the pointer stays valid.
    /// </summary>
    static sbyte* C(string s) => M.CSimpleStringT_GetString((ATL.CSimpleStringT*)A(s));
    static string T(void* p) => new string(M.CSimpleStringT_GetString((ATL.CSimpleStringT*)p));
    /// <summary>
    /// Constructs a CSharedMemory for the name and byte size; Create or Open must follow before
    /// m_pView is usable.
    /// </summary>
    static CSharedMemory* Shm(string name, int size = 64) => M.CSharedMemory_Construct(New<CSharedMemory>(), A(name), size);

    [Fact]
    public void SharedMemoryCreateOpenClose()
    {
        // A fresh name per run, so a block left behind by an earlier run cannot make Create report
        // AlreadyExisted.
        string name = "axws-test-" + Guid.NewGuid().ToString("N");
        // The finally removes the block through /dev/shm, where named shared memory appears as a
        // file on this platform, even when an assert fails.
        try
        {
            var a = Shm(name);
            // A second argument of 0 asks for a writable view; the read-only cases below pass 1.
            M.CSharedMemory_Create(a, 0);
            // A first Create opens the block, does not find it already existing, and records no
            // error.
            Assert.Equal((1, 0, 0), (M.CSharedMemory_IsOpened(a), M.CSharedMemory_AlreadyExisted(a), a->m_dwLastError));
            ((byte*)a->m_pView)[0] = 42; ((byte*)a->m_pView)[63] = 43;
            // A second object on the same name sees the bytes written through a at both ends, byte
            // 0 and byte 63, so both views map the same memory.
            var b = Shm(name);
            M.CSharedMemory_Open(b, 0);
            Assert.Equal(1, M.CSharedMemory_IsOpened(b));
            Assert.Equal((42, 43), (((byte*)b->m_pView)[0], ((byte*)b->m_pView)[63]));
            // Create on a name that already exists does not fail: it attaches, sets AlreadyExisted
            // and keeps the content.
            var c = Shm(name);
            M.CSharedMemory_Create(c, 0);
            Assert.Equal((1, 1), (M.CSharedMemory_AlreadyExisted(c), M.CSharedMemory_IsOpened(c)));
            Assert.Equal(42, ((byte*)c->m_pView)[0]);
            // Read-only attach and read-only create map a readable view.
            var e = Shm(name);
            M.CSharedMemory_Open(e, 1);
            Assert.Equal((1, 42), (M.CSharedMemory_IsOpened(e), ((byte*)e->m_pView)[0]));
            var f = Shm(name);
            M.CSharedMemory_Create(f, 1);
            Assert.Equal((1, 1, 42), (M.CSharedMemory_IsOpened(f), M.CSharedMemory_AlreadyExisted(f), ((byte*)f->m_pView)[0]));
            // A view past the block's size fails, and the handle it closed is not kept.
            var g = Shm(name, 128);
            // This object asks for 128 bytes of a 64-byte block. Both Open and Create leave it
            // closed, with m_dwLastError 5 and m_hMapping back at -1.
            M.CSharedMemory_Open(g, 0);
            Assert.Equal((0, 5, -1), (M.CSharedMemory_IsOpened(g), g->m_dwLastError, g->m_hMapping));
            M.CSharedMemory_Create(g, 0);
            Assert.Equal((0, 5, -1), (M.CSharedMemory_IsOpened(g), g->m_dwLastError, g->m_hMapping));
            // Close sets the handle to -1 and the view to 0, and a second Close on the same object
            // is accepted, including for g, which never opened.
            foreach (var s in new[] { a, b, c, e, f, g })
            {
                M.CSharedMemory_Close(s);
                Assert.Equal((-1, 0), (s->m_hMapping, s->m_pView));
                M.CSharedMemory_Close(s);
            }
            var d = Shm(name + "-absent");
            // Open on a name nobody created fails; the int at byte 40 of the object, read by
            // offset, holds 2.
            M.CSharedMemory_Open(d, 0);
            Assert.Equal((0, 2), (M.CSharedMemory_IsOpened(d), *(int*)((byte*)d + 40)));
        }
        finally { File.Delete("/dev/shm/" + name); }
    }

    [Fact]
    public void SQLiteProviderErrorsAndQueries()
    {
        // The object from CTextMessageProvider_Construct is cast and driven through the
        // CSQLiteDataProvider entry points.
        var p = (CSQLiteDataProvider*)M.CTextMessageProvider_Construct(New<CTextMessageProvider>());
        string dir = Path.Combine(Path.GetTempPath(), "axws-" + Guid.NewGuid().ToString("N")), db = Path.Combine(dir, "x.db");
        M.CSQLiteDataProvider_DataProviderSetDataBaseFileName(p, db);
        // While the directory is missing, the file is neither available nor openable, and the
        // failed open leaves a non-empty description behind.
        Assert.False(M.CSQLiteDataProvider_DataProviderIsDataBaseFileAvailable(p));
        Assert.False(M.CSQLiteDataProvider_DataProviderOpenDataBase(p));
        Assert.False(string.IsNullOrEmpty(M.ErrorDescription_GetTarget((GcRoot*)p)));

        Directory.CreateDirectory(dir);
        try
        {
            // The first OpenAndQuery creates the file, as the availability check after it shows,
            // and runs a create and an insert in one statement string.
            M.CSQLiteDataProvider_DataProviderOpenAndQueryDataBase(p, "create table t(a); insert into t values(1)");
            Assert.True(M.CSQLiteDataProvider_DataProviderIsDataBaseFileAvailable(p));
            Assert.True(M.CSQLiteDataProvider_DataProviderOpenDataBase(p));
            var rows = M.CSQLiteDataProvider_DataProviderOpenAndQueryDataBase(p, "select a from t");
            // The select yields a DataTable with a single row whose first column is 1; Convert
            // accepts whatever integer type the provider returns.
            Assert.Equal(1L, Convert.ToInt64(Assert.Single(rows.Rows.Cast<System.Data.DataRow>())[0]));
            // A malformed statement surfaces as a plain Exception whose message carries the SQLite
            // syntax wording.
            var e = Assert.Throws<Exception>(() => M.CSQLiteDataProvider_DataProviderOpenAndQueryDataBase(p, "selec a frm t"));
            Assert.Contains("syntax", e.Message);
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void GpsDataCopyCopiesEveryPart()
    {
        var src = New<CGpsData>();
        var dst = New<CGpsData>();
        int one = 1;
        M.CGpsLatitude_SetDD(&src->m_Position.m_Latitude, A("12"));
        M.CGpsLongitude_SetCardinalPoint(&src->m_Position.m_Longitude, A("W"));
        M.CGpsPosition_SetValid(&src->m_Position, &one);
        M.CSpeed_SetValue(&src->m_Speed, A("7.5"));
        M.CCourse_SetValue(&src->m_Course, A("270"));
        M.CGpsDate_SetYY(&src->m_Date, A("24"));
        M.CGpsTime_SetSS(&src->m_Time, A("59"));
        src->m_n184 = 5;
        M.CStringT_operator_assign((ATL.CStringT*)&src->m_s188, A("A"));
        M.CGpsData_SetValid(src, &one);
        // Assignment returns its left operand. The expected text joins each copied field in order:
        // 12, W, 7.5, 270, 24, 59, 5 and A.
        Assert.True(dst == M.CGpsData_operator_assign(dst, src));
        Assert.Equal("12W7.527024595A", T(&dst->m_Position.m_Latitude.m_sDD) + T(&dst->m_Position.m_Longitude.m_sCardinalPoint)
            + T(&dst->m_Speed.m_sValue) + T(&dst->m_Course.m_sValue) + T(&dst->m_Date.m_sYY) + T(&dst->m_Time.m_sSS)
            + dst->m_n184 + T(&dst->m_s188));
        Assert.Equal((1, 1), (dst->m_Position.m_bValid, M.CGpsData_IsValid(dst)));
        // Self-assignment returns the same object and leaves its fields intact.
        Assert.True(src == M.CGpsData_operator_assign(src, src));
        Assert.Equal("7.5", T(&src->m_Speed.m_sValue));
    }

    [Fact]
    public void SerialPortHandleCopy()
    {
        var src = New<CSerialPortHandle>();
        var dst = New<CSerialPortHandle>();
        M.CStringT_operator_assign((ATL.CStringT*)&src->m_sName, A("COM1"));
        // Values cycle through 1 to 251, so no byte is zero and all 1000 must be copied for the
        // comparison loop to pass.
        for (int i = 0; i < 1000; i++) src->m_Data[i] = (byte)(i % 251 + 1);
        M.CStringT_operator_assign((ATL.CStringT*)&src->m_s1040, A("end"));
        src->m_pSerial = 77; src->m_n1048 = 88;
        Assert.True(dst == M.CSerialPortHandle_operator_assign(dst, src));
        for (int i = 0; i < 1000; i++) Assert.Equal(src->m_Data[i], dst->m_Data[i]);
        Assert.Equal(("COM1", "end", 77, 88), (T(&dst->m_sName), T(&dst->m_s1040), dst->m_pSerial, dst->m_n1048));
    }

    [Fact]
    public void ProjectPositionGreatCircle()
    {
        double lat, lon;
        // From 0,0 with 10 and 3600, heading 0 adds 0.3234 degrees of latitude. Heading 90 on the
        // equator adds the same to longitude, and heading 180 from 60 takes it off latitude, with
        // the other axis unchanged each time.
        M.ProjectPosition(0, 0, 10, 0, 3600, &lat, &lon);
        Assert.Equal((0.3234, 0.0), (Math.Round(lat, 4), Math.Round(lon, 9)));
        M.ProjectPosition(0, 10, 10, 90, 3600, &lat, &lon);
        Assert.Equal((0.0, 10.3234), (Math.Round(lat, 9), Math.Round(lon, 4)));
        M.ProjectPosition(60, -20, 10, 180, 3600, &lat, &lon);
        Assert.Equal((59.6766, -20.0), (Math.Round(lat, 4), Math.Round(lon, 9)));
    }

    [Fact]
    public void ParsersAndProbesReportUnknowns()
    {
        // Baud text that is not a number or not a listed rate gives -1; listed rates map to an
        // enum whose value is the rate itself.
        foreach (var (t, r) in new[] { ("abc", -1), ("1000", -1), ("9600", 9600), ("256000", 256000) })
            Assert.Equal((CSerial.EBaudrate)r, M.BaudRateToEBaudrate(A(t)));
        // Data bits accept 7 and 8 as themselves; empty text and 9 give -1.
        foreach (var (t, r) in new[] { ("", -1), ("9", -1), ("7", 7), ("8", 8) })
            Assert.Equal((CSerial.EDataBits)r, M.DataBitsToEDataBits((ATL.CString*)A(t)));
        Assert.Equal(CSerial.EPort._eportUnknownDevice, M._FnDetect(C("/nonexistent/" + Guid.NewGuid())));
        // A successful probe closes its handle, so the same device probes free again.
        Assert.Equal(CSerial.EPort._eportOK, M._FnDetect(C("/dev/null")));
        Assert.Equal(CSerial.EPort._eportOK, M._FnDetect(C("/dev/null")));
        // CountProcesses matches by process name: an unused name counts 0, and the running test
        // host counts at least 1.
        Assert.Equal(0, M.CountProcesses(A("no-such-process-" + Guid.NewGuid().ToString("N"))));
        Assert.True(M.CountProcesses(A(System.Diagnostics.Process.GetCurrentProcess().ProcessName)) >= 1);
    }
}
