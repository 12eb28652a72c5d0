/*
 * Drives the program's own runtime helpers through Module1: basic_string erase, find, rfind,
 * assign and compare, growth of the section vector and of the pointer and regex-instruction
 * arrays, the aligned allocator, checked add and copy, a filebuf's put-back path, and the struct
 * sizes and field offsets other code reads by number. Objects come raw from M.@new, and S builds
 * basic_string values. The expected numbers trace each growth rule: one and a half times the
 * capacity, the requested size, the stored increment or half the capacity.
 */
using System;
using Xunit;
using M = Module1;

// The runtime rules the jobs rest on, and the struct layout the code reads by number.
public unsafe class RuntimeTests
{
    /// <summary>
    /// Raw storage of sizeof(T) bytes from the program's allocator; no constructor runs.
    /// </summary>
    static T* New<T>() where T : unmanaged => (T*)M.@new((uint)sizeof(T));

    /// <summary>
    /// InitEmptyString sets up the empty state before assign copies the bytes of a CStringT buffer
    /// with an explicit length.
    /// </summary>
    static std.basic_string* S(string s)
    {
        var z = New<std.basic_string>();
        M.InitEmptyString(z);
        M.basic_string_assign(z, C(s), (uint)s.Length);
        return z;
    }

    /// <summary>
    /// Reads exactly _Mysize chars, so the result does not depend on a terminator.
    /// </summary>
    static string Str(std.basic_string* z) => new string(M.GetStringChars(z), 0, z->_Mysize);
    static sbyte* C(string s) => M.CSimpleStringT_GetString((ATL.CSimpleStringT*)A(s));
    static ATL.CStringT* A(string s) { var a = New<ATL.CStringT>(); M.CStringT_operator_assign(a, s); return a; }

    [Fact]
    public void StringTruncateWritesTerminatorAndRejectsGrowth()
    {
        // The 5-character text fits the small buffer and the 30-character one exceeds its 15, so
        // both storage modes of basic_string are covered.
        foreach (var text in new[] { "hello", "a heap string of 30 characters" })
        {
            var s = S(text);
            // Erasing from the current length removes nothing and returns the same string.
            Assert.True(s == M.basic_string_erase(s, (uint)text.Length));
            M.basic_string_erase(s, 2);
            // The unbounded read of GetStringChars stops after 2 chars, which shows erase wrote a
            // terminator there.
            Assert.Equal((2, text.Substring(0, 2)), (s->_Mysize, new string(M.GetStringChars(s))));
            // Erasing from 3 when the size is 2 throws rather than growing the string.
            Assert.Throws<ArgumentOutOfRangeException>(() => M.basic_string_erase(s, 3));
        }
    }

    [Fact]
    public void StringFindAndReverseFind()
    {
        var small = S("hello");
        var big = S("the quick brown fox");
        // In hello the first l is at 2 and the last at 3; uint.MaxValue as the start makes rfind
        // search from the end.
        Assert.Equal((2u, 3u), (M.basic_string_find(small, C("l"), 0), M.basic_string_rfind(small, C("l"), uint.MaxValue)));
        // In the quick brown fox, the o's sit at 12 and 17, so find from 11 stops at the o in
        // brown.
        Assert.Equal((16u, 12u), (M.basic_string_find(big, C("fox"), 0), M.basic_string_find(big, C("o"), 11)));
        Assert.Equal((17u, 12u), (M.basic_string_rfind(big, C("o"), uint.MaxValue), M.basic_string_rfind(big, C("o"), 16)));
        // Misses return uint.MaxValue, as does a search for fox from 17, one past where it starts
        // at 16.
        Assert.Equal((uint.MaxValue, uint.MaxValue, uint.MaxValue),
            (M.basic_string_find(big, C("cat"), 0), M.basic_string_rfind(small, C("xyz"), uint.MaxValue), M.basic_string_find(big, C("fox"), 17)));
    }

    [Fact]
    public void StringAssignAndCompare()
    {
        const string longText = "longer than fifteen chars";
        var a = S("");
        // A 25-character source moves an empty string onto the heap; assigning a string to itself
        // then returns it unchanged.
        Assert.True(a == M.basic_string_operator_assign(a, S(longText)));
        Assert.Equal(longText, Str(a));
        Assert.True(a == M.basic_string_operator_assign(a, a));
        Assert.Equal(longText, Str(a));
        var b = S("xyz");
        M.basic_string_operator_assign(b, S("abc"));
        Assert.Equal("abc", Str(b));
        // Equality needs the same length and bytes: a last-byte difference and a longer text both
        // compare unequal, while two empties compare equal.
        Assert.True(M.basic_string_operator_equal(b, S("abc")) && M.basic_string_operator_equal(a, S(longText)) && M.basic_string_operator_equal(S(""), S("")));
        Assert.False(M.basic_string_operator_equal(b, S("abd")) || M.basic_string_operator_equal(b, S("abcd")) || M.basic_string_operator_equal(a, S("longer than fifteen charZ")));
    }

