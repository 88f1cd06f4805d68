using System;
using System.IO;
using System.Text;

namespace NModbus.IO
{
    /// <summary>
    /// Modbus ASCII framing: ':' then the frame and its LRC as hex digits, ended by CR LF.
    /// </summary>
    public class ModbusAsciiTransport : ModbusTransport, IModbusAsciiTransport
    {
        public ModbusAsciiTransport(IStreamResource streamResource, IModbusFactory modbusFactory)
            : base(streamResource, modbusFactory)
        {
        }

        public override IModbusMessage ReadRequest()
        {
            return ReadFrame();
        }

        protected override IModbusMessage ReadResponse(IModbusMessage request)
        {
            return ReadFrame();
        }

        public override void Write(IModbusMessage message)
        {
            byte[] frame = message.MessageFrame;
            StringBuilder text = new StringBuilder(":");
            foreach (byte b in frame)
                text.Append(b.ToString("X2"));
            text.Append(CalculateLrc(frame, frame.Length).ToString("X2")).Append("\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(text.ToString());
            StreamResource.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The longitudinal redundancy check: the two's complement of the byte sum.
        /// </summary>
        public static byte CalculateLrc(byte[] data, int count)
        {
            byte sum = 0;
            for (int i = 0; i < count; i++)
                sum += data[i];
            return (byte)(-(sbyte)sum);
        }

        private IModbusMessage ReadFrame()
        {
            StringBuilder line = new StringBuilder();
            while (true)
            {
                char c = (char)Read(1)[0];
                if (c == ':')
                    line.Clear();
                else if (c == '\n')
                    break;
                else if (c != '\r')
                    line.Append(c);
            }

            string hex = line.ToString();
            if (hex.Length < 6 || hex.Length % 2 != 0)
                throw new IOException($"Invalid Modbus ASCII frame '{hex}'.");
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            if (CalculateLrc(bytes, bytes.Length - 1) != bytes[bytes.Length - 1])
                throw new IOException("Checksums failed to match.");
            byte[] frame = new byte[bytes.Length - 1];
            Buffer.BlockCopy(bytes, 0, frame, 0, frame.Length);
            return CreateMessage(frame);
        }
    }
}
