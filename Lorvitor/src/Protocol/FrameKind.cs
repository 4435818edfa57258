namespace Protocol {
    /// <summary>
    /// First byte of a frame: a handshake frame is coded with the zero key, a session frame with the
    /// session key that OpenSession handed out.
    /// </summary>
    internal enum FrameKind : byte {
        Handshake = 0x01,
        Session = 0x02,
    }
}
