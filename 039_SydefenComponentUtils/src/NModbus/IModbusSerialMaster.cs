using System;

namespace NModbus
{
    /// <summary>
    /// Represents a serial Modbus master device.
    /// </summary>
    public interface IModbusSerialMaster : IModbusMaster, IDisposable
    {
        /// <summary>
        /// Gets the modbus serial transport.
        /// </summary>
        IModbusSerialTransport Transport { get; }

        /// <summary>
        /// Returns data that was sent from the slave device.
        /// </summary>
        /// <param name="slaveAddress">Address of the slave device.</param>
        /// <param name="data">Data to be returned from the slave device.</param>
        bool ReturnQueryData(byte slaveAddress, UInt16 data);
    }
}
