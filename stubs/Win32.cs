// Stand-in for the Win32 kernel calls the program makes (handles, errors, critical sections, mutexes,
// events, threads, named file mappings and serial devices), on Linux through libc.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

public struct HWND__ { public int unused; }
public unsafe struct _RTL_CRITICAL_SECTION { public fixed int _Fields[6]; }
public struct tagVARIANT { public ushort vt; public ushort wReserved1; public ushort wReserved2; public ushort wReserved3; public int lVal; public int _Pad; }
public struct IDispatch { public int vtbl; }
public struct tagCREATESTRUCTA { public int lpCreateParams, hInstance, hMenu, hwndParent, cy, cx, y, x, style, lpszName, lpszClass; public uint dwExStyle; }
// DCB: only the fields SetCommState applies are named.
public unsafe struct _DCB { public uint DCBlength; public uint BaudRate; public uint fFlags; public ushort wReserved, XonLim, XoffLim; public byte ByteSize, Parity, StopBits; public fixed byte _Rest[9]; }

// Kernel state: one handle table (index 0 unused, freed slots reused) and libc entry points.
internal static unsafe class Win32Kernel
{
    internal sealed class Dev { public int fd; public string path; public bool excl; public volatile uint mask; public volatile bool closed; public readonly List<byte> received = new List<byte>(); }
    internal sealed class Map { public int fd; public string created; public bool write; }
    internal sealed class Mtx { }
    internal struct PollFd { public int fd; public short events, revents; }
    internal static readonly List<object> T = new List<object> { null };
    internal static readonly HashSet<string> Exclusive = new HashSet<string>();
    internal static readonly Dictionary<nint, object> Sections = new Dictionary<nint, object>();
    internal static readonly Dictionary<long, long> Views = new Dictionary<long, long>();
    internal static long Hint = 0x30000000; // past the arena, below where Mono keeps 32-bit code
    [ThreadStatic] internal static uint LastError;

    internal static void* Add(object o)
    {
        lock (T) { int i = T.IndexOf(null, 1); if (i < 0) { T.Add(o); i = T.Count - 1; } else T[i] = o; return (void*)i; }
    }
    internal static object Get(void* h) { long v = (long)h; lock (T) return v > 0 && v < T.Count ? T[(int)v] : null; }
    internal static int Fail(uint e) { LastError = e; return 0; }
    internal static int Errno => Marshal.GetLastWin32Error();
    internal static int Timeout(uint ms) => ms == 0xFFFFFFFF ? -1 : (int)Math.Min(ms, int.MaxValue);
    internal static string ShmPath(sbyte* name) => "/dev/shm/" + new string(name).Replace('/', '_').Replace('\\', '_');

    [DllImport("libc", SetLastError = true)] internal static extern int open(string path, int flags, int mode);
    [DllImport("libc", SetLastError = true)] internal static extern int close(int fd);
    [DllImport("libc", SetLastError = true)] internal static extern int unlink(string path);
    [DllImport("libc", SetLastError = true)] internal static extern nint read(int fd, void* buf, nint n);
    [DllImport("libc", SetLastError = true)] internal static extern int poll(PollFd* fds, ulong n, int ms);
    [DllImport("libc", SetLastError = true)] internal static extern int ftruncate(int fd, long len);
    [DllImport("libc", SetLastError = true)] internal static extern long lseek(int fd, long off, int whence);
    [DllImport("libc", SetLastError = true)] internal static extern void* mmap(void* addr, nint len, int prot, int flags, int fd, long off);
    [DllImport("libc", SetLastError = true)] internal static extern int munmap(void* addr, nint len);
    // struct termios: four flag words (c_cflag the third), line, 32 control chars, two speeds.
    internal const int TermiosSize = 60;
    [DllImport("libc", SetLastError = true)] internal static extern int tcgetattr(int fd, byte* termios);
    [DllImport("libc", SetLastError = true)] internal static extern int tcsetattr(int fd, int action, byte* termios);
    [DllImport("libc")] internal static extern uint cfgetospeed(byte* termios);
    [DllImport("libc")] internal static extern int cfsetispeed(byte* termios, uint speed);
    [DllImport("libc")] internal static extern int cfsetospeed(byte* termios, uint speed);
    [DllImport("libc", SetLastError = true)] internal static extern int msync(void* addr, nint len, int flags);
}

