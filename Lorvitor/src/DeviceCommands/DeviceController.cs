using System;
using System.Threading;

namespace DeviceCommands
{
  class DeviceController
  {
    private static DeviceBridge.DeviceMonitor monitor = new DeviceBridge.DeviceMonitor();
    private static TimerCallback pollCallback = new TimerCallback( monitor.PollDevices );
    private static Timer pollTimer = new Timer( pollCallback, null, 5000, 5000 );

    internal long ReadReports( uint expectedValue, out long[] ids, ref long count )
    {
      return DeviceController.monitor.EnumerateReports( 0x0925, 0x6B05, expectedValue, out ids, ref count );
    }

    internal long WriteConfig( long id, byte[] data )
    {
      byte[] buffer = new byte[ 8 ];

      Array.Copy( data, buffer, buffer.Length );

      if ( 0 != DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.WriteConfig, 0, buffer, null ) )
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Locked );
        return 1L;
      }
      else
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Unlocked );
        return 0L;
      }
    }

    internal long Reset( long id )
    {
      if ( 0 != DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.Reset, 0, null, null ) )
        return 1L;
      else
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Locked );
        return 0L;
      }
    }

    internal long WriteKey( long id, byte[] data )
    {
      byte[] buffer = new byte[ 8 ];

      Array.Copy( data, buffer, data.Length );

      if ( 0 != DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.WriteKey, 0, buffer, null ) )
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Locked );
        return 1L;
      }
      else
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Unlocked );
        return 0L;
      }
    }

    internal long WriteChallenge( long id, byte[] data )
    {
      byte[] buffer = new byte[ 8 ];

      Array.Copy( data, buffer, data.Length );

      if ( 0 != DeviceController.monitor.CheckState( id, DeviceAccess.AccessLevel.Unlocked ) )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.AccessDenied );
        return 1L;
      }

      if ( 0 != DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.WriteChallenge, 0, buffer, null ) )
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Locked );
        return 2L;
      }
      else
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.NoError );
        return 0L;
      }
    }

    internal long WriteResponse( long id, byte[] data )
    {
      byte[] buffer = new byte[ 8 ];

      Array.Copy( data, buffer, data.Length );
      if ( 0 != DeviceController.monitor.CheckState( id, DeviceAccess.AccessLevel.Unlocked ) )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.AccessDenied );
        return 1L;
      }

      if ( 0 != DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.WriteResponse, 0, buffer, null ) )
      {
        DeviceController.monitor.SetState( id, DeviceAccess.AccessLevel.Locked );
        return 2L;
      }
      else
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.NoError );
        return 0L;
      }
    }

    internal long WriteData( long id, byte[] data )
    {
      if ( data.Length > 8 )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.InvalidLength );
        return 1L;
      }

      if ( 0 != DeviceController.monitor.CheckState( id, DeviceAccess.AccessLevel.Unlocked ) )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.AccessDenied );
        return 2L;
      }

      return DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.WriteData, 0, data, null );
    }

    internal long ReadData( long id, byte[] data )
    {
      if ( data.Length > 8 )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.InvalidLength );
        return 1L;
      }

      if ( 0 != DeviceController.monitor.CheckState( id, DeviceAccess.AccessLevel.Unlocked ) )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.AccessDenied );
        return 2L;
      }

      return DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.ReadData, 0, null, data );
    }

    internal long WriteRecord( long id, byte index, byte[] data )
    {
      if ( data.Length > 16 )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.InvalidLength );
        return 1L;
      }

      if ( 0 != DeviceController.monitor.CheckState( id, DeviceAccess.AccessLevel.Unlocked ) )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.AccessDenied );
        return 2L;
      }

      return DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.WriteRecord, index, data, null );
    }

    internal long ReadRecord( long id, byte index, byte[] data )
    {
      if ( data.Length > 16 )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.InvalidLength );
        return 1L;
      }

      if ( 0 != DeviceController.monitor.CheckState( id, DeviceAccess.AccessLevel.Unlocked ) )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.AccessDenied );
        return 2L;
      }

      return DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.ReadRecord, index, null, data );
    }

    internal long ReadInfo( long id, ref long first, ref long fourth, ref long second, ref long third )
    {
      byte[] response = new byte[ 16 ];

      if ( 0 != DeviceController.monitor.ExchangeCommand( id, Protocol.HidCommand.ReadInfo, 0, null, response ) )
        return 1;

      first = BitConverter.ToInt16( response, 0 );
      second = BitConverter.ToInt16( response, 2 );
      third = BitConverter.ToInt16( response, 8 );
      fourth = BitConverter.ToInt16( response, 10 );

      return 0;
    }
  }
}
