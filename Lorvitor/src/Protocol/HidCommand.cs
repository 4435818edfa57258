namespace Protocol {
    /// <summary>
    /// Command byte of a request frame; the key answers with the same byte.
    /// </summary>
    internal enum HidCommand : byte {
        OpenSession = 0x01,
        ReadValue = 0x02,
        KeepAlive = 0x03,
        Reset = 0x04,
        WriteConfig = 0x05,
        WriteKey = 0x06,
        WriteChallenge = 0x07,
        WriteResponse = 0x08,
        ReadData = 0x09,
        WriteData = 0x0A,
        ReadRecord = 0x0B,
        WriteRecord = 0x0C,
        ReadInfo = 0x0D,
    }
}
