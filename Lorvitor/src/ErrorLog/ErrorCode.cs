namespace ErrorLog {
    /// <summary>
    /// Codes that ErrorLogger keeps and LorvitorGetLastError returns. Every success member is 0,
    /// which ErrorLogger.Record takes as "no error".
    /// </summary>
    internal enum ErrorCode {
        success = 0,
        NoError = 0,
        Success = 0,
        error_authority = 1,
        error_data = 2,
        error_authenticator = 3,
        busy = 4,
        bad_mode = 5,
        int_value = 6,
        few_params = 7,
        many_params = 8,
        file_not_found = 9,
        create_file = 10,
        un_def_client_ack = 11,
        un_def_error_ack = 12,
        invalid_handle = 13,
        no_multiple_connection = 14,
        failed_sending = 15,
        failed_receiving = 16,
        AccessDenied = 17,
        InvalidLength = 18,
        DeviceNotFound = 19,
        CryptFailed = 20,
        SessionNotOpen = 21,
        DeviceOpenFailed = 22,
        ReadDeviceNotReady = 23,
        ReadFailed = 24,
        WriteDeviceNotReady = 25,
        WriteFailed = 26,
    }
}
