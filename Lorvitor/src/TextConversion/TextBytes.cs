namespace TextConversion {
    using System.Text;

    internal static class TextBytes {
        internal static byte[] GetBytes(string text) {
            return (Encoding.Default.GetBytes(text));
        }
    }
}
