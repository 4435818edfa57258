namespace Responses {
    using System;
    using ErrorLog;
    using FrameCoding;
    using Protocol;

    internal class ResponseFrame {
        private byte frameType;
        private byte command;
        private byte status;
        private short counter;
        private byte[] payload;
        private byte checksum;
        private byte[] DecodeFrame(byte[] frame, byte[] key) {
            FrameCodec.Decode(frame, 2, key);
            return (frame);
        }
        private long Parse(byte[] frame) {
            int offset;
            offset = 0;
            frameType = frame[offset++];
            command = frame[offset++];
            status = frame[offset++];
            Array.Copy(frame, offset, payload, 0,
                           payload.Length);
            offset += payload.Length;
            counter = BitConverter.ToInt16(frame, offset);
            offset += 2;
            checksum = frame[offset];
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        internal long Verify(FrameKind kind, byte[] frame,
                                  byte[] key) {
            byte[] decoded = DecodeFrame(frame, key);
            long result = Parse(decoded);
            if (result != 0)
                return (1);
        
            if (checksum != decoded[decoded.Length - 1]) {
                ErrorLogger.Record(ErrorLog.ErrorCode.error_authenticator);
                return (2);
            }
        
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        internal FrameKind FrameType() {
            return ((FrameKind) frameType);
        }
        internal byte Status() {
            return (status);
        }
        internal short Counter() {
            return (counter);
        }
        internal byte[] Payload() {
            return (payload);
        }
        public ResponseFrame() {
            payload = new byte[26];
        }
    }
}
