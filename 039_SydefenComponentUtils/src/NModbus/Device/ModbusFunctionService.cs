using System;
using NModbus.Message;

namespace NModbus.Device
{
    /// <summary>
    /// The slave side and the RTU frame lengths of one of the standard functions: read coils,
    /// inputs, holding and input registers, write single and multiple coils and registers.
    /// An address range a table cannot hold is answered with exception code 2, a quantity out of
    /// the protocol's limits with code 3.
    /// </summary>
    public class ModbusFunctionService : IModbusFunctionService
    {
        private const byte IllegalDataAddress = 2;
        private const byte IllegalDataValue = 3;

        public ModbusFunctionService(byte functionCode)
        {
            switch (functionCode)
            {
                case ModbusFunctionCodes.ReadCoils:
                case ModbusFunctionCodes.ReadInputs:
                case ModbusFunctionCodes.ReadHoldingRegisters:
                case ModbusFunctionCodes.ReadInputRegisters:
                case ModbusFunctionCodes.WriteSingleCoil:
                case ModbusFunctionCodes.WriteSingleRegister:
                case ModbusFunctionCodes.WriteMultipleCoils:
                case ModbusFunctionCodes.WriteMultipleRegisters:
                    FunctionCode = functionCode;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(functionCode), $"Function code {functionCode} is not supported.");
            }
        }

        public byte FunctionCode { get; }

        public int GetRtuRequestBytesToRead(byte[] frameStart)
        {
            // Write multiple: address, quantity, byte count, then the bytes; the 7 bytes read so
            // far end with the byte count.
            if (FunctionCode == ModbusFunctionCodes.WriteMultipleCoils || FunctionCode == ModbusFunctionCodes.WriteMultipleRegisters)
                return frameStart[6] + 2;

            // All others: slave, function, 4 data bytes, 2 CRC bytes = 8 bytes.
            return 1;
        }

        public int GetRtuResponseBytesToRead(byte[] frameStart)
        {
            if ((frameStart[1] & 0x80) != 0)
                return 1; // slave, function, exception code, CRC

            switch (FunctionCode)
            {
                case ModbusFunctionCodes.ReadCoils:
                case ModbusFunctionCodes.ReadInputs:
                case ModbusFunctionCodes.ReadHoldingRegisters:
                case ModbusFunctionCodes.ReadInputRegisters:
                    return frameStart[2] - 1 + 2; // byte count, of which one byte is read
                default:
                    return 4; // echo of address and value/quantity, CRC
            }
        }

        public IModbusMessage HandleSlaveRequest(IModbusMessage request, ISlaveDataStore dataStore)
        {
            ModbusMessage req = new ModbusMessage();
            req.Initialize(request.MessageFrame);
            req.TransactionId = request.TransactionId;
            if (req.Data.Length < 4)
                return Exception(req, IllegalDataValue);

            ushort address = req.GetWord(0);
            ushort value = req.GetWord(2);

            switch (FunctionCode)
            {
                case ModbusFunctionCodes.ReadCoils:
                case ModbusFunctionCodes.ReadInputs:
                    {
                        if (value < 1 || value > 2000)
                            return Exception(req, IllegalDataValue);
                        if (address + value > 0x10000)
                            return Exception(req, IllegalDataAddress);
                        IPointSource<bool> source = FunctionCode == ModbusFunctionCodes.ReadCoils ? dataStore.CoilDiscretes : dataStore.CoilInputs;
                        bool[] bits = source.ReadPoints(address, value);
                        byte[] data = new byte[1 + (value + 7) / 8];
                        data[0] = (byte)(data.Length - 1);
                        for (int i = 0; i < value; i++)
                            if (bits[i])
                                data[1 + i / 8] |= (byte)(1 << (i % 8));
                        return Response(req, data);
                    }

                case ModbusFunctionCodes.ReadHoldingRegisters:
                case ModbusFunctionCodes.ReadInputRegisters:
                    {
                        if (value < 1 || value > 125)
                            return Exception(req, IllegalDataValue);
                        if (address + value > 0x10000)
                            return Exception(req, IllegalDataAddress);
                        IPointSource<ushort> source = FunctionCode == ModbusFunctionCodes.ReadHoldingRegisters ? dataStore.HoldingRegisters : dataStore.InputRegisters;
                        ushort[] registers = source.ReadPoints(address, value);
                        byte[] data = new byte[1 + value * 2];
                        data[0] = (byte)(value * 2);
                        for (int i = 0; i < value; i++)
                        {
                            data[1 + 2 * i] = (byte)(registers[i] >> 8);
                            data[2 + 2 * i] = (byte)registers[i];
                        }
                        return Response(req, data);
                    }

                case ModbusFunctionCodes.WriteSingleCoil:
                    if (value != 0xFF00 && value != 0x0000)
                        return Exception(req, IllegalDataValue);
                    dataStore.CoilDiscretes.WritePoints(address, new[] { value == 0xFF00 });
                    return Response(req, Echo(req));

                case ModbusFunctionCodes.WriteSingleRegister:
                    dataStore.HoldingRegisters.WritePoints(address, new[] { value });
                    return Response(req, Echo(req));

                case ModbusFunctionCodes.WriteMultipleCoils:
                    {
                        if (value < 1 || value > 1968 || req.Data.Length < 5 || req.Data[4] != (value + 7) / 8 || req.Data.Length < 5 + req.Data[4])
                            return Exception(req, IllegalDataValue);
                        if (address + value > 0x10000)
                            return Exception(req, IllegalDataAddress);
                        bool[] bits = new bool[value];
                        for (int i = 0; i < value; i++)
                            bits[i] = (req.Data[5 + i / 8] & (1 << (i % 8))) != 0;
                        dataStore.CoilDiscretes.WritePoints(address, bits);
                        return Response(req, Echo(req));
                    }

                default: // WriteMultipleRegisters
                    {
                        if (value < 1 || value > 123 || req.Data.Length < 5 || req.Data[4] != value * 2 || req.Data.Length < 5 + req.Data[4])
                            return Exception(req, IllegalDataValue);
                        if (address + value > 0x10000)
                            return Exception(req, IllegalDataAddress);
                        ushort[] registers = new ushort[value];
                        for (int i = 0; i < value; i++)
                            registers[i] = req.GetWord(5 + 2 * i);
                        dataStore.HoldingRegisters.WritePoints(address, registers);
                        return Response(req, Echo(req));
                    }
            }
        }

        private static byte[] Echo(ModbusMessage request)
        {
            byte[] data = new byte[4];
            Buffer.BlockCopy(request.Data, 0, data, 0, 4);
            return data;
        }

        private static IModbusMessage Response(ModbusMessage request, byte[] data)
        {
            return new ModbusMessage(request.SlaveAddress, request.FunctionCode, data) { TransactionId = request.TransactionId };
        }

        private static IModbusMessage Exception(ModbusMessage request, byte code)
        {
            return new ModbusMessage(request.SlaveAddress, (byte)(request.FunctionCode | 0x80), new[] { code }) { TransactionId = request.TransactionId };
        }
    }
}
