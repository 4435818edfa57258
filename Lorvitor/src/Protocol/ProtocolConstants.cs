namespace Protocol {
    internal class ProtocolConstants {
        internal const int KeyBytes = 32;
        internal const string GlobalMutexName =
            "Global\\{7A7EE245-9252-4aa0-8EE9-CB995FE5D77C}";
        internal const int SignalCode = 2341;
        internal const int MagicNumber = 27397;
        internal const int NonceLength = 16;
        internal const int DigestLength = 32;
        internal const int BlockLength = 8;
        internal const int IvLength = 16;
        internal const int TagLength = 16;
        internal const string MaxHexValueWide =
            "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
        internal const string MaxHexValueShort =
            "FFFFFFFFFFFFFFFF";
        internal const int SaltLength = 16;
        internal const int PadLength = 8;
        internal const string VersionTag = "LM-LORVITOR2-20071020";
        internal const byte DefaultFlag = 0X00;
        internal const int HeaderLength = 4;
        internal const int FooterLength = 8;
        internal const int DefaultTimeout = 5000;
    }
}
