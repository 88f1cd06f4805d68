using NModbus.Message;

namespace NModbus.Device
{
    /// <summary>
    /// A Modbus master over an RTU or ASCII transport, with the serial line's echo test.
    /// </summary>
    public class ModbusSerialMaster : ModbusMaster, IModbusSerialMaster
    {
        public ModbusSerialMaster(IModbusSerialTransport transport)
            : base(transport)
        {
        }

        IModbusSerialTransport IModbusSerialMaster.Transport => (IModbusSerialTransport)Transport;

        /// <summary>
        /// Diagnostics (function 8), sub-function 0: the slave returns the data it was sent.
        /// </summary>
        public bool ReturnQueryData(byte slaveAddress, ushort data)
        {
            ModbusMessage request = ModbusMessage.FromWords(slaveAddress, ModbusFunctionCodes.Diagnostics, 0, data);
            IModbusMessage response = Transport.UnicastMessage(request);
            return response.Data.Length == 4 && ((response.Data[2] << 8) | response.Data[3]) == data;
        }
    }
}
