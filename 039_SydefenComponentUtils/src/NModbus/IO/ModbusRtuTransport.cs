using System;
using System.IO;

namespace NModbus.IO
{
    /// <summary>
    /// Modbus RTU framing: slave address, protocol data unit and the CRC-16 (low byte first). The
    /// length of a frame follows from its function code.
    /// </summary>
    public class ModbusRtuTransport : ModbusTransport, IModbusRtuTransport
    {
        public ModbusRtuTransport(IStreamResource streamResource, IModbusFactory modbusFactory)
            : base(streamResource, modbusFactory)
        {
        }

        public override IModbusMessage ReadRequest()
        {
            byte[] start = Read(7);
            int rest = GetFunctionService(start[1]).GetRtuRequestBytesToRead(start);
            return CheckAndCreate(Concat(start, Read(rest)));
        }

        protected override IModbusMessage ReadResponse(IModbusMessage request)
        {
            byte[] start = Read(4);
            int rest = GetFunctionService(request.FunctionCode).GetRtuResponseBytesToRead(start);
            return CheckAndCreate(Concat(start, Read(rest)));
        }

        public override void Write(IModbusMessage message)
        {
            byte[] frame = message.MessageFrame;
            ushort crc = CalculateCrc(frame, frame.Length);
            byte[] rtu = new byte[frame.Length + 2];
            Buffer.BlockCopy(frame, 0, rtu, 0, frame.Length);
            rtu[frame.Length] = (byte)crc;
            rtu[frame.Length + 1] = (byte)(crc >> 8);
            StreamResource.DiscardInBuffer();
            StreamResource.Write(rtu, 0, rtu.Length);
        }

        /// <summary>
        /// The Modbus CRC-16 (polynomial 0xA001, start 0xFFFF).
        /// </summary>
        public static ushort CalculateCrc(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        private static IModbusMessage CheckAndCreate(byte[] rtu)
        {
            ushort crc = CalculateCrc(rtu, rtu.Length - 2);
            if (rtu[rtu.Length - 2] != (byte)crc || rtu[rtu.Length - 1] != (byte)(crc >> 8))
                throw new IOException("Checksums failed to match.");
            byte[] frame = new byte[rtu.Length - 2];
            Buffer.BlockCopy(rtu, 0, frame, 0, frame.Length);
            return CreateMessage(frame);
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] result = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, result, 0, a.Length);
            Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
            return result;
        }
    }
}