internal unsafe partial class Module1
{
    static uint GetLastError() => Win32Kernel.LastError;
    static void SetLastError(uint e) => Win32Kernel.LastError = e;

    static int CloseHandle(uint h) => CloseHandle((void*)(nint)h);
    static int CloseHandle(void* h)
    {
        object o;
        lock (Win32Kernel.T) { o = Win32Kernel.Get(h); if (o == null) return Win32Kernel.Fail(6); Win32Kernel.T[(int)(nint)h] = null; }
        if (o is Win32Kernel.Dev d)
        {
            d.closed = true; // wakes a WaitCommEvent on this handle
            Win32Kernel.close(d.fd);
            if (d.excl) lock (Win32Kernel.Exclusive) Win32Kernel.Exclusive.Remove(d.path);
        }
        else if (o is Win32Kernel.Map m)
        {
            Win32Kernel.close(m.fd);
            // The name goes with its creator's handle; views still mapped elsewhere stay valid.
            if (m.created != null) Win32Kernel.unlink(m.created);
        }
        return 1;
    }

    /// <summary>
    /// Serial ports: "COMn" / "\\.\COMn" -> $COMn or /dev/ttyS<n-1>; other names are paths.
    /// </summary>
    static void* CreateFileA(sbyte* name, uint access, uint share, int security, uint disposition, uint flags, int template)
    {
        string s = new string(name), path = s;
        var m = System.Text.RegularExpressions.Regex.Match(s, @"^(\\\\\.\\)?COM(\d+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (m.Success) { int n = int.Parse(m.Groups[2].Value); path = Environment.GetEnvironmentVariable("COM" + n) ?? "/dev/ttyS" + (n - 1); }
        lock (Win32Kernel.Exclusive)
        {
            if (Win32Kernel.Exclusive.Contains(path)) { SetLastError(5); return (void*)-1; }
            int fd = Win32Kernel.open(path, 2 | 0x100 | 0x800, 0); // O_RDWR|O_NOCTTY|O_NONBLOCK
            if (fd < 0) { int e = Win32Kernel.Errno; SetLastError(e == 2 ? 2u : e == 13 || e == 16 ? 5u : 31u); return (void*)-1; }
            if (share == 0) Win32Kernel.Exclusive.Add(path);
            SetLastError(0);
            return Win32Kernel.Add(new Win32Kernel.Dev { fd = fd, path = path, excl = share == 0 });
        }
    }

    /// <summary>
    /// The queue sizes are ignored; this only checks that the handle is a device.
    /// </summary>
    static int SetupComm(void* h, uint inQueue, uint outQueue) => Win32Kernel.Get(h) is Win32Kernel.Dev ? 1 : Win32Kernel.Fail(6);
    // The device's termios settings: speed, CSIZE (0x30), CSTOPB (0x40), PARENB (0x100), PARODD (0x200), CMSPAR.
    static readonly uint[] s_bauds = { 300, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
    static readonly uint[] s_speeds = { 7, 9, 11, 12, 13, 14, 15, 0x1001, 0x1002 };
    static readonly uint[] s_parities = { 0, 0x300, 0x100, 0x40000300, 0x40000100 };
    /// <summary>
    /// Only the baud rate, byte size, parity and stop bits come from the device; flow-control
    /// flags, the XON/XOFF limits and the rest are zero, and fFlags holds just fBinary.
    /// </summary>
    static int GetCommState(void* h, _DCB* dcb)
    {
        if (!(Win32Kernel.Get(h) is Win32Kernel.Dev d)) return Win32Kernel.Fail(6);
        var t = stackalloc byte[Win32Kernel.TermiosSize];
        if (Win32Kernel.tcgetattr(d.fd, t) < 0) return Win32Kernel.Fail(1);
        uint cflag = ((uint*)t)[2];
        int speed = Array.IndexOf(s_speeds, Win32Kernel.cfgetospeed(t));
        *dcb = default; dcb->DCBlength = (uint)sizeof(_DCB); dcb->fFlags = 1;
        dcb->BaudRate = speed >= 0 ? s_bauds[speed] : 0;
        dcb->ByteSize = (byte)(5 + ((cflag & 0x30) >> 4));
        dcb->Parity = (byte)Math.Max(0, Array.IndexOf(s_parities, cflag & 0x40000300));
        dcb->StopBits = (byte)((cflag & 0x40) != 0 ? 2 : 0);
        return 1;
    }
    /// <summary>
    /// Flow-control bits, the XON/XOFF limits and the other DCB fields are ignored, where Windows
    /// applies them to the port.
    /// </summary>
    static int SetCommState(void* h, _DCB* dcb)
    {
        if (!(Win32Kernel.Get(h) is Win32Kernel.Dev d)) return Win32Kernel.Fail(6);
        int speed = Array.IndexOf(s_bauds, dcb->BaudRate);
        // 1.5 stop bits, 128000 baud and the like have no termios form.
        if (speed < 0 || dcb->ByteSize < 5 || dcb->ByteSize > 8 || dcb->Parity >= s_parities.Length || dcb->StopBits == 1 || dcb->StopBits > 2)
            return Win32Kernel.Fail(87);
        var t = stackalloc byte[Win32Kernel.TermiosSize];
        if (Win32Kernel.tcgetattr(d.fd, t) < 0) return Win32Kernel.Fail(1);
        ((uint*)t)[2] = ((uint*)t)[2] & ~0x40000370u | (uint)(dcb->ByteSize - 5) << 4 | (dcb->StopBits == 2 ? 0x40u : 0) | s_parities[dcb->Parity];
        Win32Kernel.cfsetispeed(t, s_speeds[speed]);
        Win32Kernel.cfsetospeed(t, s_speeds[speed]);
        return Win32Kernel.tcsetattr(d.fd, 0, t) == 0 ? 1 : Win32Kernel.Fail(87); // TCSANOW
    }
    static int SetCommMask(void* h, uint mask)
    {
        if (!(Win32Kernel.Get(h) is Win32Kernel.Dev d)) return Win32Kernel.Fail(6);
        d.mask = mask; // 0 aborts a pending WaitCommEvent
        return 1;
    }
    /// <summary>
    /// The overlapped argument is ignored, so every call blocks, and only EV_RXCHAR is ever
    /// reported, whatever the mask holds. A mask of 0 or a closed handle gives
    /// ERROR_OPERATION_ABORTED.
    /// </summary>
    static int WaitCommEvent(void* h, uint* evt, void* overlapped)
    {
        if (!(Win32Kernel.Get(h) is Win32Kernel.Dev d)) return Win32Kernel.Fail(6);
        var p = new Win32Kernel.PollFd { fd = d.fd, events = 1 };
        var chunk = stackalloc byte[4096];
        while (true)
        {
            if (d.closed || d.mask == 0) return Win32Kernel.Fail(995);
            p.revents = 0;
            int r = Win32Kernel.poll(&p, 1, 100);
            if (r < 0) { if (Win32Kernel.Errno == 4) continue; return Win32Kernel.Fail(31); }
            if (r == 0) continue;
            if ((p.revents & 1) != 0)
            {
                // EV_RXCHAR means characters arrived: take them into the input buffer, so the next
                // wait blocks until more come instead of reporting the same ones again.
                long got = Win32Kernel.read(d.fd, chunk, 4096);
                if (got <= 0) continue;
                lock (d.received) for (int i = 0; i < got; i++) d.received.Add(chunk[i]);
                if (evt != null) *evt = 1;
                return 1;
            }
            if ((p.revents & 0x20) != 0 && !d.closed) return Win32Kernel.Fail(6); // POLLNVAL
            Thread.Sleep(100); // HUP/ERR without data: a pty writer between lines
        }
    }
    /// <summary>
    /// Returns what is there now (ReadIntervalTimeout = MAXDWORD behaviour).
    /// </summary>
    static int ReadFile(void* h, void* buf, uint n, uint* read, void* overlapped)
    {
        if (read != null) *read = 0;
        if (!(Win32Kernel.Get(h) is Win32Kernel.Dev d)) return Win32Kernel.Fail(6);
        uint taken;
        lock (d.received)
        {
            taken = Math.Min(n, (uint)d.received.Count);
            for (int i = 0; i < taken; i++) ((byte*)buf)[i] = d.received[i];
            d.received.RemoveRange(0, (int)taken);
        }
        long r = taken == n ? 0 : Win32Kernel.read(d.fd, (byte*)buf + taken, (nint)(n - taken));
        if (r < 0 && Win32Kernel.Errno != 11) return Win32Kernel.Fail(31);
        if (read != null) *read = taken + (uint)Math.Max(r, 0);
        return 1;
    }

    /// <summary>
    /// Named mappings are files in /dev/shm, so another process maps the same bytes.
    /// </summary>
    static void* CreateFileMappingA(void* file, void* security, uint protect, uint sizeHigh, uint sizeLow, sbyte* name)
    {
        if (file != (void*)-1 || name == null) { SetLastError(87); return null; }
        string path = Win32Kernel.ShmPath(name);
        int fd = Win32Kernel.open(path, 2 | 0x40 | 0x80, 0x180); // O_RDWR|O_CREAT|O_EXCL, 0600
        if (fd >= 0)
        {
            if (Win32Kernel.ftruncate(fd, (long)sizeHigh << 32 | sizeLow) < 0) { Win32Kernel.close(fd); SetLastError(8); return null; }
            var hNew = Win32Kernel.Add(new Win32Kernel.Map { fd = fd, created = path, write = protect != 2 }); SetLastError(0); return hNew;
        }
        if (Win32Kernel.Errno != 17 || (fd = Win32Kernel.open(path, 2, 0)) < 0) { SetLastError(5); return null; }
        var h = Win32Kernel.Add(new Win32Kernel.Map { fd = fd, write = protect != 2 }); SetLastError(183); return h;
    }
    /// <summary>
    /// The inherit flag is ignored, and a null name fails with ERROR_FILE_NOT_FOUND.
    /// </summary>
    static void* OpenFileMappingA(uint access, int inherit, sbyte* name)
    {
        int fd = name == null ? -1 : Win32Kernel.open(Win32Kernel.ShmPath(name), 2, 0);
        if (fd < 0) { SetLastError(2); return null; }
        SetLastError(0);
        return Win32Kernel.Add(new Win32Kernel.Map { fd = fd, write = (access & 2) != 0 });
    }
    /// <summary>
    /// Views go at low hint addresses: the program keeps pointers in 32-bit ints.
    /// </summary>
    static void* MapViewOfFile(void* mapping, uint access, uint offHigh, uint offLow, uint bytes)
    {
        if (!(Win32Kernel.Get(mapping) is Win32Kernel.Map m)) { SetLastError(6); return null; }
        long off = (long)offHigh << 32 | offLow, size = bytes != 0 ? bytes : Win32Kernel.lseek(m.fd, 0, 2) - off;
        if (size <= 0) { SetLastError(87); return null; }
        // A PAGE_READONLY mapping or a FILE_MAP_READ handle gives no writable view, and no view
        // reaches past the mapping's size.
        if ((access & 2) != 0 && !m.write || off + size > Win32Kernel.lseek(m.fd, 0, 2)) { SetLastError(5); return null; }
        lock (Win32Kernel.Views)
        {
            void* v = (void*)-1;
            // The hint is taken only where nothing else lies; otherwise the next free low slot is tried.
            for (long step = (size + 0xFFFF) & ~0xFFFFL; v == (void*)-1 && Win32Kernel.Hint + size < 0x80000000; Win32Kernel.Hint += step)
            {
                v = Win32Kernel.mmap((void*)Win32Kernel.Hint, (nint)size, 1 | ((access & 2) != 0 ? 2 : 0), 1, m.fd, off);
                if (v != (void*)-1 && v != (void*)Win32Kernel.Hint) { Win32Kernel.munmap(v, (nint)size); v = (void*)-1; }
            }
            if (v == (void*)-1) { SetLastError(8); return null; }
            Win32Kernel.Views[(long)v] = size;
            SetLastError(0);
            return v;
        }
    }
    static int UnmapViewOfFile(void* view)
    {
        lock (Win32Kernel.Views)
        {
            if (!Win32Kernel.Views.TryGetValue((long)view, out long size)) return Win32Kernel.Fail(487);
            Win32Kernel.Views.Remove((long)view);
            Win32Kernel.munmap(view, (nint)size);
            return 1;
        }
    }
    static int FlushViewOfFile(void* view, uint bytes)
    {
        long a = (long)view, start = a & ~0xFFFL, end = -1;
        lock (Win32Kernel.Views)
            foreach (var kv in Win32Kernel.Views) if (a >= kv.Key && a < kv.Key + kv.Value) end = bytes != 0 ? Math.Min(a + bytes, kv.Key + kv.Value) : kv.Key + kv.Value;
        if (end < 0) return Win32Kernel.Fail(487);
        return Win32Kernel.msync((void*)start, (nint)(end - start), 4) == 0 ? 1 : Win32Kernel.Fail(33); // MS_SYNC
    }

    /// <summary>
    /// No InitializeCriticalSection call exists: one Monitor object per address, made on first use.
    /// </summary>
    static object Section(_RTL_CRITICAL_SECTION* cs)
    {
        lock (Win32Kernel.Sections)
        {
            if (!Win32Kernel.Sections.TryGetValue((nint)cs, out var o)) Win32Kernel.Sections[(nint)cs] = o = new object();
            return o;
        }
    }
    static void EnterCriticalSection(_RTL_CRITICAL_SECTION* cs) => Monitor.Enter(Section(cs));
    static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* cs) => Monitor.Exit(Section(cs));

    /// <summary>
    /// Mutexes are Monitor objects (recursive, thread-owned); the program makes only unnamed ones.
    /// </summary>
    static void* CreateMutexA(void* security, int initialOwner, sbyte* name)
    {
        var m = new Win32Kernel.Mtx();
        if (initialOwner != 0) Monitor.Enter(m);
        SetLastError(0);
        return Win32Kernel.Add(m);
    }
    /// <summary>
    /// Only mutexes, events and threads can be waited on; any other handle, such as a mapping or a
    /// serial device, gives WAIT_FAILED.
    /// </summary>
    static uint WaitForSingleObject(void* h, uint ms)
    {
        int t = Win32Kernel.Timeout(ms);
        switch (Win32Kernel.Get(h))
        {
            case Win32Kernel.Mtx m: return Monitor.TryEnter(m, t) ? 0u : 258u;
            case EventWaitHandle e: return e.WaitOne(t) ? 0u : 258u;
            case Thread th: return th.Join(t) ? 0u : 258u;
            default: SetLastError(6); return 0xFFFFFFFF; // WAIT_FAILED
        }
    }
    static int ReleaseMutex(void* h)
    {
        if (!(Win32Kernel.Get(h) is Win32Kernel.Mtx m)) return Win32Kernel.Fail(6);
        try { Monitor.Exit(m); return 1; } catch (SynchronizationLockException) { return Win32Kernel.Fail(288); } // ERROR_NOT_OWNER
    }
    static uint LockMutex(int h, uint ms) => WaitForSingleObject((void*)h, ms);
    static int UnlockMutex(int h) => ReleaseMutex((void*)h);

    /// <summary>
    /// The name is ignored, so an event is never shared between processes.
    /// </summary>
    static void* CreateEventA(void* security, int manualReset, int initialState, sbyte* name) =>
        Win32Kernel.Add(new EventWaitHandle(initialState != 0, manualReset != 0 ? EventResetMode.ManualReset : EventResetMode.AutoReset));
    static int SetEvent(void* h) => Win32Kernel.Get(h) is EventWaitHandle e ? (e.Set() ? 1 : 0) : Win32Kernel.Fail(6);
    /// <summary>
    /// The stack size and creation flags are ignored, so the thread starts at once even if
    /// CREATE_SUSPENDED is asked for. The id returned is the managed thread id, not an OS thread
    /// id.
    /// </summary>
    static void* CreateThread(void* security, uint stack, delegate*<void*, uint> start, void* param, uint flags, uint* threadId)
    {
        nint fp = (nint)start, arg = (nint)param; // no delegate* field: Mono 6.8 crashes on them
        var th = new Thread(() => ((delegate*<void*, uint>)fp)((void*)arg)) { IsBackground = true };
        if (threadId != null) *threadId = (uint)th.ManagedThreadId;
        var h = Win32Kernel.Add(th);
        th.Start();
        return h;
    }
}
