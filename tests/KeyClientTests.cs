using System;
using System.Threading;
using Checksums;
using ErrorLog;
using FrameCoding;
using Framing;
using Lorvitor.Net.Apis;
using Lorvitor.Net.KeyDevice;
using Protocol;
using Responses;
using Xunit;
using DeviceStatus = Responses.ErrorCode;
using ErrorCode = ErrorLog.ErrorCode;

namespace Tests
{
	/// <summary>
	/// The key client through LorvitorAppApis over the key stand-in (keys.txt: two keys with app ID
	/// 0x1001, one with 0x2002), then the frame and error rules that its jobs rest on.
	/// </summary>
	public class KeyClientTests
	{
		private static long FindKey()
		{
			long count = 0;
			long[] handles;
			LorvitorAppApis.LorvitorFind(0x1001, out handles, ref count);
			return handles[0];
		}

		[Fact]
		public void FindReturnsTheKeysOfOneAppId()
		{
			long count = 0;
			long[] handles;
			Assert.Equal(0, LorvitorAppApis.LorvitorFind(0x1001, out handles, ref count));
			Assert.Equal(2, count);
			Assert.NotEqual(handles[0], handles[1]);
			Assert.Equal(0, LorvitorAppApis.LorvitorFind(0x2002, out handles, ref count));
			Assert.Single(handles);
			Assert.Equal(1, LorvitorAppApis.LorvitorFind(0xBEEF, out handles, ref count));
			Assert.Equal(0, count);
			Assert.Equal((long)ErrorCode.DeviceNotFound, LorvitorAppApis.LorvitorGetLastError());
		}

		[Fact]
		public void OpenIsRefusedAndKeepsTheKeyLocked()
		{
			long key = FindKey();
			Assert.Equal(1, LorvitorAppApis.LorvitorOpen(key, "1234"));
			Assert.Equal(2, LorvitorAppApis.LorvitorReadMem(key, new byte[8]));
			Assert.Equal((long)ErrorCode.no_multiple_connection, LorvitorAppApis.LorvitorGetLastError());
		}

		[Fact]
		public void ReadStorageIsRefusedBehindThePin()
		{
			long key = FindKey();
			LorvitorAppApis.LorvitorOpen(key, "1234");
			Assert.Equal(2, LorvitorAppApis.LorvitorReadStorage(key, new byte[16]));
			Assert.Equal((long)ErrorCode.no_multiple_connection, LorvitorAppApis.LorvitorGetLastError());
		}

		[Fact]
		public void ReadMemIsRefusedBeforeAnyOpen()
		{
			Assert.Equal(2, LorvitorAppApis.LorvitorReadMem(FindKey(), new byte[8]));
			Assert.Equal((long)ErrorCode.no_multiple_connection, LorvitorAppApis.LorvitorGetLastError());
		}

		[Fact]
		public void WriteMemChecksTheLengthBeforeThePin()
		{
			long key = FindKey();
			Assert.Equal(2, LorvitorAppApis.LorvitorWriteMem(key, new byte[4]));
			key = FindKey();
			Assert.Equal(1, LorvitorAppApis.LorvitorWriteMem(key, new byte[9]));
			Assert.Equal((long)ErrorCode.InvalidLength, LorvitorAppApis.LorvitorGetLastError());
		}

		[Fact]
		public void CloseResetsAFoundKeyOnly()
		{
			long key = FindKey();
			Assert.Equal(0, LorvitorAppApis.LorvitorClose(key));
			Assert.Equal(1, LorvitorAppApis.LorvitorClose(key + 100));
			Assert.Equal((long)ErrorCode.invalid_handle, LorvitorAppApis.LorvitorGetLastError());

			// A closed session opens its key again for the next transfer.
			KeySession session = new KeySession(@"\\?\hid#vid_0925&pid_6b05#7&2a41c0de&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}", 1);
			Assert.Equal(0, session.Open());
			session.Close();
			Assert.Equal(0, session.WriteBlock(new byte[32]));
		}

