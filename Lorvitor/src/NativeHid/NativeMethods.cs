using System;
using System.Runtime.InteropServices;

namespace NativeHid
{
  class NativeMethods
  {
    public const int RetryStatusCode = 537;
    public const int MaxBufferSize = 0x8000;
    public const int ExtendedFlags = 0x8000 + 4;
    public const int CreateAlways = 2;
    public const int BufferSize16 = 16;
    public const int TruncateExisting = 5;
    public const int NoFlags = 0;
    public const uint DigcfDefault = 1;
    public const uint DigcfPresent = 2;
    public const uint DigcfAllClasses = 4;
    public const uint DigcfProfile = 8;
    public const uint GenericRead = 0x80000000;
    public const uint GenericWrite = 0x40000000;
    public const uint FileShareWrite = 0x00000002;
    public const uint FileShareRead = 0x00000001;
    public const uint OverlappedFlag = 0x40000000;
    public const uint FileShareReadWrite = 3;
    public const uint FileShareDelete = 4;
    public const uint ErrorIoPending = 997;
    public const uint InfiniteWait = 0xffffffff;

    private const int DeviceTypeInterface = 5;

    public static IntPtr NullHandle = IntPtr.Zero;
    public static IntPtr InvalidHandleValue = new IntPtr( -1 );

    [StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode )]
    internal class DeviceNotifyParams
    {
      public int Size;
      public int DeviceType;
      public int Reserved;
      public Guid ClassGuid;
      [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
      public string Name;
    }

    [DllImport( "hid.dll", SetLastError = true )]
    internal static extern void HidD_GetHidGuid( out Guid hidGuid );

    [DllImport( "setupapi.dll", SetLastError = true )]
    internal static extern IntPtr SetupDiGetClassDevs( ref Guid classGuid, [MarshalAs( UnmanagedType.LPStr )] string enumerator, IntPtr parentWindow, uint flags );

    [DllImport( "setupapi.dll", SetLastError = true )]
    internal static extern int SetupDiDestroyDeviceInfoList( IntPtr deviceInfoSet );

    [DllImport( "setupapi.dll", SetLastError = true )]
    internal static extern bool SetupDiEnumDeviceInterfaces( IntPtr deviceInfoSet, uint deviceInfoData, ref Guid interfaceClassGuid, uint memberIndex, ref DeviceInterfaceData interfaceData );

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    internal struct TransferBlock
    {
      public uint Offset;
      public uint OffsetHigh;
      public uint Length;
      public uint Flags;
      public IntPtr Handle;
    }

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    internal struct DeviceInterfaceData
    {
      public int Size;
      public Guid InterfaceClassGuid;
      public int Flags;
      public IntPtr Reserved;
    }

    [DllImport( "setupapi.dll", SetLastError = true )]
    internal static extern bool SetupDiGetDeviceInterfaceDetail( IntPtr deviceInfoSet, ref DeviceInterfaceData interfaceData, IntPtr detail, uint detailSize, ref uint requiredSize, IntPtr deviceInfoData );

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    internal struct DeviceInterfaceDetail
    {
      public int Size;
      [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 256 )]
      public string DevicePath;
    }

    [DllImport( "setupapi.dll", SetLastError = true )]
    internal static extern bool SetupDiGetDeviceInterfaceDetail( IntPtr deviceInfoSet, ref DeviceInterfaceData interfaceData, ref DeviceInterfaceDetail detail, uint detailSize, ref uint requiredSize, IntPtr deviceInfoData );

    [DllImport( "user32.dll", SetLastError = true )]
    internal static extern IntPtr RegisterDeviceNotification( IntPtr recipient, DeviceNotifyParams notifyParams, uint flags );

    [DllImport( "user32.dll", SetLastError = true )]
    internal static extern bool UnregisterDeviceNotification( IntPtr handle );

    public static int ActiveFlag = 1;
    public static int ReadyFlag = 0;

    internal static IntPtr RegisterDeviceInterface( IntPtr recipient, Guid classGuid )
    {
      DeviceNotifyParams notifyParams = new DeviceNotifyParams();

      notifyParams.Size = Marshal.SizeOf( notifyParams );
      notifyParams.ClassGuid = classGuid;
      notifyParams.DeviceType = DeviceTypeInterface;
      notifyParams.Reserved = 0;

      return NativeMethods.RegisterDeviceNotification( recipient, notifyParams, 0u );
    }

    internal static bool UnregisterDeviceInterface( IntPtr handle )
    {
      return NativeMethods.UnregisterDeviceNotification( handle );
    }

    [DllImport( "hid.dll", SetLastError = true )]
    internal static extern bool HidD_GetPreparsedData( IntPtr deviceHandle, out IntPtr preparsedData );

    [DllImport( "hid.dll", SetLastError = true )]
    internal static extern bool HidD_FreePreparsedData( ref IntPtr preparsedData );

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    internal struct HidCapabilities
    {
      public Int16 Usage;
      public Int16 UsagePage;
      public Int16 InputReportByteLength;
      public Int16 OutputReportByteLength;
      public Int16 FeatureReportByteLength;
      [MarshalAs( UnmanagedType.ByValArray, SizeConst = 17 )]
      public Int16[] Reserved;
      public Int16 NumberLinkCollectionNodes;
      public Int16 NumberInputButtonCaps;
      public Int16 NumberInputValueCaps;
      public Int16 NumberInputDataIndices;
      public Int16 NumberOutputButtonCaps;
      public Int16 NumberOutputValueCaps;
      public Int16 NumberOutputDataIndices;
      public Int16 NumberFeatureButtonCaps;
      public Int16 NumberFeatureValueCaps;
      public Int16 NumberFeatureDataIndices;
    }

    [DllImport( "hid.dll", SetLastError = true )]
    internal static extern Int32 HidP_GetCaps( IntPtr preparsedData, out HidCapabilities caps );

    [DllImport( "hid.dll", SetLastError = true )]
    internal static extern int HidD_SetFeature( IntPtr deviceHandle, byte[] report, uint reportLength );

    [DllImport( "hid.dll", SetLastError = true )]
    internal static extern int HidD_GetFeature( IntPtr deviceHandle, byte[] report, uint reportLength );

    [DllImport( "kernel32.dll", SetLastError = true )]
    internal static extern IntPtr CreateFile( [MarshalAs( UnmanagedType.LPStr )] string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile );

    [DllImport( "kernel32.dll", SetLastError = true )]
    internal static extern Int32 CloseHandle( IntPtr handle );

    internal static Guid HidClassGuid()
    {
      Guid hidGuid;

      NativeMethods.HidD_GetHidGuid( out hidGuid );
      return hidGuid;
    }
  }
}
