namespace Responses {
    /// <summary>
    /// Status byte of a response frame; 0 is success.
    /// </summary>
    internal enum ErrorCode : byte {
        PROC_ERROR_BUSY = 1,
        PROC_ERROR_BAD_MODE = 2,
        PROC_ERROR_BAD_INT_VALUE = 3,
        PROC_ERROR_TOO_FEW_PARAMS = 4,
        PROC_ERROR_TOO_MANY_PARAMS = 5,
        PROC_ERROR_FILE_NOT_FOUND = 6,
        PROC_ERROR_CANT_CREATE_FILE = 7,
    }
}