		[Fact]
		public void KeepAlivePollExchangesWithTheFoundKeys()
		{
			LorvitorAppApis.LorvitorWriteMem(FindKey(), new byte[9]);
			Assert.NotEqual(0, LorvitorAppApis.LorvitorGetLastError());
			// The poll runs every 5 s; its exchange with each key ends in success, which clears the error.
			Thread.Sleep(5500);
			Assert.Equal(0, LorvitorAppApis.LorvitorGetLastError());
		}

		[Fact]
		public void RequestFrameDecodesToItsFieldsAndChecksum()
		{
			byte[] key = { 0x11, 0x22, 0x33, 0x44 };
			RequestFrame request = new RequestFrame();
			byte[] frame = request.Encode(FrameKind.Session, HidCommand.WriteData, 0, new byte[] { 9, 8, 7 }, key);
			Assert.Equal(32, frame.Length);
			Assert.NotEqual(9, frame[2]);
			FrameCodec.Decode(frame, 2, key);
			Assert.Equal(new byte[] { (byte)FrameKind.Session, (byte)HidCommand.WriteData, 9, 8, 7, 0 }, frame[0..6]);
			Assert.Equal(request.Counter(), BitConverter.ToInt16(frame, 29));
			Assert.Equal(XorChecksum.ComputeChecksum(frame, 31), frame[31]);
			Assert.Equal(0xFC, XorChecksum.ComputeChecksum(new byte[] { 0x01, 0x02, 0xFF }, 2));
		}

		private static ResponseFrame Reply(FrameKind kind, int counter, byte status, byte[] key)
		{
			byte[] frame = new byte[32];
			frame[0] = (byte)kind;
			frame[2] = status;
			BitConverter.GetBytes((short)counter).CopyTo(frame, 29);
			FrameCodec.Encode(frame, 2, key);
			ResponseFrame reply = new ResponseFrame();
			reply.Verify(kind, frame, key);
			return reply;
		}

		[Fact]
		public void ValidateRejectsWrongKindWrongCounterAndDeviceErrors()
		{
			byte[] key = { 5, 6, 7, 8 };
			RequestFrame request = new RequestFrame();
			request.Encode(FrameKind.Session, HidCommand.ReadValue, 0, null, key);

			Assert.Equal(1, request.Validate(Reply(FrameKind.Handshake, request.Counter(), 0, key)));
			Assert.Equal((long)ErrorCode.error_authority, ErrorLogger.GetFirst());
			Assert.Equal(4, request.Validate(Reply(FrameKind.Session, request.Counter() + 1, 0, key)));
			Assert.Equal((long)ErrorCode.error_data, ErrorLogger.GetFirst());
			Assert.Equal(5, request.Validate(Reply(FrameKind.Session, request.Counter(), (byte)DeviceStatus.PROC_ERROR_BUSY, key)));
			Assert.Equal((long)ErrorCode.busy, ErrorLogger.GetFirst());
			Assert.Equal(5, request.Validate(Reply(FrameKind.Session, request.Counter(), 128, key)));
			Assert.Equal((long)ErrorCode.un_def_client_ack, ErrorLogger.GetFirst());
			Assert.Equal(5, request.Validate(Reply(FrameKind.Session, request.Counter(), 99, key)));
			Assert.Equal((long)ErrorCode.un_def_error_ack, ErrorLogger.GetFirst());
			Assert.Equal(0, request.Validate(Reply(FrameKind.Session, request.Counter(), 0, key)));
		}

		[Fact]
		public void ErrorLoggerKeepsTheFirstErrorUntilASuccess()
		{
			ErrorLogger.Record(ErrorCode.Success);
			ErrorLogger.Record(ErrorCode.busy);
			ErrorLogger.Record(ErrorCode.bad_mode);
			Assert.Equal((long)ErrorCode.busy, LorvitorAppApis.LorvitorGetLastError());
			ErrorLogger.Record(ErrorCode.NoError);
			Assert.Equal(0, LorvitorAppApis.LorvitorGetLastError());
		}
	}
}
