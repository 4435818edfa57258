using System.Collections.Generic;

namespace ErrorLog
{
  static class ErrorLogger
  {
    private static List<ErrorLog.ErrorCode> errors = new List<ErrorLog.ErrorCode>();

    internal static long Record( ErrorLog.ErrorCode code )
    {
      if ( code == 0 )
        ErrorLogger.errors.Clear();
      else
        ErrorLogger.errors.Add( code );

      return ErrorLogger.errors.Count;
    }

    internal static long GetFirst()
    {
      return ErrorLogger.errors.Count > 0 ? ( int )ErrorLogger.errors[ 0 ] : 0L;
    }
  }
}
