using System;
using System.IO;

namespace NModbus.IO
{
    /// <summary>
    /// Modbus TCP/UDP framing: the MBAP header (transaction id, protocol id 0, length, unit id)
    /// followed by the protocol data unit.
    /// </summary>
    public class ModbusIpTransport : ModbusTransport
    {
        private static readonly object TransactionIdLock = new object();
        private static ushort _transactionId;

        public ModbusIpTransport(IStreamResource streamResource, IModbusFactory modbusFactory)
            : base(streamResource, modbusFactory)
        {
        }

        protected override void OnBeforeSend(IModbusMessage request)
        {
            lock (TransactionIdLock)
                request.TransactionId = _transactionId == ushort.MaxValue ? _transactionId = 1 : ++_transactionId;
        }

        public override IModbusMessage ReadRequest()
        {
            return ReadFrame();
        }

        protected override IModbusMessage ReadResponse(IModbusMessage request)
        {
            IModbusMessage response = ReadFrame();
            if (response.TransactionId != request.TransactionId)
                throw new IOException($"Response was not of expected transaction ID. Expected {request.TransactionId}, received {response.TransactionId}.");
            return response;
        }

        public override void Write(IModbusMessage message)
        {
            byte[] frame = BuildFrame(message);
            StreamResource.Write(frame, 0, frame.Length);
        }

        private IModbusMessage ReadFrame()
        {
            byte[] header = Read(6);
            int length = (header[4] << 8) | header[5];
            if (length < 2)
                throw new IOException($"Invalid MBAP length {length}.");
            byte[] frame = Read(length);
            IModbusMessage message = CreateMessage(frame);
            message.TransactionId = (ushort)((header[0] << 8) | header[1]);
            return message;
        }

        /// <summary>
        /// Builds the MBAP frame of a message.
        /// </summary>
        public static byte[] BuildFrame(IModbusMessage message)
        {
            byte[] messageFrame = message.MessageFrame;
            byte[] frame = new byte[6 + messageFrame.Length];
            frame[0] = (byte)(message.TransactionId >> 8);
            frame[1] = (byte)message.TransactionId;
            frame[4] = (byte)(messageFrame.Length >> 8);
            frame[5] = (byte)messageFrame.Length;
            Buffer.BlockCopy(messageFrame, 0, frame, 6, messageFrame.Length);
            return frame;
        }

        /// <summary>
        /// Reads a message out of an MBAP frame (a UDP datagram).
        /// </summary>
        public static IModbusMessage ParseFrame(byte[] frame)
        {
            if (frame.Length < 8)
                throw new IOException("An MBAP frame needs at least 8 bytes.");
            int length = (frame[4] << 8) | frame[5];
            if (length + 6 > frame.Length || length < 2)
                throw new IOException($"Invalid MBAP length {length}.");
            byte[] messageFrame = new byte[length];
            Buffer.BlockCopy(frame, 6, messageFrame, 0, length);
            IModbusMessage message = CreateMessage(messageFrame);
            message.TransactionId = (ushort)((frame[0] << 8) | frame[1]);
            return message;
        }
    }
}
