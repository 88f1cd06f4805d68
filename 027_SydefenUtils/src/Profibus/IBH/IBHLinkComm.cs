using System;
using System.Net.Sockets;
using Sydefen.Definitions.Profibus;

namespace Sydefen.Utils.Profibus.IBH
{
    /// <summary>
    /// Client of an IBH Link gateway to an S7 station on Profibus/MPI. The gateway takes S7
    /// connections over ISO on TCP (RFC 1006: TPKT, COTP) and passes them to the station of the
    /// MPI address given here; the station is chosen by the remote TSAP (connection type 3 in the
    /// first byte, the MPI address in the second, as the gateway routes by address). Objects are
    /// read and written with the S7 read/write variable services, big-endian, addressed by area,
    /// data block and byte address; the operating state is read from the station's status list
    /// (SZL 0x0424). One request at a time.
    /// </summary>
    public class IBHLinkComm
    {
        private const byte AreaInputs = 0x81;
        private const byte AreaOutputs = 0x82;
        private const byte AreaFlags = 0x83;
        private const byte AreaDataBlocks = 0x84;
        private const byte AreaCounters = 0x1C;
        private const byte AreaTimers = 0x1D;

        private readonly byte _Mpi;
        private readonly object _Lock = new object();
        private TcpClient _Client;
        private NetworkStream _Stream;
        private ushort _PduReference;
        private int _PduSize = 240;

        public int Timeout { get; set; } = 3000;

        public IBHLinkComm(byte mpi)
        {
            _Mpi = mpi;
        }

        public bool IsConnected
        {
            get { return _Client != null && _Client.Connected; }
        }

        /// <summary>
        /// Opens the connection: TCP, the ISO transport connection, then the S7 communication
        /// setup, which gives the PDU size the station accepts.
        /// </summary>
        public bool Connect(string ip, ushort port, out string error)
        {
            error = "";
            lock (_Lock)
            {
                try
                {
                    CloseSocket();
                    _Client = new TcpClient();
                    IAsyncResult ar = _Client.BeginConnect(ip, port, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(Timeout))
                    {
                        CloseSocket();
                        error = "Timeout connecting to " + ip + ":" + port;
                        return false;
                    }
                    _Client.EndConnect(ar);
                    _Client.NoDelay = true;
                    _Stream = _Client.GetStream();
                    _Stream.ReadTimeout = Timeout;
                    _Stream.WriteTimeout = Timeout;

                    // COTP connection request: source reference 1, class 0, TPDU size 1024,
                    // calling TSAP 0x0100, called TSAP 0x03 <mpi>.
                    byte[] cr = { 0x11, 0xE0, 0x00, 0x00, 0x00, 0x01, 0x00,
                                  0xC0, 0x01, 0x0A,
                                  0xC1, 0x02, 0x01, 0x00,
                                  0xC2, 0x02, 0x03, _Mpi };
                    SendTpkt(cr);
                    byte[] cc = ReceiveTpkt();
                    if (cc.Length < 2 || cc[1] != 0xD0)
                    {
                        error = "The gateway refused the connection to MPI address " + _Mpi;
                        CloseSocket();
                        return false;
                    }

                    // S7 setup communication: 1 job calling and called, PDU size 480.
                    byte[] setup = { 0xF0, 0x00, 0x00, 0x01, 0x00, 0x01, 0x01, 0xE0 };
                    byte[] answer = Exchange(0x01, setup, new byte[0], out byte[] param, out _);
                    if (answer == null || param.Length < 8)
                    {
                        error = "No answer to the communication setup";
                        CloseSocket();
                        return false;
                    }
                    _PduSize = (param[6] << 8) | param[7];
                    return true;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    CloseSocket();
                    return false;
                }
            }
        }

        public void Disconnect()
        {
            lock (_Lock)
            {
                CloseSocket();
            }
        }

