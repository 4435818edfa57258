namespace FrameCoding
{
  class FrameCodec
  {
    internal const byte SeedByte = 0xB6;
    internal const int KeyLength = 4;

    internal static bool Encode( byte[] buffer, int offset, byte[] keyBytes )
    {
      byte key;
      int count;
      byte first;

      key = 0;
      first = FrameCodec.SeedByte;

      if ( buffer.Length < 2 + offset )
        return false;

      for ( count = 0; count < buffer.Length - offset; count++ )
      {
        key = keyBytes[count % FrameCodec.KeyLength];

        buffer[count + offset] = ( byte )( buffer[count + offset] ^ key ^ first );
        first = buffer[count + offset];
      }

      return true;
    }

    internal static bool Decode( byte[] buffer, int offset, byte[] keyBytes )
    {
      byte key;
      int count;

      byte first = FrameCodec.SeedByte;

      if ( buffer.Length < 2 + offset )
        return false;

      for ( count = 0; count < buffer.Length - offset; count++ )
      {
        key = buffer[count + offset];
        buffer[count + offset] = ( byte )( buffer[count + offset] ^ keyBytes[count % FrameCodec.KeyLength] ^ first );

        first = key;
      }

      return true;
    }
  }
}
