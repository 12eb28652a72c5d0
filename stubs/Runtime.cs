// Stand-in for the C runtime, the C++ runtime and standard library, and ATL's strings, written from
// the calls the program makes. Every heap block comes from one arena below 2 GB, because the program
// keeps pointers in 32-bit ints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace ATL
{
    // CString, CStringT, CSimpleStringT and CSimpleString share one layout: the arena
    // address of a NUL-terminated ANSI buffer; 0 reads as "".
    public struct CString { public int m_pszData; }
    public struct CStringT { public int m_pszData; }
    public struct CSimpleStringT { public int m_pszData; }
    public struct CSimpleString { public int m_pszData; }
    public struct CTime { public long m_time; }
}

namespace std
{
    // basic_string<char>: 16-byte inline buffer or heap pointer at +0, length +16, capacity +20.
    public unsafe struct basic_string { public fixed sbyte _Buf[16]; public int _Mysize; public int _Myres; }
    public struct _String_alloc { }
    public struct _String_val { public struct _Bxty { } }
    public struct char_traits { }
    public struct allocator { }
    public struct _Value_init_tag { }
    // vector: first, last, end of storage.
    public struct vector_section { public int _Myfirst; public int _Mylast; public int _Myend; }
    public struct vector_string { public int _Myfirst; public int _Mylast; public int _Myend; }
    public struct _Vector_val_section { public int _Myfirst; public int _Mylast; public int _Myend; }
    public struct allocator_section { }
    public struct allocator_string { }
    // basic_streambuf: vtable, then the get area (eback, gptr, egptr); 56 bytes as filebuf expects.
    public unsafe struct basic_streambuf { public int vtbl; public int _Gfirst; public int _Gnext; public int _Gend; public fixed int _Rest[10]; }
    public struct basic_ostream { public int vtbl; public int _Mystrbuf; }
    public struct basic_ios { public int vtbl; public int _Mystrbuf; }
    public struct basic_ofstream { public int vtbl; }
    public struct locale { public int _Ptr; }
    // codecvt facet: always_noconv answers from the flag.
    public struct codecvt_base { public int vtbl; public int _Refs; public int _Noconv; }
    public struct codecvt { public int vtbl; public int _Refs; public int _Noconv; }
}

// basic_filebuf<char>: streambuf, then +56 codecvt, +60 put-back byte, +64 state, +72 close flag,
// +76 FILE, +80/+84 saved get area.
public unsafe struct basic_filebuf
{
    public std.basic_streambuf _Base; public int _Pcvt; public sbyte _Mychar; public sbyte _Wrotesome; public short _Pad;
    public long _State; public int _Closef; public int _Myfile; public int _Set_eback; public int _Set_egptr;
    public enum _Initfl { _Newfl, _Openfl, _Closefl }
}
public struct go { public int _Ptr; }
public struct gp { public int _Ptr; }
// CArray storage: data, count, capacity, grow-by; 4-byte elements (PointerArray) or 8-byte ones (InstructionArray).
public struct PointerArray { public int m_pData; public int m_nSize; public int m_nMaxSize; public int m_nGrowBy; }
public struct InstructionArray { public int m_pData; public int m_nSize; public int m_nMaxSize; public int m_nGrowBy; }
public struct CAtlRegExp { public int m_nCount; public InstructionArray m_Instructions; public int m_n20; public int m_n24; public int m_n28; public struct INSTRUCTION { public int a; public int b; } }
public struct GcRoot { public int m_hHandle; }
public struct f { public struct __clr_placement_new_t { } }
public struct g { public struct __clr_placement_new_t { } }
public struct CHelper { public int m_n; }
public struct _iobuf { public int _Placeholder; }

internal unsafe partial class Module1
{
    // Arena: 8-byte size header, free list per rounded size, bump pointer otherwise.

    [DllImport("libc")] static extern IntPtr mmap(IntPtr addr, UIntPtr len, int prot, int flags, int fd, IntPtr off);
    const uint ArenaSize = 512u << 20;
    static readonly object arenaLock = new object();
    static readonly Dictionary<uint, Stack<uint>> arenaFree = new Dictionary<uint, Stack<uint>>();
    static uint arenaBase, arenaNext;

