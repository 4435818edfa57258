namespace Checksums {
    internal class XorChecksum {
        internal static byte ComputeChecksum(byte[] data, int length) {
            byte checksum;
            int index;
            checksum = 0;
            index = 0;
            while (index < length) {
                checksum ^= data[index];
                index++;
            }
        
            checksum = (byte) ~checksum;
            return (checksum);
        }
    }
}
