using System.IO.Ports;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Turns the serial settings of a Modbus connection into the values of the serial port.
    /// </summary>
    public static partial class HelperFunctions
    {
        public static int GetBaudRate(BaudRates baudRate)
        {
            switch (baudRate)
            {
                case BaudRates.Baud2400: return 2400;
                case BaudRates.Baud4800: return 4800;
                case BaudRates.Baud9600: return 9600;
                case BaudRates.Baud38400: return 38400;
                case BaudRates.Baud57600: return 57600;
                case BaudRates.Baud115200: return 115200;
                default: return 19200;
            }
        }

        public static Parity GetParity(Parity parity)
        {
            return parity;
        }

        public static StopBits GetStopBits(StopBits stopBits)
        {
            return stopBits == StopBits.None ? StopBits.One : stopBits;
        }

        #region Shared property names of channels
        // A channel of Count values has one point per element: Name[1] .. Name[Count]; a bit
        // access channel one per bit: Name.0 .. Name.15, Name[q].0 for element q. Unit and factor
        // points follow the value's name.

        public static string GetMultiCountChannelName(string name, int index)
        {
            return name + "[" + index + "]";
        }

        public static string GetBitAccessChannelName(string name, int bit)
        {
            return name + "." + bit;
        }

        public static string GetMultiCountBitAccessChannelName(string name, int index, int bit)
        {
            return GetMultiCountChannelName(name, index) + "." + bit;
        }

        public static string GetUnitSpName(string name, int index)
        {
            return (index == 0 ? name : GetMultiCountChannelName(name, index)) + ".Unit";
        }

        public static string GetFactorValueSpName(string name, int index)
        {
            return (index == 0 ? name : GetMultiCountChannelName(name, index)) + ".Factor";
        }

        public static string GetDevicespecificSpName(int deviceId, string suffix)
        {
            return "Device" + deviceId + "_" + suffix;
        }

        /// <summary>
        /// The device of a device point (Device3_... gives 3); -1 when the name has none.
        /// </summary>
        public static int GetDeviceIdFromSpName(string spName)
        {
            int id = -1;
            if (spName != null && spName.StartsWith("Device"))
            {
                int end = spName.IndexOf('_');
                if (end > 6)
                {
                    int.TryParse(spName.Substring(6, end - 6), out id);
                }
            }
            return id;
        }

        /// <summary>
        /// The element (from 0) a point Name[q] stands for; 0 without an index.
        /// </summary>
        public static int GetRegisterNumberFromSpName(string spName)
        {
            int start = spName.LastIndexOf('[');
            int end = spName.LastIndexOf(']');
            int index;
            if (start < 0 || end <= start || !int.TryParse(spName.Substring(start + 1, end - start - 1), out index))
            {
                return 0;
            }
            return index - 1;
        }

        /// <summary>
        /// The bit a point Name.b or Name[q].b stands for.
        /// </summary>
        public static int GetBitnumberFromSpName(string spName)
        {
            int bit;
            int.TryParse(spName.Substring(spName.LastIndexOf('.') + 1), out bit);
            return bit;
        }

        // The Modbus slave's points: the channel's name (as the component finds its point after
        // loading), then as above. The name of the register table goes before the name where
        // two versions of a channel are compared, so that a change of table counts as a rename.

        public static string GetRegisterTypeString(ModbusSlaveChannel channel)
        {
            return channel.RegisterType + "_";
        }

        public static string Slave_GetChannelSpName(ModbusSlaveChannel channel)
        {
            return channel.GetName();
        }

        public static string Slave_GetMultiCountChannelName(ModbusSlaveChannel channel, int index)
        {
            return GetMultiCountChannelName(Slave_GetChannelSpName(channel), index);
        }

        public static string Slave_GetBitAccessChannelName(ModbusSlaveChannel channel, int bit)
        {
            return GetBitAccessChannelName(Slave_GetChannelSpName(channel), bit);
        }

        public static string Slave_GetMultiCountBitAccessChannelName(ModbusSlaveChannel channel, int index, int bit)
        {
            return GetMultiCountBitAccessChannelName(Slave_GetChannelSpName(channel), index, bit);
        }

        public static ushort Slave_GetRegisterNumberFromSpName(string spName)
        {
            return (ushort)GetRegisterNumberFromSpName(spName);
        }

        public static ushort Slave_GetBitnumberFromSpName(string spName)
        {
            return (ushort)GetBitnumberFromSpName(spName);
        }
        #endregion Shared property names of channels

        #region Value kinds
        /// <summary>
        /// Numbers get a factor point; booleans, strings and times do not.
        /// </summary>
        public static bool ChannelSupportsFactor(ModbusValueTypes valueType)
        {
            return valueType.ToString().StartsWith("MODBUS_") && !valueType.ToString().Contains("STRING")
                && !valueType.ToString().Contains("DATE_TIME")
                && valueType != ModbusValueTypes.MODBUS_Date && valueType != ModbusValueTypes.MODBUS_Time;
        }

        /// <summary>
        /// The channel's function reads the device, so its value goes out to the system (the generic
        /// Modbus device component gives such channels their factor points).
        /// </summary>
        public static bool ChannelIsOutput(ModbusChannel channel)
        {
            switch (channel.Function)
            {
                case ModbusFunction.WriteSingleCoil:
                case ModbusFunction.WriteSingleRegister:
                case ModbusFunction.WriteMultipleCoils:
                case ModbusFunction.WriteMultipleRegisters:
                case ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE:
                case ModbusFunction.InvertedWriteSingleCoil:
                case ModbusFunction.InvertedWriteMulitpleCoils:
                case ModbusFunction.ResourceOperations:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Registers (16 bit words) one value of the channel takes.
        /// </summary>
        public static ushort GetWordCountOfOneValue(ModbusChannel channel)
        {
            string kind = channel.ValueType.ToString();
            if (kind.Contains("64"))
            {
                return 4;
            }
            if (kind.Contains("32") || channel.ValueType == ModbusValueTypes.DateTime
                || channel.ValueType == ModbusValueTypes.GMTTimeUnixStamp
                || channel.ValueType == ModbusValueTypes.LocalTimeUnixStamp
                || channel.ValueType == ModbusValueTypes.ePlcDintArray
                || channel.ValueType == ModbusValueTypes.ePlcRealArray)
            {
                return 2;
            }
            return 1;
        }
        #endregion Value kinds
    }
}