        /// <summary>
        /// Reads the station's operating state: online is true when the station answers, opState
        /// when it is in RUN. Returns 0, or -1 when the station could not be asked (error says why).
        /// </summary>
        public int GetOperationState(out bool online, out bool opState, out string error)
        {
            online = false;
            opState = false;
            error = "";
            lock (_Lock)
            {
                try
                {
                    if (!IsConnected)
                    {
                        error = "Not connected.";
                        return -1;
                    }
                    // User data, CPU functions (group 4), read SZL (subfunction 1), ID 0x0424 index 0.
                    byte[] param = { 0x00, 0x01, 0x12, 0x04, 0x11, 0x44, 0x01, 0x00 };
                    byte[] data = { 0xFF, 0x09, 0x00, 0x04, 0x04, 0x24, 0x00, 0x00 };
                    byte[] answer = Exchange(0x07, param, data, out _, out byte[] answerData);
                    if (answer == null || answerData.Length < 12 || answerData[0] != 0xFF)
                    {
                        error = "The station gave no status.";
                        return -1;
                    }
                    online = true;
                    // Record after the SZL header (ID, index, record length, count): the mode is
                    // the low nibble of its fourth byte, 8 for RUN.
                    int record = 4 + 8;
                    if (answerData.Length > record + 3)
                    {
                        opState = (answerData[record + 3] & 0x0F) == 0x08;
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    CloseSocket();
                    return -1;
                }
            }
        }

        #region reading
        public bool ReadByte(ObjectTypes type, ushort address, ushort count, ref byte[] data, ref string error, ushort dataBlock)
        {
            byte[] raw = ReadBytes(type, address, count, dataBlock, ref error);
            if (raw == null) return false;
            data = raw;
            return true;
        }

        public bool ReadWord(ObjectTypes type, ushort address, ushort count, ref ushort[] data, ref string error, ushort dataBlock)
        {
            byte[] raw = ReadBytes(type, address, count * 2, dataBlock, ref error);
            if (raw == null) return false;
            data = new ushort[count];
            for (int i = 0; i < count; i++) data[i] = (ushort)((raw[2 * i] << 8) | raw[2 * i + 1]);
            return true;
        }

        public bool ReadInt16(ObjectTypes type, ushort address, ushort count, ref short[] data, ref string error, ushort dataBlock)
        {
            byte[] raw = ReadBytes(type, address, count * 2, dataBlock, ref error);
            if (raw == null) return false;
            data = new short[count];
            for (int i = 0; i < count; i++) data[i] = (short)((raw[2 * i] << 8) | raw[2 * i + 1]);
            return true;
        }

        public bool ReadDWord(ObjectTypes type, ushort address, ushort count, ref uint[] data, ref string error, ushort dataBlock)
        {
            byte[] raw = ReadBytes(type, address, count * 4, dataBlock, ref error);
            if (raw == null) return false;
            data = new uint[count];
            for (int i = 0; i < count; i++) data[i] = GetUInt32(raw, 4 * i);
            return true;
        }

        public bool ReadInt32(ObjectTypes type, ushort address, ushort count, ref int[] data, ref string error, ushort dataBlock)
        {
            byte[] raw = ReadBytes(type, address, count * 4, dataBlock, ref error);
            if (raw == null) return false;
            data = new int[count];
            for (int i = 0; i < count; i++) data[i] = (int)GetUInt32(raw, 4 * i);
            return true;
        }

        public bool ReadFloat32(ObjectTypes type, ushort address, ushort count, ref float[] data, ref string error, ushort dataBlock)
        {
            byte[] raw = ReadBytes(type, address, count * 4, dataBlock, ref error);
            if (raw == null) return false;
            data = new float[count];
            for (int i = 0; i < count; i++) data[i] = BitConverter.ToSingle(BitConverter.GetBytes(GetUInt32(raw, 4 * i)), 0);
            return true;
        }
        #endregion

        #region writing
        public bool WriteByte(ObjectTypes type, ushort address, ushort count, byte[] data, out string error, ushort dataBlock)
        {
            byte[] raw = new byte[count];
            Array.Copy(data, raw, count);
            return WriteBytes(type, address, raw, dataBlock, out error);
        }

        public bool WriteWord(ObjectTypes type, ushort address, ushort count, ushort[] data, out string error, ushort dataBlock)
        {
            byte[] raw = new byte[count * 2];
            for (int i = 0; i < count; i++) { raw[2 * i] = (byte)(data[i] >> 8); raw[2 * i + 1] = (byte)data[i]; }
            return WriteBytes(type, address, raw, dataBlock, out error);
        }

        public bool WriteInt16(ObjectTypes type, ushort address, ushort count, short[] data, out string error, ushort dataBlock)
        {
            byte[] raw = new byte[count * 2];
            for (int i = 0; i < count; i++) { raw[2 * i] = (byte)(data[i] >> 8); raw[2 * i + 1] = (byte)data[i]; }
            return WriteBytes(type, address, raw, dataBlock, out error);
        }

        public bool WriteDWord(ObjectTypes type, ushort address, ushort count, uint[] data, out string error, ushort dataBlock)
        {
            byte[] raw = new byte[count * 4];
            for (int i = 0; i < count; i++) PutUInt32(raw, 4 * i, data[i]);
            return WriteBytes(type, address, raw, dataBlock, out error);
        }

        public bool WriteInt32(ObjectTypes type, ushort address, ushort count, int[] data, out string error, ushort dataBlock)
        {
            byte[] raw = new byte[count * 4];
            for (int i = 0; i < count; i++) PutUInt32(raw, 4 * i, (uint)data[i]);
            return WriteBytes(type, address, raw, dataBlock, out error);
        }

        public bool WriteFloat32(ObjectTypes type, ushort address, ushort count, float[] data, out string error, ushort dataBlock)
        {
            byte[] raw = new byte[count * 4];
            for (int i = 0; i < count; i++) PutUInt32(raw, 4 * i, BitConverter.ToUInt32(BitConverter.GetBytes(data[i]), 0));
            return WriteBytes(type, address, raw, dataBlock, out error);
        }
        #endregion

        #region S7 services
        /// <summary>Reads length bytes, in parts that fit the PDU; null on failure.</summary>
        private byte[] ReadBytes(ObjectTypes type, ushort address, int length, ushort dataBlock, ref string error)
        {
            lock (_Lock)
            {
                try
                {
                    if (!IsConnected) { error = "Not connected."; return null; }
                    byte[] result = new byte[length];
                    int done = 0;
                    int maxPart = _PduSize - 18;
                    while (done < length)
                    {
                        int part = Math.Min(maxPart, length - done);
                        byte[] param = new byte[14];
                        param[0] = 0x04; param[1] = 0x01;
                        WriteItem(param, 2, type, address + done, part, dataBlock);
                        if (Exchange(0x01, param, new byte[0], out _, out byte[] data) == null)
                        {
                            error = "No answer to the read request.";
                            return null;
                        }
                        if (data.Length < 4 || data[0] != 0xFF)
                        {
                            error = "The station refused the read (code 0x" + (data.Length > 0 ? data[0].ToString("X2") : "--") + ").";
                            return null;
                        }
                        Array.Copy(data, 4, result, done, Math.Min(part, data.Length - 4));
                        done += part;
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    CloseSocket();
                    return null;
                }
            }
        }

        private bool WriteBytes(ObjectTypes type, ushort address, byte[] raw, ushort dataBlock, out string error)
        {
            error = "";
            lock (_Lock)
            {
                try
                {
                    if (!IsConnected) { error = "Not connected."; return false; }
                    int done = 0;
                    int maxPart = _PduSize - 28;
                    while (done < raw.Length)
                    {
                        int part = Math.Min(maxPart, raw.Length - done);
                        byte[] param = new byte[14];
                        param[0] = 0x05; param[1] = 0x01;
                        WriteItem(param, 2, type, address + done, part, dataBlock);
                        byte[] data = new byte[4 + part];
                        data[0] = 0x00; data[1] = 0x04;
                        data[2] = (byte)((part * 8) >> 8); data[3] = (byte)(part * 8);
                        Array.Copy(raw, done, data, 4, part);
                        if (Exchange(0x01, param, data, out _, out byte[] answer) == null)
                        {
                            error = "No answer to the write request.";
                            return false;
                        }
                        if (answer.Length < 1 || answer[0] != 0xFF)
                        {
                            error = "The station refused the write (code 0x" + (answer.Length > 0 ? answer[0].ToString("X2") : "--") + ").";
                            return false;
                        }
                        done += part;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    CloseSocket();
                    return false;
                }
            }
        }

        /// <summary>An item of the any-pointer form: bytes, count, data block, area, bit address.</summary>
        private static void WriteItem(byte[] buffer, int offset, ObjectTypes type, int address, int count, ushort dataBlock)
        {
            byte area = AreaOf(type);
            int bitAddress = address * 8;
            buffer[offset] = 0x12; buffer[offset + 1] = 0x0A; buffer[offset + 2] = 0x10;
            buffer[offset + 3] = 0x02;
            buffer[offset + 4] = (byte)(count >> 8); buffer[offset + 5] = (byte)count;
            ushort db = area == AreaDataBlocks ? dataBlock : (ushort)0;
            buffer[offset + 6] = (byte)(db >> 8); buffer[offset + 7] = (byte)db;
            buffer[offset + 8] = area;
            buffer[offset + 9] = (byte)(bitAddress >> 16); buffer[offset + 10] = (byte)(bitAddress >> 8); buffer[offset + 11] = (byte)bitAddress;
        }

        private static byte AreaOf(ObjectTypes type)
        {
            switch (type)
            {
                case ObjectTypes.Input: return AreaInputs;
                case ObjectTypes.Output: return AreaOutputs;
                case ObjectTypes.Merker: return AreaFlags;
                case ObjectTypes.Counter: return AreaCounters;
                case ObjectTypes.Time: return AreaTimers;
                default: return AreaDataBlocks;
            }
        }

        /// <summary>
        /// Sends an S7 PDU (job 1 or user data 7) and returns the answer's PDU with its parameter
        /// and data parts; null when the answer reports an error or does not match the request.
        /// </summary>
        private byte[] Exchange(byte rosctr, byte[] param, byte[] data, out byte[] answerParam, out byte[] answerData)
        {
            answerParam = new byte[0];
            answerData = new byte[0];
            ushort reference = ++_PduReference;
            byte[] pdu = new byte[3 + 10 + param.Length + data.Length];
            pdu[0] = 0x02; pdu[1] = 0xF0; pdu[2] = 0x80; // COTP data, last unit
            pdu[3] = 0x32; pdu[4] = rosctr;
            pdu[7] = (byte)(reference >> 8); pdu[8] = (byte)reference;
            pdu[9] = (byte)(param.Length >> 8); pdu[10] = (byte)param.Length;
            pdu[11] = (byte)(data.Length >> 8); pdu[12] = (byte)data.Length;
            Array.Copy(param, 0, pdu, 13, param.Length);
            Array.Copy(data, 0, pdu, 13 + param.Length, data.Length);
            SendTpkt(pdu);

            byte[] answer = ReceiveTpkt();
            if (answer.Length < 13 || answer[3] != 0x32)
                return null;
            byte answerType = answer[4];
            int headerLength = (answerType == 0x02 || answerType == 0x03) ? 12 : 10;
            if (answer.Length < 3 + headerLength)
                return null;
            if (((answer[7] << 8) | answer[8]) != reference)
                return null;
            if (headerLength == 12 && (answer[13] != 0 || answer[14] != 0))
                return null;
            int paramLength = (answer[9] << 8) | answer[10];
            int dataLength = (answer[11] << 8) | answer[12];
            int start = 3 + headerLength;
            if (answer.Length < start + paramLength + dataLength)
                return null;
            answerParam = new byte[paramLength];
            Array.Copy(answer, start, answerParam, 0, paramLength);
            answerData = new byte[dataLength];
            Array.Copy(answer, start + paramLength, answerData, 0, dataLength);
            return answer;
        }

        private void SendTpkt(byte[] payload)
        {
            int length = payload.Length + 4;
            byte[] frame = new byte[length];
            frame[0] = 0x03; frame[1] = 0x00;
            frame[2] = (byte)(length >> 8); frame[3] = (byte)length;
            Array.Copy(payload, 0, frame, 4, payload.Length);
            _Stream.Write(frame, 0, frame.Length);
        }

        /// <summary>Reads one TPKT and returns what follows its header (the COTP part and the PDU).</summary>
        private byte[] ReceiveTpkt()
        {
            byte[] header = ReadExactly(4);
            if (header[0] != 0x03)
                throw new InvalidOperationException("Not an ISO on TCP packet.");
            int length = (header[2] << 8) | header[3];
            return ReadExactly(length - 4);
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _Stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new InvalidOperationException("The gateway closed the connection.");
                read += n;
            }
            return buffer;
        }

        private void CloseSocket()
        {
            try { _Stream?.Close(); } catch { }
            try { _Client?.Close(); } catch { }
            _Stream = null;
            _Client = null;
        }
        #endregion

        private static uint GetUInt32(byte[] raw, int offset)
        {
            return (uint)((raw[offset] << 24) | (raw[offset + 1] << 16) | (raw[offset + 2] << 8) | raw[offset + 3]);
        }

        private static void PutUInt32(byte[] raw, int offset, uint value)
        {
            raw[offset] = (byte)(value >> 24); raw[offset + 1] = (byte)(value >> 16);
            raw[offset + 2] = (byte)(value >> 8); raw[offset + 3] = (byte)value;
        }
    }
}
