/*
 * A static facade over one shared DeviceController: each public call forwards its arguments and
 * returns the controller's long status code unchanged. The exception is opening a key, which turns
 * the user PIN into an MD5 digest of a fixed-size padded buffer and sends only that digest. Error
 * details are read back separately, from the ErrorLogger queue.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorvitor.Net.Apis
{
    public static class LorvitorAppApis
    {
        /// <summary>
        /// 获取错误码
        /// </summary>
        public static long LorvitorGetLastError()
        {
            return ErrorLog.ErrorLogger.GetFirst();
        }

        /// <summary>
        /// 获取所有加密狗句柄
        /// </summary>
        public static long LorvitorFind(uint appID, out long[] keyHandles, ref long keyNumber)
        {
            return controller.ReadReports(appID, out keyHandles, ref keyNumber);
        }

        /// <summary>
        /// 打开加密狗
        /// </summary>
        public static long LorvitorOpen(long keyHandle, string userPin)
        {
            // The PIN bytes come from Encoding.Default, so the digest depends on the runtime's
            // default encoding and must match how the key's PIN was set.
            var md5 = MD5.Create();
            var 用户明文字节 = Encoding.Default.GetBytes(userPin);
            // Pads with zero bytes, or truncates, to exactly 64 bytes before hashing; e.g. "1234"
            // hashes as 4 PIN bytes followed by 60 zeros, and characters past 64 bytes have no
            // effect.
            Array.Resize(ref 用户明文字节, 64);
            var pinHash = md5.ComputeHash(用户明文字节);
            return controller.WriteConfig(keyHandle, pinHash);
        }

        public static long LorvitorReadStorage(long keyHandle, byte[] pBuffer)
        {
            // Always reads through the controller with 0 as the second argument.
            return controller.ReadRecord(keyHandle, 0, pBuffer);
        }

        public static long LorvitorReadMem(long keyHandle, byte[] pBuffer)
        {
            return controller.ReadData(keyHandle, pBuffer);
        }

        public static long LorvitorWriteMem(long keyHandle, byte[] pBuffer)
        {
            return controller.WriteData(keyHandle, pBuffer);
        }

        public static long LorvitorClose(long keyHandle)
        {
            return controller.Reset(keyHandle);
        }

        /// <summary>
        /// One controller instance is shared by every call in the process, so any handle or state
        /// it keeps spans all callers.
        /// </summary>
        private static DeviceCommands.DeviceController controller =
            new DeviceCommands.DeviceController();
    }
}
