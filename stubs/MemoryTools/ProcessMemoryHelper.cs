// Stand-in for the library's table of hidden strings (device path pattern, messages, mutex
// names). The table is not part of this checkout and is not rebuilt: every index gives "".
namespace MemoryTools {
    internal static class ProcessMemoryHelper {
        internal static string DecodeStringAt(int index) {
            return (string.Empty);
        }
    }
}
