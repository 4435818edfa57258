namespace DeviceAccess {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using ErrorLog;
    using MemoryTools;
    using NativeHid;
    using Lorvitor.Net.KeyDevice;

    internal class DeviceCache {
        private List<KeySession> sessions;
        internal long ScanEntries(uint vendorId, uint productId, out long[] ids) {
            string pattern;
            Guid classGuid;
            IntPtr deviceInfoSet;
            int index;
            long nextId;
            ids = null;
            pattern = string.Format(ProcessMemoryHelper.DecodeStringAt(0),
                                   vendorId, productId);
            classGuid = NativeMethods.HidClassGuid();
            deviceInfoSet = NativeMethods.SetupDiGetClassDevs(ref classGuid, null, IntPtr.Zero, 18);
            try {
                sessions.Clear();
                NativeMethods.DeviceInterfaceData interfaceData;
                interfaceData = new NativeMethods.DeviceInterfaceData();
                interfaceData.Size = Marshal.SizeOf(interfaceData);
                index = 0;
                nextId = Environment.TickCount;
                while (NativeMethods.SetupDiEnumDeviceInterfaces(deviceInfoSet, 0, ref classGuid,
                                             (uint) index, ref interfaceData)) {
                    string path;
                    path = GetInterfacePath(deviceInfoSet, ref interfaceData);
                    if (path != null && path.IndexOf(pattern) >= 0) {
                        KeySession session = new KeySession(path, nextId++);
                        sessions.Add(session);
                    }
                    
                    index++;
                }
            } catch (Exception error) {
                throw new ApplicationException(ProcessMemoryHelper.DecodeStringAt(46) +
                                                  Marshal.GetLastWin32Error(),
                                              error);
            } finally {
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
            if (sessions.Count > 0) {
                ids = new long[sessions.Count];
                int position;
                position = 0;
                foreach (KeySession session in sessions)
                    ids[position++] = session.GetId();
            }
        
            return (sessions.Count);
        }
        internal void RemoveEntry(long id) {
            KeySession session;
            session = FindSession(id);
            if (session == null) {
                ErrorLogger.Record(ErrorLog.ErrorCode.invalid_handle);
                return;
            }
            session.Close();
            sessions.Remove(session);
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
        
        }
        internal long CloseAll() {
            foreach (KeySession session in sessions)
                session.Close();

            sessions.Clear();
            return 0;
        }
        internal long WriteThenRead(long id,
                                  byte[] request,
                                  ref byte[] response,
                                  int delay) {
            KeySession session;
            session = FindSession(id);
            if (session == null) {
                ErrorLogger.Record(ErrorLog.ErrorCode.invalid_handle);
                return (1);
            }
            if (0 != session.WriteBlock(request)) {
                ErrorLogger.Record(ErrorLog.ErrorCode.failed_sending);
                return (1);
            }
        
            if (delay > 0)
                System.Threading.Thread.Sleep(delay);
            if (0 != session.ReadBlock(ref response)) {
                ErrorLogger.Record(ErrorLog.ErrorCode.failed_receiving);
                return (2);
            }
        
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        internal long Write(long id, byte[] data) {
            KeySession session;
            session = FindSession(id);
            if (session == null) {
                ErrorLogger.Record(ErrorLog.ErrorCode.invalid_handle);
                return (1);
            }
        
            session.StoreData(data);
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        internal byte[] Read(long id) {
            KeySession session;
            session = FindSession(id);
            if (session == null) {
                ErrorLogger.Record(ErrorLog.ErrorCode.invalid_handle);
                return (null);
            }
        
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (session.GetDataBuffer());
        }
        internal long SetAccessLevel(long id,
                                  DeviceAccess.AccessLevel level) {
            KeySession session;
            session = FindSession(id);
            if (session == null) {
                ErrorLogger.Record(ErrorLog.ErrorCode.invalid_handle);
                return (1);
            }
        
            session.SetState(level);
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        internal long CheckAccessLevel(long id, DeviceAccess.AccessLevel level) {
            KeySession session = FindSession(id);
            if (session == null) {
                ErrorLogger.Record(ErrorLog.ErrorCode.invalid_handle);
                return (1);
            }
            if (level < session.GetState()) {
                ErrorLogger.Record(ErrorLog.ErrorCode.no_multiple_connection);
                return (2);
            }
        
            ErrorLogger.Record(ErrorLog.ErrorCode.success);
            return (0);
        }
        internal long GetIdAt(int index) {
            if (index < sessions.Count)
                return (sessions[index].GetId());

            return (0);
        
        }
        private string GetInterfacePath(IntPtr deviceInfoSet,
                                   ref NativeMethods.DeviceInterfaceData interfaceData) {
            uint requiredSize = 0;
            if (!NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, IntPtr.Zero,
                                                                0, ref requiredSize, IntPtr.Zero)) {
                NativeMethods.DeviceInterfaceDetail detail;
                detail = new NativeMethods.DeviceInterfaceDetail();
                if (IntPtr.Size == 8)
                    detail.Size = 8;
                else
                    detail.Size = 5;
                if (NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, ref detail,
                                                                   requiredSize, ref requiredSize, IntPtr.Zero))
                    return (detail.DevicePath);
            }
            return (null);
        }
        private KeySession FindSession(long id) {
            foreach (KeySession session in sessions)
                if (session.GetId() == id)
                    return (session);


            return (null);
        }
        internal int EntryCount() {
            return (sessions.Count);
        }
        public DeviceCache() {
            sessions = new List<KeySession>();
        }
    }
}
