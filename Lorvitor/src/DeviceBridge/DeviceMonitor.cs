using System;
using System.Threading;

namespace DeviceBridge
{
  class DeviceMonitor
  {
    DeviceAccess.DeviceCache deviceCache = new DeviceAccess.DeviceCache();

    internal void PollDevices( object state )
    {
      int count, index;
      long id;

      lock ( this.deviceCache )
        try
        {
          count = this.deviceCache.EntryCount();

          for ( index = 0; index < count; index++ )
          {
            id = this.deviceCache.GetIdAt( index );
            this.RequestStatus( id );
          }
        }
        catch ( Exception )
        {
        }
    }

    internal long EnumerateReports( uint vendorId, uint productId, uint expectedValue, out long[] ids, ref long count )
    {
      long[] found;
      long total;
      int index;

      found = null;
      ids = new long[ 8 ];

      total = this.deviceCache.ScanEntries( vendorId, productId, out found );
      count = 0;

      for ( index = 0; index < total; index++ )
      {
        uint value = 0u;
        long result = this.ReadValue( found[index], ref value );

        if ( result == 0 && value == expectedValue )
          ids[count++] = found[index];
        else
          this.deviceCache.RemoveEntry( found[index] );
      }

      Array.Resize( ref ids, ( int )count );
      if ( count == 0 )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.DeviceNotFound );
        return 1L;
      }

      ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.NoError );
      return 0L;
    }

    internal long SendKeyCommand( long id )
    {
      byte[] response;
      long result;
      byte[] sessionKey;

      response = new byte[ 8 ];

      result = this.SendCommand( id, Protocol.HidCommand.OpenSession, 0, null, response );
      if ( result != 0 )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.CryptFailed );
        return 1L;
      }
      sessionKey = new byte[ FrameCoding.FrameCodec.KeyLength ];

      Array.Copy( response, 2, sessionKey, 0, sessionKey.Length );
      result = this.deviceCache.Write( id, sessionKey );

      if ( result != 0 )
        return 2L;

      ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.NoError );
      return 0L;
    }

    internal long RequestStatus( long id )
    {
      return this.SendCommand( id, Protocol.HidCommand.KeepAlive, 0, null, null );
    }

    internal long ReadValue( long id, ref uint value )
    {
      byte[] response;
      long result;

      if ( 0 != this.SendKeyCommand( id ) )
        return 1L;

      response = new byte[ 4 ];
      result = this.ExchangeCommand( id, Protocol.HidCommand.ReadValue, 0, null, response );

      if ( result == 0 )
        value = BitConverter.ToUInt32( response, 0 );

      return result;
    }

    internal long SendCommand( long id, Protocol.HidCommand command, byte parameter, byte[] input, byte[] output )
    {
      byte[] key = new byte[ FrameCoding.FrameCodec.KeyLength ] { 0x00, 0x00, 0x00, 0x00 };
      return this.Transfer( id, Protocol.FrameKind.Handshake, command, parameter, input, output, key );
    }

    internal long ExchangeCommand( long id, Protocol.HidCommand command, byte parameter, byte[] input, byte[] output )
    {
      byte[] key = this.deviceCache.Read( id );

      if ( key == null )
      {
        ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.SessionNotOpen );
        return 1L;
      }

      return this.Transfer( id, Protocol.FrameKind.Session, command, parameter, input, output, key );
    }

    internal long SetState( long id, DeviceAccess.AccessLevel level )
    {
      return this.deviceCache.SetAccessLevel( id, level );
    }

    internal long CheckState( long id, DeviceAccess.AccessLevel level )
    {
      return this.deviceCache.CheckAccessLevel( id, level );
    }

    private long Transfer( long id, Protocol.FrameKind kind, Protocol.HidCommand command, byte parameter, byte[] input, byte[] output, byte[] key )
    {
      byte[] request;
      byte[] response;
      long attempt;
      long result;
      Responses.ResponseFrame reply;

      try
      {
        SingleInstance.SingleInstanceGuard.TryEnter();
        Framing.RequestFrame frame = new Framing.RequestFrame();

        request = frame.Encode( kind, command, parameter, input, key );

        response = new byte[ 256 ];
        attempt = 0L;
        result = 0L;
        reply = new Responses.ResponseFrame();

        for ( ; attempt < 5L; attempt++ )
        {
          result = this.deviceCache.WriteThenRead( id, request, ref response, 0 );
          if ( result == 0 )
          {
            if ( ( result = reply.Verify( kind, response, key ) ) == 0 )
            {
              if ( ( result = frame.Validate( reply ) ) == 0x00 )
                break;
            }
          }

          Thread.Sleep( 100 );
        }

        if ( result != 0 )
          return 2L;
        else if ( output != null )
          Array.Copy( reply.Payload(), output, output.Length );
      }
      finally
      {
        SingleInstance.SingleInstanceGuard.Release();
      }

      ErrorLog.ErrorLogger.Record( ErrorLog.ErrorCode.NoError );
      return 0L;
    }
  }
}
