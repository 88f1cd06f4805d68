using System;
using System.IO;

namespace NModbus.Message
{
    /// <summary>
    /// A Modbus request or response of any function: slave address, function code and the data
    /// bytes that follow the function code, as they go over the line (big-endian words).
    /// </summary>
    public class ModbusMessage : IModbusRequest
    {
        public ModbusMessage()
        {
            Data = new byte[0];
        }

        public ModbusMessage(byte slaveAddress, byte functionCode, byte[] data)
        {
            SlaveAddress = slaveAddress;
            FunctionCode = functionCode;
            Data = data ?? new byte[0];
        }

        public byte FunctionCode { get; set; }

        public byte SlaveAddress { get; set; }

        public ushort TransactionId { get; set; }

        public byte[] Data { get; private set; }

        public byte[] MessageFrame
        {
            get
            {
                byte[] frame = new byte[Data.Length + 2];
                frame[0] = SlaveAddress;
                frame[1] = FunctionCode;
                Buffer.BlockCopy(Data, 0, frame, 2, Data.Length);
                return frame;
            }
        }

        public byte[] ProtocolDataUnit
        {
            get
            {
                byte[] pdu = new byte[Data.Length + 1];
                pdu[0] = FunctionCode;
                Buffer.BlockCopy(Data, 0, pdu, 1, Data.Length);
                return pdu;
            }
        }

        /// <summary>
        /// True for an exception response (function code with the top bit set).
        /// </summary>
        public bool IsException => (FunctionCode & 0x80) != 0;

        public void Initialize(byte[] frame)
        {
            if (frame == null || frame.Length < 2)
                throw new FormatException("A Modbus message frame needs at least a slave address and a function code.");

            SlaveAddress = frame[0];
            FunctionCode = frame[1];
            Data = new byte[frame.Length - 2];
            Buffer.BlockCopy(frame, 2, Data, 0, Data.Length);
        }

        /// <summary>
        /// Reads the big-endian word at a data offset.
        /// </summary>
        public ushort GetWord(int offset)
        {
            return (ushort)((Data[offset] << 8) | Data[offset + 1]);
        }

        public void ValidateResponse(IModbusMessage response)
        {
            if (response.FunctionCode == (FunctionCode | 0x80))
                throw new SlaveException(response.FunctionCode, response.Data.Length > 0 ? response.Data[0] : (byte)0);

            if (response.FunctionCode != FunctionCode)
                throw new IOException($"Received response with unexpected function code {response.FunctionCode}, expected {FunctionCode}.");

            if (SlaveAddress != 0 && response.SlaveAddress != SlaveAddress)
                throw new IOException($"Response slave address {response.SlaveAddress} does not match request slave address {SlaveAddress}.");
        }

        /// <summary>
        /// Builds a message from big-endian words.
        /// </summary>
        public static ModbusMessage FromWords(byte slaveAddress, byte functionCode, params ushort[] words)
        {
            byte[] data = new byte[words.Length * 2];
            for (int i = 0; i < words.Length; i++)
            {
                data[2 * i] = (byte)(words[i] >> 8);
                data[2 * i + 1] = (byte)words[i];
            }
            return new ModbusMessage(slaveAddress, functionCode, data);
        }
    }
}