    [Fact]
    public void SectionVectorResizeAndAllocation()
    {
        // Size and capacity are counted in 36-byte elements straight from the first, last and end
        // pointers; each element starts with a basic_string.
        var v = New<std.vector_section>();
        var tag = New<std._Value_init_tag>();
        int Size() => (v->_Mylast - v->_Myfirst) / 36;
        int Cap() => (v->_Myend - v->_Myfirst) / 36;
        M.vector_section_resize(v, 2, tag);
        Assert.Equal((2, 2), (Size(), Cap()));
        // New elements are value-initialised: the second element's string reports capacity 15, the
        // empty small-buffer state.
        Assert.Equal(15, ((std.basic_string*)(v->_Myfirst + 36))->_Myres);
        // Text put into element 0 before the reallocations is read back at the end, showing
        // elements are carried across each move.
        M.basic_string_assign((std.basic_string*)v->_Myfirst, C("first"), 5);
        M.vector_section_resize(v, 5, tag); // 2 * 1.5 = 3 is short of 5
        Assert.Equal((5, 5), (Size(), Cap()));
        M.vector_section_resize(v, 6, tag); // 5 + 2 = 7
        Assert.Equal((6, 7), (Size(), Cap()));
        // Capacity 7 already covers 7, so this resize reuses the block: the first pointer stays
        // put and element 6 gets a fresh string of capacity 15.
        int first = v->_Myfirst;
        M.vector_section_resize(v, 7, tag);
        Assert.Equal((7, first), (Size(), v->_Myfirst));
        Assert.Equal(15, ((std.basic_string*)(first + 6 * 36))->_Myres);
        // Shrinking to 1 keeps both the capacity and the block.
        M.vector_section_resize(v, 1, tag);
        Assert.Equal((1, 7, first), (Size(), Cap(), v->_Myfirst));
        Assert.Equal("first", Str((std.basic_string*)first));
        // Zero elements give null, and 200 elements of 36 bytes come back 32-byte aligned. A count
        // of 119304648 needs 4294967328 bytes, more than 32 bits hold, so it throws.
        Assert.True(M.allocator_section_allocate((std.allocator_section*)v, 0) == null);
        Assert.True(((nint)M.allocator_section_allocate((std.allocator_section*)v, 200) & 31) == 0); // 7200 bytes: the aligned allocator
        Assert.ThrowsAny<Exception>(() => M.allocator_section_allocate((std.allocator_section*)v, 119304648));
    }

    [Fact]
    public void PointerArrayGrowth()
    {
        var a = New<PointerArray>();
        // The third argument is the increment: 16 here, -1 keeps the stored one and 0 lets the
        // array choose. A first size of 3 allocates 16 slots at once.
        Assert.True(M.SetPointerArraySize(a, 3, 16));
        Assert.Equal((16, 3), (a->m_nMaxSize, a->m_nSize));
        int* d = (int*)a->m_pData;
        d[0] = 7; d[2] = 9;
        // Shrinking keeps the block and its capacity.
        M.SetPointerArraySize(a, 1, -1);
        Assert.Equal((1, 16, (int)d), (a->m_nSize, a->m_nMaxSize, a->m_pData));
        // Regrowing within capacity zeroes the slots that come back into range, so the 9 left in
        // slot 2 reads 0.
        M.SetPointerArraySize(a, 4, -1);
        Assert.Equal(0, d[2]);
        // A size of 17 exceeds 16, so capacity grows by the stored increment to 32 and slot 0 is
        // copied across.
        M.SetPointerArraySize(a, 17, -1);
        Assert.Equal((32, 16, 7), (a->m_nMaxSize, a->m_nGrowBy, *(int*)a->m_pData));
        M.SetPointerArraySize(a, 33, 0); // half of 32 beats the shortfall of 1
        Assert.Equal(48, a->m_nMaxSize);
        Assert.True(M.GrowPointerArray(a, 100)); // shortfall 52 beats half of 48
        Assert.Equal((100, 33, 7), (a->m_nMaxSize, a->m_nSize, *(int*)a->m_pData));
        // Size 0 releases the data pointer and resets both counters.
        M.SetPointerArraySize(a, 0, -1);
        Assert.Equal((0, 0, 0), (a->m_pData, a->m_nSize, a->m_nMaxSize));
    }

