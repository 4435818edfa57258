/*
 * Wraps one HID device path: Open obtains a Win32 handle and reads the device capabilities to
 * learn its report lengths, and the block methods exchange feature reports of that length. Reads
 * and writes open the device lazily through EnsureOpen, and each outcome is recorded in
 * ErrorLogger as well as returned as a small status code (0 means success). The reference count
 * and access level are only stored here and never drive opening or closing. Disposing closes the
 * handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ErrorLog;
using DeviceAccess;

namespace Lorvitor.Net.KeyDevice
{
    internal class KeySession : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Exceptions from Close are swallowed so that Dispose never throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                Close();
            }
            catch (Exception)
            {
            }
        }

        internal KeySession(string path, long idValue)
        {
            deviceHandle = NativeHid.NativeMethods.InvalidHandleValue;
            // Holds FrameCodec.KeyLength bytes; StoreData overwrites it in place rather than
            // replacing it.
            dataBuffer = new byte[FrameCoding.FrameCodec.KeyLength];
            devicePath = path;
            id = idValue;
        }

        internal long AddRef()
        {
            refCount = refCount + 1L;
            return refCount;
        }

        internal long Release()
        {
            refCount = refCount - 1L;
            // Clamps at zero, so extra Release calls cannot make the count negative.
            if (refCount < 0L) refCount = 0L;
            return refCount;
        }
        internal long Open()
        {
            // Creation disposition 3 is Win32 OPEN_EXISTING, so this only opens a device that is
            // already present at devicePath.
            deviceHandle = NativeHid.NativeMethods.CreateFile(devicePath, NativeHid.NativeMethods.GenericRead | NativeHid.NativeMethods.GenericWrite, NativeHid.NativeMethods.FileShareReadWrite, IntPtr.Zero, 3U, NativeHid.NativeMethods.NoFlags, IntPtr.Zero);
            if (deviceHandle == NativeHid.NativeMethods.InvalidHandleValue)
            {
                state = AccessLevel.None;
                ErrorLog.ErrorLogger.Record(ErrorCode.DeviceOpenFailed);
                return 1L;
            }
            // Returns 2 here without recording a code in ErrorLogger.
            if (!NativeHid.NativeMethods.HidD_GetPreparsedData(deviceHandle, out IntPtr preparsedData))
            {
                return 2L;
            }
            try
            {
                try
                {
                    NativeHid.NativeMethods.HidCapabilities caps;
                    NativeHid.NativeMethods.HidP_GetCaps(preparsedData, out caps);
                    // The three lengths stay 0 until this succeeds, so the block methods depend on
                    // a completed Open.
                    inputReportLength = (uint)caps.InputReportByteLength;
                    outputReportLength = (uint)caps.OutputReportByteLength;
                    featureReportLength = (uint)caps.FeatureReportByteLength;
                }
                catch (Exception)
                {
                    return 3L;
                }
            }
            finally
            {
                // The preparsed data is freed whether or not reading the capabilities threw.
                NativeHid.NativeMethods.HidD_FreePreparsedData(ref preparsedData);
            }
            // A successful open always sets the access level to Guest, replacing any earlier
            // level.
            state = AccessLevel.Guest;
            ErrorLog.ErrorLogger.Record(ErrorCode.Success);
            return 0L;
        }

        internal long Close()
        {
            // Close is idempotent: a second call finds the invalid handle and does nothing.
            if (deviceHandle != NativeHid.NativeMethods.InvalidHandleValue)
            {
                NativeHid.NativeMethods.CloseHandle(deviceHandle);
                deviceHandle = NativeHid.NativeMethods.InvalidHandleValue;
            }
            return 0L;
        }

        internal long ReadBlock(ref byte[] buffer)
        {
            if (0L != EnsureOpen())
            {
                ErrorLog.ErrorLogger.Record(ErrorCode.ReadDeviceNotReady);
                return 1L;
            }
            // Byte 0 of the report buffer carries the report ID and the payload follows it.
            byte[] array = new byte[256];
            for (int index = 0; index < 256; index++)
                array[index] = 0;
            // A GetFeature result other than ReadyFlag takes the copy path; a result equal to
            // ReadyFlag is recorded as ReadFailed.
            if (NativeHid.NativeMethods.ReadyFlag != NativeHid.NativeMethods.HidD_GetFeature(deviceHandle, array, GetBlockSize()))
            {
                // Copies payload bytes 1..n-1 into buffer[0..n-2], so the caller's buffer must
                // already hold at least n-1 bytes, since the resize comes after the copy.
                for (int index = 0; index < GetBlockSize() - 1U; ++index)
                    buffer[index] = array[index + 1];
                // Trims or grows the caller's buffer to the payload length; e.g. a 65-byte feature
                // report yields 64 bytes.
                Array.Resize(ref buffer, (int)GetBlockSize() - 1);
                ErrorLog.ErrorLogger.Record(ErrorCode.Success);
                return 0L;
            }
            else
            {
                ErrorLog.ErrorLogger.Record(ErrorCode.ReadFailed);
                return 2L;
            }

        }

        internal long WriteBlock(byte[] buffer)
        {
            byte[] array;
            int index1;
            int index2;
            if (0L != this.EnsureOpen())
            {
                ErrorLog.ErrorLogger.Record(ErrorCode.WriteDeviceNotReady);
                return 1L;
            }
            array = new byte[256];
            for (index1 = 0; index1 < 256; ++index1)
                array[index1] = 0;
            // Report ID 0 goes in front of the payload.
            array[0] = 0;
            // Sends exactly GetBlockSize()-1 bytes from buffer, so buffer must be at least that
            // long.
            for (index2 = 0; index2 < this.GetBlockSize() - 1U; ++index2)
            {
                array[index2 + 1] = buffer[index2];
            }
            // A SetFeature result equal to ReadyFlag is recorded as WriteFailed; any other result
            // counts as success.
            if (NativeHid.NativeMethods.ReadyFlag == NativeHid.NativeMethods.HidD_SetFeature(deviceHandle, array, GetBlockSize()))
            {
                ErrorLog.ErrorLogger.Record(ErrorCode.WriteFailed);
                return 2L;
            }
            ErrorLog.ErrorLogger.Record(ErrorCode.Success);
            return 0L;
        }

        internal void StoreData(byte[] data)
        {
            // Copies exactly dataBuffer.Length bytes, so data must hold at least KeyLength bytes.
            Array.Copy(data, dataBuffer, dataBuffer.Length);
        }

        private bool IsOpen()
        {
            return deviceHandle != NativeHid.NativeMethods.InvalidHandleValue;
        }

        private long EnsureOpen()
        {
            // Open is attempted only when no handle is held; a failed open maps to 1 for the
            // caller.
            if (!IsOpen() && 0L != Open())
                return 1L;
            return 0L;
        }

        
        internal uint GetOutputReportLength()
        {
            return outputReportLength;
        }

        
        internal uint GetInputReportLength()
        {
            return inputReportLength;
        }


        /// <summary>
        /// The block size is the feature report length, including the leading report-ID byte.
        /// </summary>
        internal uint GetBlockSize()
        {
            return featureReportLength;
        }

        
        internal string GetDevicePath()
        {
            return devicePath;
        }


        internal void SetDevicePath(string path)
        {
            devicePath = path;
        }

        
        internal long GetId()
        {
            return id;
        }

        
        /// <summary>
        /// Returns the internal array itself, so callers that change it change this session's data.
        /// </summary>
        internal byte[] GetDataBuffer()
        {
            return dataBuffer;
        }

        
        internal AccessLevel GetState()
        {
            return state;
        }


        internal void SetState(AccessLevel level)
        {
            state = level;
        }

        private uint inputReportLength;
        private uint outputReportLength;
        private uint featureReportLength;
        private long refCount;
        private IntPtr deviceHandle;
        private string devicePath;
        private long id;
        private AccessLevel state;
        private byte[] dataBuffer;
    }
}