    internal static void* @new(uint size)
    {
        if (size > 0x7ffffff0u) throw new OutOfMemoryException();
        uint r = size == 0 ? 8u : (size + 7) & ~7u;
        lock (arenaLock)
        {
            if (arenaBase == 0)
            {
                ulong a = (ulong)(long)mmap((IntPtr)0x10000000, (UIntPtr)ArenaSize, 3, 0x02 | 0x20 | 0x4000, -1, IntPtr.Zero);
                if (a + ArenaSize > 0x80000000u) throw new OutOfMemoryException("arena not mapped below 2 GB: 0x" + a.ToString("x"));
                arenaBase = arenaNext = (uint)a;
            }
            if (arenaFree.TryGetValue(r, out var st) && st.Count > 0)
            {
                uint p = st.Pop();
                ZeroBytes((byte*)p, r);
                return (void*)p;
            }
            if ((ulong)arenaNext + 8 + r > arenaBase + ArenaSize) throw new OutOfMemoryException("arena exhausted");
            uint q = arenaNext + 8;
            *(uint*)(q - 8) = r;
            arenaNext = q + r;
            return (void*)q;
        }
    }

    internal static void delete(void* p)
    {
        if (p == null) return;
        uint a = (uint)p;
        if (a < arenaBase + 8 || a >= arenaNext) throw new InvalidOperationException("delete of a pointer outside the arena: 0x" + a.ToString("x"));
        uint r = *(uint*)(a - 8);
        lock (arenaLock)
        {
            if (!arenaFree.TryGetValue(r, out var st)) arenaFree[r] = st = new Stack<uint>();
            st.Push(a);
        }
    }

    internal static void OperatorDelete(void* p) { delete(p); }

    internal static void* calloc(uint n, uint size)
    {
        ulong total = (ulong)n * size;
        return total > uint.MaxValue ? null : @new((uint)total);
    }

    internal static void free(uint p) { delete((void*)p); }
    internal static void free(int p) { free((uint)p); }

    /// <summary>
    /// Releases a block from allocator_section_allocate/allocator_string_allocate/basic_string_assign by its byte size: big ones came from AllocateAligned (raw block at -4).
    /// </summary>
    static void ReleaseStdBlock(void* p, uint bytes)
    {
        if (p == null) return;
        delete(bytes >= 4096 ? (void*)*(int*)((nint)p - 4) : p);
    }

    static void ZeroBytes(byte* p, uint n) { while (n-- > 0) *p++ = 0; }

    internal static void memmove(void* d, void* s, uint n) { Buffer.MemoryCopy(s, d, n, n); }

    // C runtime
    static int* errnoSlot;
    /// <summary>
    /// Every thread shares this one errno slot, unlike the C runtime, where _errno gives a
    /// per-thread value.
    /// </summary>
    internal static int* _errno() { return errnoSlot != null ? errnoSlot : (errnoSlot = (int*)@new(4)); }
    /// <summary>
    /// This stub returns and does nothing, unlike the C runtime, whose default invalid-parameter
    /// handler ends the process.
    /// </summary>
    internal static void _invalid_parameter_noinfo() { }
    internal static void _invalid_parameter_noinfo_noreturn() { throw new InvalidOperationException("invalid parameter"); }

    /// <summary>
    /// On overflow this stub wraps around and leaves errno alone, unlike the Microsoft atoi, which
    /// returns INT_MAX or INT_MIN and sets errno to ERANGE.
    /// </summary>
    internal static int atoi(sbyte* s)
    {
        while (*s == ' ' || (*s >= 9 && *s <= 13)) s++;
        bool neg = *s == '-';
        if (neg || *s == '+') s++;
        int v = 0;
        while (*s >= '0' && *s <= '9') v = unchecked(v * 10 + (*s++ - '0'));
        return neg ? unchecked(-v) : v;
    }

    internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> fn, void* p) { fn(p); }

    /// <summary>
    /// ProcessExit handlers run in the order they were added, so these functions run
    /// first-registered first, unlike atexit, which calls them in reverse order of registration.
    /// </summary>
    internal static void _atexit_m(delegate*<void> fn)
    {
        nint slot = (nint)fn;
        AppDomain.CurrentDomain.ProcessExit += (s, e) => ((delegate*<void>)slot)();
    }

    internal static void _Xlength_error() { throw new InvalidOperationException("vector too long"); }
    internal static void _Xout_of_range() { throw new ArgumentOutOfRangeException(null, "invalid string position"); }

    // FILE* = index into this table; an entry is the FILE's pushback stack (and its lock).
    static readonly List<object> files = new List<object> { null };
    static Stack<byte> FileEntry(uint file) { lock (files) return file > 0 && file < files.Count ? (Stack<byte>)files[(int)file] : null; }

    /// <summary>
    /// The buffer, mode and size are ignored, and any known FILE gives success, unlike setvbuf,
    /// which rejects an invalid mode or size.
    /// </summary>
    internal static int setvbuf(uint file, sbyte* buf, int mode, uint size) { return FileEntry(file) != null ? 0 : -1; }

    internal static int ungetc(byte c, _iobuf* file)
    {
        var e = FileEntry((uint)file);
        if (e == null) return -1;
        lock (e) e.Push(c);
        return c;
    }

    internal static void _lock_file(uint file) { var e = FileEntry(file); if (e != null) Monitor.Enter(e); }
    internal static void _unlock_file(uint file) { var e = FileEntry(file); if (e != null) Monitor.Exit(e); }

    // std::string

    internal static void basic_string_assign(std.basic_string* s, sbyte* ptr, uint count)
    {
        if (count > 0x7ffffffeu) _Xlength_error();
        uint cap = (uint)s->_Myres;
        sbyte* buf = cap < 16 ? (sbyte*)s : (sbyte*)*(int*)s;
        if (count > cap)
        {
            uint nc = Math.Max(count | 15, cap + cap / 2);
            sbyte* nb = (sbyte*)(nc + 1 >= 4096 ? AllocateAligned(nc + 1) : @new(nc + 1));
            memmove(nb, ptr, count);
            if (cap >= 16) ReleaseStdBlock(buf, cap + 1);
            *(int*)s = (int)nb;
            s->_Myres = (int)nc;
            buf = nb;
        }
        else memmove(buf, ptr, count);
        s->_Mysize = (int)count;
        buf[count] = 0;
    }

    static bool SameBytes(sbyte* a, sbyte* b, uint n)
    {
        for (uint k = 0; k < n; k++) if (a[k] != b[k]) return false;
        return true;
    }

    internal static uint _Traits_find(sbyte* hay, uint hayLen, uint off, sbyte* needle, uint needleLen, std.char_traits traits)
    {
        for (ulong i = off; i + needleLen <= hayLen; i++) if (SameBytes(hay + i, needle, needleLen)) return (uint)i;
        return uint.MaxValue;
    }

    internal static uint _Traits_rfind(sbyte* hay, uint hayLen, uint off, sbyte* needle, uint needleLen, std.char_traits traits)
    {
        if (needleLen > hayLen) return uint.MaxValue;
        for (long i = Math.Min(off, hayLen - needleLen); i >= 0; i--) if (SameBytes(hay + i, needle, needleLen)) return (uint)i;
        return uint.MaxValue;
    }

    static void DestroyString(std.basic_string* s)
    {
        uint cap = (uint)s->_Myres;
        if (cap >= 16) ReleaseStdBlock((void*)*(int*)s, cap + 1);
    }

    // vector<CIniFile::section> (36 bytes: name string +0, vector<string> +24) and vector<string>

    internal static CIniFile.section* section_Uninitialized_value_construct_n(CIniFile.section* dst, uint n, std.allocator_section* al)
    {
        for (uint i = 0; i < n; i++)
        {
            byte* e = (byte*)dst + i * 36;
            ZeroBytes(e, 36);
            InitEmptyString((std.basic_string*)e);
        }
        return (CIniFile.section*)((byte*)dst + n * 36);
    }

    internal static void section_Destroy(CIniFile.section* s, uint flags)
    {
        DestroyString((std.basic_string*)s);
        vector_string_Tidy((std.vector_string*)((byte*)s + 24));
    }

    internal static void vector_section_Resize_reallocate(std.vector_section* v, uint newSize, std._Value_init_tag* tag)
    {
        uint oldBytes = (uint)(v->_Mylast - v->_Myfirst), oldCap = (uint)(v->_Myend - v->_Myfirst);
        uint nc = vector_section_Calculate_growth(v, newSize);
        byte* nb = (byte*)allocator_section_allocate((std.allocator_section*)v, nc);
        section_Uninitialized_value_construct_n((CIniFile.section*)(nb + oldBytes), newSize - oldBytes / 36, (std.allocator_section*)v);
        memmove(nb, (void*)v->_Myfirst, oldBytes);
        ReleaseStdBlock((void*)v->_Myfirst, oldCap);
        v->_Myfirst = (int)nb;
        v->_Mylast = (int)(nb + newSize * 36);
        v->_Myend = (int)(nb + nc * 36);
    }

    internal static void vector_section_Tidy(std.vector_section* v)
    {
        if (v->_Myfirst == 0) return;
        vector_section_Destroy_range(v, (CIniFile.section*)v->_Myfirst, (CIniFile.section*)v->_Mylast);
        ReleaseStdBlock((void*)v->_Myfirst, (uint)(v->_Myend - v->_Myfirst));
        v->_Myfirst = v->_Mylast = v->_Myend = 0;
    }

    internal static void vector_string_Tidy(std.vector_string* v)
    {
        if (v->_Myfirst == 0) return;
        for (int a = v->_Myfirst; a != v->_Mylast; a += 24) DestroyString((std.basic_string*)a);
        ReleaseStdBlock((void*)v->_Myfirst, (uint)(v->_Myend - v->_Myfirst));
        v->_Myfirst = v->_Mylast = v->_Myend = 0;
    }

    // streams

    internal static void basic_streambuf_Gndec(std.basic_streambuf* b) { b->_Gnext--; }
    internal static void basic_streambuf_setg(std.basic_streambuf* b, sbyte* first, sbyte* next, sbyte* last) { b->_Gfirst = (int)first; b->_Gnext = (int)next; b->_Gend = (int)last; }
    internal static sbyte* basic_streambuf_egptr(std.basic_streambuf* b) { return (sbyte*)b->_Gend; }
    internal static sbyte* basic_streambuf_gptr(std.basic_streambuf* b) { return (sbyte*)b->_Gnext; }
    internal static sbyte* basic_streambuf_eback(std.basic_streambuf* b) { return (sbyte*)b->_Gfirst; }
    internal static void basic_streambuf_Init(std.basic_streambuf* b) { b->_Gfirst = b->_Gnext = b->_Gend = 0; }

    internal static void basic_filebuf_Init(basic_filebuf* b, int file, basic_filebuf._Initfl which)
    {
        basic_streambuf_Init(&b->_Base);
        b->_Mychar = 0;
        b->_Wrotesome = 0;
        b->_State = 0;
        b->_Closef = which == basic_filebuf._Initfl._Openfl ? 1 : 0;
        b->_Myfile = file;
        b->_Set_eback = b->_Set_egptr = 0;
    }

    static Stream stdoutStream;
    /// <summary>
    /// Only a stream with no stream buffer writes, straight to standard output, and each write is
    /// flushed; one with a buffer writes nothing and sets no state bits, unlike the library, which
    /// inserts through the buffer and sets badbit on a null one.
    /// </summary>
    internal static std.basic_ostream* _Insert_string(std.basic_ostream* os, sbyte* p, uint n)
    {
        if (os->_Mystrbuf == 0 && n != 0)
        {
            var bytes = new byte[n];
            Marshal.Copy((IntPtr)p, bytes, 0, (int)n);
            lock (arenaLock) stdoutStream ??= Console.OpenStandardOutput();
            lock (stdoutStream) { stdoutStream.Write(bytes, 0, (int)n); stdoutStream.Flush(); }
        }
        return os;
    }

    static std.codecvt* noconvFacet;
    /// <summary>
    /// The locale's pointer itself is taken as the codecvt facet, and a null one gives a shared
    /// no-conversion facet, unlike use_facet, which looks the facet up by its id and throws
    /// bad_cast if it is missing.
    /// </summary>
    internal static std.codecvt* use_facet_codecvt(std.locale* loc)
    {
        if (loc->_Ptr != 0) return (std.codecvt*)loc->_Ptr;
        if (noconvFacet == null) { var c = (std.codecvt*)@new((uint)sizeof(std.codecvt)); c->_Refs = 1; c->_Noconv = 1; noconvFacet = c; }
        return noconvFacet;
    }

    internal static bool codecvt_base_always_noconv(std.codecvt_base* c) { return c->_Noconv != 0; }
    /// <summary>
    /// This destructor has an empty body, unlike the library's, which flushes and closes the file.
    /// </summary>
    internal static void basic_ofstream_destructor(std.basic_ofstream* p) { }
    internal static void basic_ios_destructor(std.basic_ios* p) { }
    internal static void PointerArray_CallConstructors(int p, uint n) { ZeroBytes((byte*)p, n * 4); }
    internal static void InstructionArray_CallConstructors(int p, uint n) { ZeroBytes((byte*)p, n * 8); }

    // ATL strings: arena address of a NUL-terminated ANSI buffer, 0 = "".
    static sbyte* emptyText;

    static int CopyText(sbyte* s)
    {
        if (s == null || *s == 0) return 0;
        uint n = 0;
        while (s[n] != 0) n++;
        void* b = @new(n + 1);
        memmove(b, s, n);
        return (int)b;
    }

    internal static void CStringT_operator_assign(ATL.CStringT* dst, ATL.CStringT* src)
    {
        int old = dst->m_pszData;
        if (src->m_pszData == old) return;
        dst->m_pszData = CopyText((sbyte*)src->m_pszData);
        if (old != 0) free(old);
    }

    /// <summary>
    /// Each character above 255 becomes '?' and the rest are kept as Latin-1 bytes, where ATL
    /// converts through the ANSI code page.
    /// </summary>
    internal static void CStringT_operator_assign(ATL.CStringT* dst, string s)
    {
        int old = dst->m_pszData, nb = 0;
        if (!string.IsNullOrEmpty(s))
        {
            byte* b = (byte*)@new((uint)s.Length + 1);
            for (int i = 0; i < s.Length; i++) b[i] = s[i] < 256 ? (byte)s[i] : (byte)'?';
            nb = (int)b;
        }
        dst->m_pszData = nb;
        if (old != 0) free(old);
    }

    internal static sbyte* CSimpleStringT_GetString(ATL.CSimpleStringT* s)
    {
        if (s->m_pszData != 0) return (sbyte*)s->m_pszData;
        return emptyText != null ? emptyText : (emptyText = (sbyte*)@new(1));
    }

    internal static int CSimpleStringT_GetString(int s) { return (int)CSimpleStringT_GetString((ATL.CSimpleStringT*)s); }
    internal static bool CSimpleStringT_IsEmpty(ATL.CSimpleStringT* s) { return s->m_pszData == 0 || *(sbyte*)s->m_pszData == 0; }
    internal static bool CSimpleStringT_IsEmpty(int s) { return CSimpleStringT_IsEmpty((ATL.CSimpleStringT*)s); }

    internal static void CSimpleStringT_Empty(ATL.CSimpleStringT* s)
    {
        if (s->m_pszData != 0) free(s->m_pszData);
        s->m_pszData = 0;
    }

    internal static sbyte* CString_GetString(ATL.CSimpleString* s) { return CSimpleStringT_GetString((ATL.CSimpleStringT*)s); }
    internal static void CString_operator_assign(ATL.CString* d, ATL.CString* s) { CStringT_operator_assign((ATL.CStringT*)d, (ATL.CStringT*)s); }
}