    [Fact]
    public void InstructionArrayGrowthAndReset()
    {
        var g = New<CAtlRegExp>();
        var a = &g->m_Instructions;
        // The instruction array sits inside a CAtlRegExp and follows the same growth rules, here
        // with 4 as the first increment.
        Assert.True(M.SetInstructionArraySize(a, 3, 4));
        Assert.Equal(4, a->m_nMaxSize);
        ((CAtlRegExp.INSTRUCTION*)a->m_pData)[2] = new CAtlRegExp.INSTRUCTION { a = 5, b = 6 };
        // A size of 5 exceeds 4, so the stored increment 4 gives capacity 8 and slot 2 is carried
        // across. With increment 0 and a size of 9, the step is half of 8, giving 12.
        M.SetInstructionArraySize(a, 5, -1);
        Assert.Equal((8, 5, 6), (a->m_nMaxSize, a->m_nSize, ((CAtlRegExp.INSTRUCTION*)a->m_pData)[2].b));
        M.SetInstructionArraySize(a, 9, 0);
        Assert.Equal(12, a->m_nMaxSize);
        g->m_nCount = 3; g->m_n20 = 4; g->m_n24 = 5;
        // ResetInstructions empties the array and zeroes the three counters, while m_n28 becomes
        // 1.
        M.ResetInstructions(g);
        Assert.Equal((0, 0, 0), (a->m_pData, a->m_nSize, a->m_nMaxSize));
        Assert.Equal((0, 0, 0, 1), (g->m_nCount, g->m_n20, g->m_n24, g->m_n28));
    }

    [Fact]
    public void AllocateAlignedKeepsRawPointerBelow()
    {
        // For 1, 100 and 5000 bytes the pointer is 32-byte aligned, and the 4 bytes just below it
        // hold the raw pointer, which delete takes.
        foreach (uint n in new uint[] { 1, 100, 5000 })
        {
            var p = (byte*)M.AllocateAligned(n);
            long raw = *(int*)(p - 4);
            Assert.Equal(0, (long)p & 31);
            // The gap is at least the 4-byte slot and at most 4 plus 31 bytes of alignment
            // padding.
            Assert.InRange((long)p - raw, 4, 35);
            M.delete((void*)raw);
        }
        // Adding the 35 bytes of overhead to uint.MaxValue - 34 no longer fits in 32 bits, so the
        // request throws.
        Assert.Throws<InvalidOperationException>(() => M.AllocateAligned(uint.MaxValue - 34));
    }

    [Fact]
    public void AddCheckedThrowsOnOverflow()
    {
        Assert.Equal(7u, M.AddChecked(3, 4));
        // The sum may reach uint.MaxValue exactly; one more throws.
        Assert.Equal(uint.MaxValue, M.AddChecked(uint.MaxValue - 1, 1));
        Assert.ThrowsAny<Exception>(() => M.AddChecked(uint.MaxValue, 1));
    }

    [Fact]
    public void MemoryCopyCheckedErrorCodes()
    {
        var src = (byte*)M.@new(8);
        var dst = (byte*)M.@new(8);
        src[0] = 1; src[3] = 4;
        *M._errno() = 0;
        // A zero-length copy between nulls returns 0 and leaves errno at the 0 it was cleared to.
        Assert.Equal(0, M.MemoryCopyChecked(null, 0, null, 0));
        Assert.Equal(0, *M._errno());
        // A null destination, or a null source, returns 22 and also sets errno to 22.
        Assert.Equal((22, 22), (M.MemoryCopyChecked(null, 8, src, 4), *M._errno()));
        *M._errno() = 0;
        Assert.Equal((22, 22), (M.MemoryCopyChecked(dst, 8, null, 4), *M._errno()));
        // A 3-byte destination for a 4-byte copy returns 34 and leaves the destination's first
        // byte 0; with room for 4 bytes the copy lands.
        Assert.Equal((34, 34, 0), (M.MemoryCopyChecked(dst, 3, src, 4), *M._errno(), (int)dst[0]));
        Assert.Equal((0, 1, 4), (M.MemoryCopyChecked(dst, 4, src, 4), (int)dst[0], (int)dst[3]));
    }

