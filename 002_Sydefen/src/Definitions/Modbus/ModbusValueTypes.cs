namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The value kind of a Modbus channel: size, sign and the order of the bytes (BA, DCBA, ...)
    /// or words (BADC, CDAB) in the registers; strings, booleans and time stamps.
    /// Names that versions of the channel model give one kind are extra names of one value.
    /// </summary>
    public enum ModbusValueTypes
    {
        BOOLEAN,
        MODBUS_INT16_BA,
        MODBUS_INT16_DCBA,
        MODBUS_UINT16_BA,
        MODBUS_UINT16_DCBA,
        MODBUS_INT32_BA,
        MODBUS_INT32_BADC,
        MODBUS_INT32_CDAB,
        MODBUS_INT32_DCBA,
        MODBUS_UINT32_BA,
        MODBUS_UINT32_BADC,
        MODBUS_UINT32_CDAB,
        MODBUS_UINT32_DCBA,
        MODBUS_INT64_BA,
        MODBUS_INT64_BADC,
        MODBUS_INT64_CDAB,
        MODBUS_INT64_DCBA,
        MODBUS_UINT64_BA,
        MODBUS_UINT64_BADC,
        MODBUS_UINT64_CDAB,
        MODBUS_UINT64_DCBA,
        MODBUS_REAL32_BA,
        MODBUS_REAL32_BADC,
        MODBUS_REAL32_CDAB,
        MODBUS_REAL32_DCBA,
        MODBUS_REAL64_BA,
        MODBUS_REAL64_BADC,
        MODBUS_REAL64_CDAB,
        MODBUS_REAL64_DCBA,
        MODBUS_STRING,
        MODBUS_PACKED_STRING,
        MODBUS_UINT32_DCBA_DATE_TIME,
        MODBUS_UINT64_DCBA_DATE_TIME,
        String,
        StringASCII,
        StringSw,
        StringUTF16,
        DateTime,
        GMTTimeUnixStamp,
        LocalTimeUnixStamp,
        Json,
        ePlcDintArray,
        ePlcRealArray,

        // The generic Modbus device component's kinds: the registers of a channel as one packed
        // or byte array, a date and a time.
        ModbusPackedArray,
        ModbusByteArray,
        MODBUS_Date,
        MODBUS_Time
    }
}
