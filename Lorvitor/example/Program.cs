using System;
using System.Threading;
using Lorvitor.Net.Apis;

namespace Lorvitor.Example
{
    /// <summary>
    /// Uses the key library as a caller would, over the key stand-in in stubs/keydevice.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            long count = 0;
            long[] handles;

            // Every find enumerates the keys anew and drops the handles of the find before it.
            long result = LorvitorAppApis.LorvitorFind(0x0000BEEF, out handles, ref count);
            Console.WriteLine("find app ID 0x0000BEEF: result " + result + ", " + count + " keys, error " + LorvitorAppApis.LorvitorGetLastError());

            result = LorvitorAppApis.LorvitorFind(0x00001001, out handles, ref count);
            Console.WriteLine("find app ID 0x00001001: result " + result + ", " + count + " keys: " + string.Join(", ", handles));
            if (count == 0)
                return;

            long key = handles[0];
            Report("open with PIN 1234", LorvitorAppApis.LorvitorOpen(key, "1234"));
            Report("read storage", LorvitorAppApis.LorvitorReadStorage(key, new byte[16]));
            Report("read memory", LorvitorAppApis.LorvitorReadMem(key, new byte[8]));
            Report("write memory, 4 bytes", LorvitorAppApis.LorvitorWriteMem(key, new byte[] { 1, 2, 3, 4 }));
            Report("write memory, 9 bytes", LorvitorAppApis.LorvitorWriteMem(key, new byte[9]));
            Report("close", LorvitorAppApis.LorvitorClose(key));

            Console.WriteLine("waiting 6 s for the keep-alive poll");
            Thread.Sleep(6000);
        }

        private static void Report(string what, long result)
        {
            Console.WriteLine(what + ": result " + result + ", error " + LorvitorAppApis.LorvitorGetLastError());
        }
    }
}