    [Fact]
    public void FileBufPutBack()
    {
        // The filebuf starts with no FILE; setg points the get area at abc, with the next read at
        // c.
        var f = New<basic_filebuf>();
        var b = (std.basic_streambuf*)f;
        var buf = C("abc");
        M.basic_streambuf_setg(b, buf, buf + 2, buf + 3);
        Assert.Equal(-1, M.FileBufPutBackFail(f, 'x')); // no FILE, previous byte differs
        Assert.Equal((int)(buf + 2), b->_Gnext);
        // A character equal to the previous byte just steps the read position back: b sits before
        // c.
        Assert.Equal(((int)'b', (int)buf + 1), (M.FileBufPutBackFail(f, 'b'), b->_Gnext));
        // A value of -1 steps back without comparing and returns 0.
        Assert.Equal((0, (int)buf), (M.FileBufPutBackFail(f, -1), b->_Gnext));
        Assert.Equal(-1, M.FileBufPutBackFail(f, 'a')); // nothing before the first byte
        // Once _Myfile is non-zero, -1 is refused. A real character is stored in _Mychar, the get
        // area is pointed at that one byte at offset 60 in the filebuf, and the old bounds are
        // saved.
        f->_Myfile = 12345;
        Assert.Equal(-1, M.FileBufPutBackFail(f, -1));
        Assert.Equal(((int)'z', (int)'z'), (M.FileBufPutBackFail(f, 'z'), (int)f->_Mychar));
        Assert.Equal(((int)f + 60, (int)f + 60, (int)f + 61), (b->_Gfirst, b->_Gnext, b->_Gend));
        Assert.Equal(((int)buf, (int)buf + 3), (f->_Set_eback, f->_Set_egptr));
        // A second put-back while that one-byte area is in use is refused; restoring brings back
        // the saved abc bounds with the next read at the start.
        Assert.Equal(-1, M.FileBufPutBackFail(f, 'q'));
        M.FileBufRestoreBuffer(f);
        Assert.Equal(((int)buf, (int)buf, (int)buf + 3), (b->_Gfirst, b->_Gnext, b->_Gend));
    }

    [Fact]
    public void StructSizesAndOffsetsTheCodeReads()
    {
        // Upper bounds on struct sizes, plus an exact size for CSerialPortHandle, so code indexing
        // these objects by byte count stays inside them.
        Assert.InRange(sizeof(CAXWeatherStationView), 0, 6552);
        Assert.InRange(sizeof(CAXWeatherStationDoc), 0, 2208);
        Assert.InRange(sizeof(CAmverSeasGpsDoc), 0, 0x420);
        Assert.InRange(sizeof(CAmverSeasDoc), 0, 0x27c);
        Assert.InRange(sizeof(CSeasStatusBar), 0, 224);
        Assert.Equal(1052, sizeof(CSerialPortHandle));

        // The app object gets 0x400 bytes; each setter writes its own CString field, and the
        // joined text shows no field overlaps another.
        var app = (CAmverSeasApp*)M.@new(0x400);
        M.SetTransmissionQueueDirectory(app, A("q"));
        M.SetApplicationName(app, A("n"));
        M.SetClassName(app, A("c"));
        M.SetModuleVersion(app, A("v"));
        app->m_pTextMessageProvider = 1234;
        app->_Base.m_nFlags = 1;
        Assert.Equal("qncv", T(&app->m_sTransmissionQueueDirectory) + T(&app->m_sApplicationName)
            + T(&app->m_sClassName) + T(&app->m_sModuleVersion));
        Assert.Equal((1234, 1), ((int)M.GetTextMessageProvider(app), M.GetAppFlag1((CWinApp*)app)));

        var doc = (CAmverSeasDoc*)M.@new(0x27c);
        M.SetDirectory(doc, A("d"));
        M.SetDocumentModified((CDocument*)doc, 1);
        Assert.Equal(("d", 1), (T(&doc->m_sDirectory), doc->_Base.m_bModified));
        // m_sTransmissionLogDirectory must sit at byte 416, and m_hWnd at byte 32 in both CWnd and
        // the view, as other code reads these by fixed offset.
        Assert.Equal(416, Off(doc, &doc->m_sTransmissionLogDirectory));
        var w = New<CWnd>();
        var v = New<CAXWeatherStationView>();
        Assert.Equal((32, 32), (Off(w, &w->m_hWnd), Off(v, &v->m_hWnd)));
        var gps = New<CGpsData>();
        int one = 1;
        M.CGpsData_SetValid(gps, &one);
        Assert.Equal(1, gps->m_bValid);
    }

    static string T(void* p) => new string(M.CSimpleStringT_GetString((ATL.CSimpleStringT*)p));
    static int Off(void* o, void* f) => (int)((byte*)f - (byte*)o);
}
