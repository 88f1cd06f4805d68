namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// Names of the data points of a WAGO PFC (first version) channel: the channel's own data point
    /// carries its name (the component's AfterLoad finds it by the channel's name), each bit of a
    /// bit-string channel the name with ".bit", as the Modbus components name theirs.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetMainChannelName(string name)
        {
            return name;
        }

        public static string GetBitAccessChannelName(string name, int bit)
        {
            return Modbus.HelperFunctions.GetBitAccessChannelName(name, bit);
        }

        /// <summary>
        /// The Modbus coding a channel of the data type gets at first: each register high byte
        /// first, values of several registers with the low word first, as the controller keeps them.
        /// </summary>
        public static Modbus.ModbusValueTypes GetDefaultModbusValueType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Bit:
                case DataType.Bool:
                    return Modbus.ModbusValueTypes.Binary;
                case DataType.Byte:
                case DataType.USInt:
                case DataType.UInt8:
                    return Modbus.ModbusValueTypes.Byte;
                case DataType.SInt:
                case DataType.Int8:
                    return Modbus.ModbusValueTypes.SByte;
                case DataType.Char:
                    return Modbus.ModbusValueTypes.Char;
                case DataType.Int:
                case DataType.Int16:
                case DataType.DptInt16:
                    return Modbus.ModbusValueTypes.Int16_AB;
                case DataType.DInt:
                case DataType.Int32:
                    return Modbus.ModbusValueTypes.Int32_CD_AB;
                case DataType.DWord:
                case DataType.UDInt:
                case DataType.Uint32:
                case DataType.DPT_Value_1_UCount:
                    return Modbus.ModbusValueTypes.UInt32_CD_AB;
                case DataType.Real:
                    return Modbus.ModbusValueTypes.Float32_CD_AB;
                case DataType.QWord:
                case DataType.UInt64:
                    return Modbus.ModbusValueTypes.UInt64_GH_EF_CD_AB;
                case DataType.LReal:
                    return Modbus.ModbusValueTypes.Double64_GH_EF_CD_AB;
                case DataType.String:
                case DataType.String63:
                    return Modbus.ModbusValueTypes.String;
                default:
                    return Modbus.ModbusValueTypes.UInt16_AB;
            }
        }
    }
}
