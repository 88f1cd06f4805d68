// Stand-in for the WSMBT/WSMBS Modbus master components: the Modbus application protocol shared by both (function
// codes 1-6, 15, 16, 22: request PDUs, response checks, exception codes) and the RTU CRC-16 and ASCII LRC checks.
// Compiled into both stand-ins (internal).
using System;
using System.Collections.Generic;

namespace ModbusStandIn
{
    /// <summary>Outcome of one request, mapped to each library's Result.</summary>
    internal enum Outcome
    {
        Success = 0,
        // 1..11: Modbus exception codes from the slave
        ConnectError = 100, ConnectTimeout, Write, Read, ResponseTimeout, IsClosed, Crc, Response, ByteCount, Quantity, Function, TransactionId, DemoTimeout, IllegalArgument
    }

    internal static class Pdu
    {
        public static byte[] ReadRequest(byte function, ushort address, ushort quantity)
        {
            return new[] { function, (byte)(address >> 8), (byte)address, (byte)(quantity >> 8), (byte)quantity };
        }

        public static byte[] WriteSingleCoil(ushort address, bool value)
        {
            return new byte[] { 5, (byte)(address >> 8), (byte)address, (byte)(value ? 0xFF : 0x00), 0x00 };
        }

        public static byte[] WriteSingleRegister(ushort address, short value)
        {
            return new byte[] { 6, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value };
        }

        public static byte[] WriteMultipleCoils(ushort address, ushort quantity, bool[] values, int offset)
        {
            var p = new List<byte> { 15, (byte)(address >> 8), (byte)address, (byte)(quantity >> 8), (byte)quantity, (byte)((quantity + 7) / 8) };
            for (int i = 0; i < (quantity + 7) / 8; i++)
            {
                byte b = 0;
                for (int bit = 0; bit < 8 && i * 8 + bit < quantity; bit++)
                    if (values[offset + i * 8 + bit]) b |= (byte)(1 << bit);
                p.Add(b);
            }
            return p.ToArray();
        }

        public static byte[] WriteMultipleRegisters(ushort address, ushort quantity, short[] values, int offset)
        {
            var p = new List<byte> { 16, (byte)(address >> 8), (byte)address, (byte)(quantity >> 8), (byte)quantity, (byte)(quantity * 2) };
            for (int i = 0; i < quantity; i++) { p.Add((byte)(values[offset + i] >> 8)); p.Add((byte)values[offset + i]); }
            return p.ToArray();
        }

        public static byte[] MaskWriteRegister(ushort address, ushort andMask, ushort orMask)
        {
            return new byte[] { 22, (byte)(address >> 8), (byte)address, (byte)(andMask >> 8), (byte)andMask, (byte)(orMask >> 8), (byte)orMask };
        }

        /// <summary>Checks a response PDU against its request: exception, function, byte count, echo.</summary>
        public static Outcome Check(byte[] request, byte[] response)
        {
            if (response == null || response.Length < 2) return Outcome.Response;
            if (response[0] == (request[0] | 0x80)) return (Outcome)response[1];
            if (response[0] != request[0]) return Outcome.Function;
            switch (request[0])
            {
                case 1: case 2:
                    int quantity = (request[3] << 8) | request[4];
                    return response[1] == (quantity + 7) / 8 && response.Length == 2 + response[1] ? Outcome.Success : Outcome.ByteCount;
                case 3: case 4:
                    int registers = (request[3] << 8) | request[4];
                    return response[1] == registers * 2 && response.Length == 2 + response[1] ? Outcome.Success : Outcome.ByteCount;
                case 5: case 6: case 22:
                    for (int i = 0; i < request.Length; i++)
                        if (i >= response.Length || response[i] != request[i]) return Outcome.Response;
                    return Outcome.Success;
                case 15: case 16:
                    for (int i = 0; i < 5; i++)
                        if (i >= response.Length || response[i] != request[i]) return Outcome.Response;
                    return Outcome.Success;
                default:
                    return Outcome.Success;
            }
        }

        /// <summary>Expected length of a response PDU once its first bytes are known; -1 if more bytes are needed.</summary>
        public static int ResponseLength(byte[] pdu, int have)
        {
            if (have < 2) return -1;
            if ((pdu[0] & 0x80) != 0) return 2;
            switch (pdu[0])
            {
                case 1: case 2: case 3: case 4: return 2 + pdu[1];
                case 5: case 6: case 15: case 16: return 5;
                case 22: return 7;
                default: return have;
            }
        }

        public static void CopyBits(byte[] response, ushort quantity, bool[] target, int offset)
        {
            for (int i = 0; i < quantity; i++)
                target[offset + i] = (response[2 + i / 8] & (1 << (i % 8))) != 0;
        }

        public static void CopyRegisters(byte[] response, ushort quantity, short[] target, int offset)
        {
            for (int i = 0; i < quantity; i++)
                target[offset + i] = (short)((response[2 + 2 * i] << 8) | response[3 + 2 * i]);
        }

        /// <summary>RTU frame: unit, PDU, CRC-16 (low byte first).</summary>
        public static byte[] RtuFrame(byte unit, byte[] pdu)
        {
            var f = new byte[pdu.Length + 3];
            f[0] = unit;
            Array.Copy(pdu, 0, f, 1, pdu.Length);
            ushort crc = Crc16(f, 0, pdu.Length + 1);
            f[f.Length - 2] = (byte)crc;
            f[f.Length - 1] = (byte)(crc >> 8);
            return f;
        }

        public static ushort Crc16(byte[] data, int offset, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>ASCII frame: ':' hex(unit, PDU, LRC) CR LF.</summary>
        public static byte[] AsciiFrame(byte unit, byte[] pdu)
        {
            var raw = new List<byte> { unit };
            raw.AddRange(pdu);
            raw.Add(Lrc(raw));
            var text = ":" + BitConverter.ToString(raw.ToArray()).Replace("-", "") + "\r\n";
            return System.Text.Encoding.ASCII.GetBytes(text);
        }

        public static byte Lrc(IList<byte> data)
        {
            int sum = 0;
            foreach (byte b in data) sum += b;
            return (byte)(-sum);
        }

        /// <summary>The unit and PDU of an ASCII frame text (":...\r\n"); null if the LRC is wrong.</summary>
        public static byte[] ParseAscii(string line, out byte unit)
        {
            unit = 0;
            string hex = line.Trim().TrimStart(':');
            if (hex.Length < 4 || hex.Length % 2 != 0) return null;
            var raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++) raw[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            var body = new List<byte>(raw);
            body.RemoveAt(body.Count - 1);
            if (Lrc(body) != raw[raw.Length - 1]) return null;
            unit = raw[0];
            var pdu = new byte[raw.Length - 2];
            Array.Copy(raw, 1, pdu, 0, pdu.Length);
            return pdu;
        }
    }

    /// <summary>Demo mode of a control without a valid licence key: it works for a while, then refuses.</summary>
    internal sealed class DemoLicence
    {
        /// <summary>How long a control without a valid key works (the stand-in's demo period).</summary>
        public static readonly TimeSpan DemoPeriod = TimeSpan.FromMinutes(60);

        private readonly DateTime _start = DateTime.UtcNow;

        /// <summary>No licence key is valid in this stand-in: the control stays in demo mode.</summary>
        public void SetKey(string key) { }

        public bool Expired { get { return DateTime.UtcNow - _start > DemoPeriod; } }
    }
}
