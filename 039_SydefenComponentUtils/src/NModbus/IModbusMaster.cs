using System;

namespace NModbus
{
    /// <summary>
    /// A Modbus master: reads and writes the tables of the slaves behind its transport.
    /// </summary>
    public interface IModbusMaster : IDisposable
    {
        /// <summary>
        /// Gets the transport.
        /// </summary>
        IModbusTransport Transport { get; }

        /// <summary>
        /// Reads coils (function 1).
        /// </summary>
        bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>
        /// Reads discrete inputs (function 2).
        /// </summary>
        bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>
        /// Reads holding registers (function 3).
        /// </summary>
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>
        /// Reads input registers (function 4).
        /// </summary>
        ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>
        /// Writes one coil (function 5).
        /// </summary>
        void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);

        /// <summary>
        /// Writes one holding register (function 6).
        /// </summary>
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);

        /// <summary>
        /// Writes a block of coils (function 15).
        /// </summary>
        void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data);

        /// <summary>
        /// Writes a block of holding registers (function 16).
        /// </summary>
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
    }
}
