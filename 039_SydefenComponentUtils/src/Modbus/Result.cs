namespace Sydefen.ComponentUtils.Modbus
{
    /// <summary>
    /// Outcome of a Modbus master request. The numbers are those of the Modbus driver libraries'
    /// results (WSMBT/WSMBS), which are cast onto it: 0 is success, 1 to 11 the Modbus exception
    /// codes of the slave, 100 and up the errors of the line; INTERNAL_ERROR is this wrapper's own
    /// (an exception of the library).
    /// </summary>
    public enum Result
    {
        SUCCESS = 0,
        Success = SUCCESS,
        ILLEGAL_FUNCTION = 1,
        ILLEGAL_DATA_ADDRESS = 2,
        ILLEGAL_DATA_VALUE = 3,
        SLAVE_DEVICE_FAILURE = 4,
        ACKNOWLEDGE = 5,
        SLAVE_DEVICE_BUSY = 6,
        NEGATIVE_ACKNOWLEDGE = 7,
        MEMORY_PARITY_ERROR = 8,
        GATEWAY_PATH_UNAVAILABLE = 10,
        GATEWAY_TARGET_DEVICE_FAILED_TO_RESPOND = 11,
        CONNECT_ERROR = 100,
        TCP_UDP_CONNECT_ERROR = 100,
        CONNECT_TIMEOUT = 101,
        TCP_UDP_CONNECT_TIMEOUT = 101,
        WRITE = 102,
        READ = 103,
        RESPONSE_TIMEOUT = 104,
        ISCLOSED = 105,
        CRC = 106,
        RESPONSE = 107,
        BYTECOUNT = 108,
        QUANTITY = 109,
        FUNCTION = 110,
        TRANSACTIONID = 111,
        DEMO_TIMEOUT = 112,
        ILLEGAL_ARGUMENT = 113,
        INTERNAL_ERROR = 200,

        // The generic Modbus device component's names; LastErrorCode: an error the master only
        // reports in its last error text.
        Okay = SUCCESS,
        Ok = SUCCESS,
        UnsupportedFunction = ILLEGAL_FUNCTION,
        IllegalDataAddress = ILLEGAL_DATA_ADDRESS,
        IllegalDataValue = ILLEGAL_DATA_VALUE,
        ResponseTimeout = RESPONSE_TIMEOUT,
        LastErrorCode = 201,

        // The WAGO PFC component's names.
        ConnectError = CONNECT_ERROR,
        ConnectTimeout = CONNECT_TIMEOUT,
        InvalidArguments = ILLEGAL_ARGUMENT,
        IllegalFunction = ILLEGAL_FUNCTION,
        // and those of its first version: the demo's time is up, the licence key is refused, the
        // connection is closed.
        DemoTimeout = DEMO_TIMEOUT,
        InvalidLicenseKey = 114,
        IsClosed = ISCLOSED,

        // The LOGO! component's names: a bad answer, another transaction's answer, a failed
        // connection or socket, a connection closed.
        NOERROR = SUCCESS,
        INVALID_RESPONSE = RESPONSE,
        INCORRECT_TRANSACTION_ID = TRANSACTIONID,
        CONNECTION_ERROR = CONNECT_ERROR,
        SOCKET_ERROR = WRITE,
        CONNECTION_CLOSED = ISCLOSED
    }
}
