// Example: drives the program's library-like parts (shared memory, SQLite provider,
// ProjectPosition, serial port probe) from the command line; prints what their code computed.
// Build: dotnet build examples/Example (from the repository root)
// Run:   mono examples/Example/bin/Debug/net48/Example.exe COMMAND ARGS
//   shm-write NAME TEXT   (keeps the block open until Enter)   shm-read NAME
//   sql DBFILE QUERY      project LAT LON SPEED BEARING SECONDS   probe PATH
using System;
using System.Data;
using System.Globalization;
using System.Linq;

static unsafe class Example
{
    /// <summary>
    /// Allocates four bytes for the string object and assigns the .NET text into it. shm-write and
    /// probe read that text back as a null-terminated byte string through CSimpleStringT_GetString.
    /// </summary>
    static ATL.CStringT* Str(string s) { var p = (ATL.CStringT*)Module1.@new(4); Module1.CStringT_operator_assign(p, s); return p; }

    /// <summary>
    /// Every block this tool opens has size 256, which matches shm-write's limit of 255 bytes plus
    /// a terminating zero.
    /// </summary>
    static CSharedMemory* Shm(string name) => Module1.CSharedMemory_Construct(
        (CSharedMemory*)Module1.@new((uint)sizeof(CSharedMemory)), Str(name), 256);

    static int Main(string[] a)
    {
        var inv = CultureInfo.InvariantCulture;
        // With no arguments the switch sees an empty command. A known command with the wrong
        // argument count fails its when guard. Both cases fall through to the usage line.
        switch (a.Length > 0 ? a[0] : "")
        {
            case "shm-write" when a.Length == 3:
            {
                var m = Shm(a[1]);
                Module1.CSharedMemory_Create(m, 0);
                if (Module1.CSharedMemory_IsOpened(m) != 0)
                {
                    sbyte* t = Module1.CSimpleStringT_GetString((ATL.CSimpleStringT*)Str(a[2]));
                    uint n = 0;
                    while (t[n] != 0 && n < 255) n++;
                    // The word at offset 16 of the object is taken as the address to write to;
                    // shm-read reads its text through the same word.
                    Module1.memmove((void*)*(int*)((nint)m + 16), t, n);
                    *(sbyte*)(*(int*)((nint)m + 16) + n) = 0;
                }
                Console.WriteLine($"opened={Module1.CSharedMemory_IsOpened(m)} existed={Module1.CSharedMemory_AlreadyExisted(m)} error={*(int*)((nint)m + 40)}");
                Console.WriteLine("press Enter to close");
                // Waiting here keeps the block open, so a second process can run shm-read with the
                // same NAME before Close.
                Console.ReadLine();
                Module1.CSharedMemory_Close(m);
                return 0;
            }
            case "shm-read" when a.Length == 2:
            {
                var m = Shm(a[1]);
                Module1.CSharedMemory_Open(m, 1);
                if (Module1.CSharedMemory_IsOpened(m) != 0)
                    Console.WriteLine("text=" + new string((sbyte*)*(int*)((nint)m + 16)));
                else
                    Console.WriteLine($"not opened error={*(int*)((nint)m + 40)}");
                Module1.CSharedMemory_Close(m);
                return 0;
            }
            case "sql" when a.Length == 3:
            {
                var p = (CSQLiteDataProvider*)Module1.CTextMessageProvider_Construct(
                    (CTextMessageProvider*)Module1.@new((uint)sizeof(CTextMessageProvider)));
                Module1.CSQLiteDataProvider_DataProviderSetDataBaseFileName(p, a[1]);
                Console.WriteLine("available=" + Module1.CSQLiteDataProvider_DataProviderIsDataBaseFileAvailable(p));
                bool open = Module1.CSQLiteDataProvider_DataProviderOpenDataBase(p);
                Console.WriteLine("open=" + open + (open ? "" : " error=" + Module1.ErrorDescription_GetTarget((GcRoot*)p)));
                // The query is attempted even when the open returned false. Any exception it
                // throws prints its message and exits with 1.
                try
                {
                    DataTable t = Module1.CSQLiteDataProvider_DataProviderOpenAndQueryDataBase(p, a[2]);
                    Console.WriteLine("rows=" + t.Rows.Count);
                    foreach (DataRow r in t.Rows)
                        Console.WriteLine(string.Join("\t", r.ItemArray.Select(v => Convert.ToString(v, inv))));
                }
                catch (Exception x) { Console.WriteLine("error=" + x.Message); return 1; }
                return 0;
            }
            case "project" when a.Length == 6:
            {
                // Parses the five numbers in the invariant culture, in the order LAT LON SPEED
                // BEARING SECONDS, so the decimal separator is always a dot. A value that does not
                // parse throws out of Main.
                var d = a.Skip(1).Select(s => double.Parse(s, inv)).ToArray();
                double lat2, lon2;
                Module1.ProjectPosition(d[0], d[1], d[2], d[3], d[4], &lat2, &lon2);
                Console.WriteLine($"lat2={lat2.ToString(inv)} lon2={lon2.ToString(inv)}");
                return 0;
            }
            case "probe" when a.Length == 2:
                var e = Module1._FnDetect(Module1.CSimpleStringT_GetString((ATL.CSimpleStringT*)Str(a[1])));
                Console.WriteLine($"EPort={e} ({(int)e})");
                return 0;
        }
        // Reached for an unknown command or a wrong argument count. Exit code 2 keeps usage errors
        // apart from the sql failure code 1.
        Console.Error.WriteLine("usage: shm-write NAME TEXT | shm-read NAME | sql DBFILE QUERY | project LAT LON SPEED BEARING SECONDS | probe PATH");
        return 2;
    }
}
