namespace Framing {
    using System;
    using System.Security.Cryptography;
    using Checksums;
    using ErrorLog;
    using FrameCoding;
    using Protocol;
    using Responses;

    internal class RequestFrame {
        private byte frameType;
        private byte command;
        private byte sequence;
        private short sessionId;
        private short counter;
        private byte[] data;
        private byte checksum;
        internal byte[] Encode(FrameKind kind,
                                    HidCommand hidCommand, byte sequenceNumber,
                                    byte[] payload, byte[] key) {
            byte[] randomBytes;
            byte[] frame;
            frameType = Convert.ToByte(kind);
            command = Convert.ToByte(hidCommand);
            sequence = sequenceNumber;
            randomBytes = new byte[4];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create()) {
                random.GetBytes(randomBytes);
            }
            sessionId = BitConverter.ToInt16(randomBytes, 0);
            counter = BitConverter.ToInt16(randomBytes, 2);
            if (payload != null)
                Array.Copy(payload, data, payload.Length);
        
            frame = BuildFrame();
            checksum =
                XorChecksum.ComputeChecksum(frame, (frame.Length - 1));
            return (EncodeFrame(key));
        }
        internal long Validate(ResponseFrame response) {
            if (response.FrameType() != FrameType()) {
                ErrorLogger.Record(ErrorLog.ErrorCode.error_authority);
                return (1);
            }
        
            if (Counter() != response.Counter()) {
                ErrorLogger.Record(ErrorLog.ErrorCode.error_data);
                return (4);
            }
        
            if (response.Status() != 0) {
                RecordDeviceError(response.Status());
                return (5);
            }
        
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        private void RecordDeviceError(byte code) {
            Responses.ErrorCode deviceError;
            deviceError = (Responses.ErrorCode) code;
            switch (deviceError) {
              case Responses.ErrorCode.PROC_ERROR_BUSY:
                ErrorLogger.Record(ErrorLog.ErrorCode.busy);
                break;
              case Responses.ErrorCode.PROC_ERROR_BAD_MODE:
                ErrorLogger.Record(ErrorLog.ErrorCode.bad_mode);
                break;
              case Responses.ErrorCode.PROC_ERROR_BAD_INT_VALUE:
                ErrorLogger.Record(ErrorLog.ErrorCode.int_value);
                break;
              case Responses.ErrorCode.PROC_ERROR_TOO_FEW_PARAMS:
                ErrorLogger.Record(ErrorLog.ErrorCode.few_params);
                break;
              case Responses.ErrorCode.PROC_ERROR_TOO_MANY_PARAMS:
                ErrorLogger.Record(ErrorLog.ErrorCode.many_params);
                break;
              case Responses.ErrorCode.PROC_ERROR_FILE_NOT_FOUND:
                ErrorLogger.Record(ErrorLog.ErrorCode.file_not_found);
                break;
              case Responses.ErrorCode.PROC_ERROR_CANT_CREATE_FILE:
                ErrorLogger.Record(ErrorLog.ErrorCode.create_file);
                break;
              case (Responses.ErrorCode) 128:
                ErrorLogger.Record(ErrorLog.ErrorCode.un_def_client_ack);
                break;
              default:
                ErrorLogger.Record(ErrorLog.ErrorCode.un_def_error_ack);
                break;
            }
        
        }
        private byte[] BuildFrame() {
            byte[] frame;
            int offset;
            frame = new byte[256];
            offset = 0;
            frame[offset++] = frameType;
            frame[offset++] = command;
            Array.Copy(data, 0, frame, offset,
                           data.Length);
            offset += data.Length;
            {
                byte[] counterBytes =
                    BitConverter.GetBytes(counter);
                Array.Copy(counterBytes, 0, frame, offset, counterBytes.Length);
                offset += 2;
            }
            frame[offset] = checksum;
            Array.Resize(ref frame, offset + 1);
            return (frame);
        }
        private byte[] EncodeFrame(byte[] key) {
            byte[] frame =
                BuildFrame();
            FrameCodec.Encode(frame, 2, key);
            return (frame);
        }
        internal FrameKind FrameType() {
            return ((FrameKind) frameType);
        }
        internal byte Command() {
            return (command);
        }
        internal byte Sequence() {
            return (sequence);
        }
        internal short Counter() {
            return (counter);
        }
        internal short SessionId() {
            return (sessionId);
        }
        public RequestFrame() {
            data = new byte[27];
        }
    }
}
