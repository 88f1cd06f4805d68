using System;
using System.IO;
using NModbus.Message;

namespace NModbus.Device
{
    /// <summary>
    /// A Modbus master over any transport: builds the requests of the standard functions and reads
    /// the values out of the responses.
    /// </summary>
    public class ModbusMaster : IModbusMaster
    {
        public ModbusMaster(IModbusTransport transport)
        {
            Transport = transport ?? throw new ArgumentNullException(nameof(transport));
        }

        public IModbusTransport Transport { get; }

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadBits(slaveAddress, ModbusFunctionCodes.ReadCoils, startAddress, numberOfPoints);
        }

        public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadBits(slaveAddress, ModbusFunctionCodes.ReadInputs, startAddress, numberOfPoints);
        }

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadRegisters(slaveAddress, ModbusFunctionCodes.ReadHoldingRegisters, startAddress, numberOfPoints);
        }

        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadRegisters(slaveAddress, ModbusFunctionCodes.ReadInputRegisters, startAddress, numberOfPoints);
        }

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        {
            Transport.UnicastMessage(ModbusMessage.FromWords(slaveAddress, ModbusFunctionCodes.WriteSingleCoil, coilAddress, value ? (ushort)0xFF00 : (ushort)0));
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Transport.UnicastMessage(ModbusMessage.FromWords(slaveAddress, ModbusFunctionCodes.WriteSingleRegister, registerAddress, value));
        }

        public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
        {
            CheckRange(nameof(data), data?.Length ?? 0, 1968);
            byte[] bytes = new byte[5 + (data.Length + 7) / 8];
            SetWords(bytes, startAddress, (ushort)data.Length);
            bytes[4] = (byte)(bytes.Length - 5);
            for (int i = 0; i < data.Length; i++)
                if (data[i])
                    bytes[5 + i / 8] |= (byte)(1 << (i % 8));
            Transport.UnicastMessage(new ModbusMessage(slaveAddress, ModbusFunctionCodes.WriteMultipleCoils, bytes));
        }

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            CheckRange(nameof(data), data?.Length ?? 0, 123);
            byte[] bytes = new byte[5 + data.Length * 2];
            SetWords(bytes, startAddress, (ushort)data.Length);
            bytes[4] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                bytes[5 + 2 * i] = (byte)(data[i] >> 8);
                bytes[6 + 2 * i] = (byte)data[i];
            }
            Transport.UnicastMessage(new ModbusMessage(slaveAddress, ModbusFunctionCodes.WriteMultipleRegisters, bytes));
        }

        private bool[] ReadBits(byte slaveAddress, byte functionCode, ushort startAddress, ushort numberOfPoints)
        {
            CheckRange(nameof(numberOfPoints), numberOfPoints, 2000);
            IModbusMessage response = Transport.UnicastMessage(ModbusMessage.FromWords(slaveAddress, functionCode, startAddress, numberOfPoints));
            byte[] data = response.Data;
            if (data.Length < 1 || data[0] < (numberOfPoints + 7) / 8 || data.Length < 1 + data[0])
                throw new IOException("Response holds fewer bits than requested.");
            bool[] bits = new bool[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                bits[i] = (data[1 + i / 8] & (1 << (i % 8))) != 0;
            return bits;
        }

        private ushort[] ReadRegisters(byte slaveAddress, byte functionCode, ushort startAddress, ushort numberOfPoints)
        {
            CheckRange(nameof(numberOfPoints), numberOfPoints, 125);
            IModbusMessage response = Transport.UnicastMessage(ModbusMessage.FromWords(slaveAddress, functionCode, startAddress, numberOfPoints));
            byte[] data = response.Data;
            if (data.Length < 1 || data[0] != numberOfPoints * 2 || data.Length < 1 + data[0])
                throw new IOException("Response holds another number of registers than requested.");
            ushort[] registers = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                registers[i] = (ushort)((data[1 + 2 * i] << 8) | data[2 + 2 * i]);
            return registers;
        }

        private static void SetWords(byte[] bytes, ushort first, ushort second)
        {
            bytes[0] = (byte)(first >> 8);
            bytes[1] = (byte)first;
            bytes[2] = (byte)(second >> 8);
            bytes[3] = (byte)second;
        }

        private static void CheckRange(string name, int count, int max)
        {
            if (count < 1 || count > max)
                throw new ArgumentException($"{name} must be between 1 and {max}, was {count}.", name);
        }

        public void Dispose()
        {
            Transport.Dispose();
        }
    }
}
