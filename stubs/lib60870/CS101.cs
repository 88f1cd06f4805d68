// Stand-in for lib60870.NET (lib60870.CS101, lib60870.linklayer): the IEC 60870-5-101 slave on a serial line. FT 1.2
// frames: fixed length (0x10 C A CS 0x16), variable length (0x68 L L 0x68 C A ASDU CS 0x16) and the single
// character acknowledge 0xE5. Unbalanced mode: the slave is polled: it answers link reset and status requests,
// takes user data, and gives class 1 data (access demand bit set while some waits) or class 2 data when asked.
// Balanced mode: the slave also resets the master's link and sends its data itself, confirmed and repeated on timeout.
// Frame-count bits detect repeated requests, which are answered with the previous response.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using lib60870.linklayer;

namespace lib60870.linklayer
{
    public enum LinkLayerMode { UNBALANCED, BALANCED }

    public class LinkLayerParameters
    {
        /// <summary>Bytes of link address: 0 (balanced only), 1 or 2.</summary>
        public int AddressLength { get; set; } = 1;
        /// <summary>Milliseconds to wait for an acknowledge before repeating (balanced mode).</summary>
        public int TimeoutForACK { get; set; } = 1000;
        /// <summary>Answer with 0xE5 instead of a fixed-length ACK / NACK-no-data frame.</summary>
        public bool UseSingleCharACK { get; set; } = true;

        public LinkLayerParameters Clone() { return (LinkLayerParameters)MemberwiseClone(); }
    }
}

namespace lib60870.CS101
{
    public class CS101Slave : Slave, IMasterConnection
    {
        private const int FcResetLink = 0, FcResetProcess = 1, FcTest = 2, FcUserDataConfirmed = 3, FcUserDataNoReply = 4,
            FcRequestStatus = 9, FcRequestClass1 = 10, FcRequestClass2 = 11;
        private const int RespAck = 0, RespNack = 1, RespUserData = 8, RespNackNoData = 9, RespStatus = 11;
        private const int MaxRepeats = 3;

        private readonly Func<byte[]> _read;
        private readonly Action<byte[]> _write;
        private readonly Func<bool> _isOpen;
        private readonly LinkLayerParameters _llp;
        private readonly List<byte> _buffer = new List<byte>();
        private readonly Queue<byte[]> _class1 = new Queue<byte[]>();
        private readonly Queue<byte[]> _class2 = new Queue<byte[]>();
        private int _class1Size = 100, _class2Size = 100;
        private RawMessageHandler _receivedRaw; private object _receivedRawParameter;
        private RawMessageHandler _sentRaw; private object _sentRawParameter;
        private int _lastFcb = -1;
        private byte[] _lastResponse;
        // balanced mode, primary side
        private enum PrimaryState { Idle, AwaitStatus, AwaitReset, Available, AwaitAck }
        private PrimaryState _primary = PrimaryState.Idle;
        private bool _fcb;
        private byte[] _pendingFrame;
        private DateTime _sentAt;
        private int _repeats;
        private bool _stopped;

        public CS101Slave(SerialPort port, LinkLayerParameters parameters)
            : this(() => ReadAvailable(port), frame => port.Write(frame, 0, frame.Length), () => port != null && port.IsOpen, parameters)
        {
        }

        /// <summary>A slave on any byte channel (read what is there, write a frame, whether it is open).</summary>
        internal CS101Slave(Func<byte[]> read, Action<byte[]> write, Func<bool> isOpen, LinkLayerParameters parameters)
        {
            _read = read;
            _write = write;
            _isOpen = isOpen;
            _llp = parameters ?? new LinkLayerParameters();
            Parameters = new ApplicationLayerParameters { SizeOfCOT = 1, SizeOfCA = 1, SizeOfIOA = 2, MaxAsduLength = 254 };
            LinkLayerMode = LinkLayerMode.UNBALANCED;
        }

        public ApplicationLayerParameters Parameters { get; private set; }
        public int LinkLayerAddress { get; set; }
        public int LinkLayerAddressOtherStation { get; set; }
        public LinkLayerMode LinkLayerMode { get; set; }

        public ApplicationLayerParameters GetApplicationLayerParameters() { return Parameters; }

        public void SetUserDataQueueSizes(int class1QueueSize, int class2QueueSize)
        {
            _class1Size = Math.Max(1, class1QueueSize);
            _class2Size = Math.Max(1, class2QueueSize);
        }

        public void SetReceivedRawMessageHandler(RawMessageHandler handler, object parameter) { _receivedRaw = handler; _receivedRawParameter = parameter; }
        public void SetSentRawMessageHandler(RawMessageHandler handler, object parameter) { _sentRaw = handler; _sentRawParameter = parameter; }

        public void EnqueueUserDataClass1(ASDU asdu) { Enqueue(_class1, _class1Size, asdu); }
        public void EnqueueUserDataClass2(ASDU asdu) { Enqueue(_class2, _class2Size, asdu); }

        private static void Enqueue(Queue<byte[]> queue, int size, ASDU asdu)
        {
            lock (queue)
            {
                if (queue.Count >= size) queue.Dequeue();
                queue.Enqueue(asdu.AsByteArray());
            }
        }

        // Answers to received ASDUs go out as class 1 data.
        public void SendASDU(ASDU asdu) { EnqueueUserDataClass1(asdu); }
        public void SendACT_CON(ASDU asdu, bool negative) { SendASDU(Confirmation(asdu, negative)); }
        public void SendACT_TERM(ASDU asdu) { SendASDU(asdu.Mirror(CauseOfTransmission.ACTIVATION_TERMINATION, asdu.IsNegative)); }

        public void Stop()
        {
            _stopped = true;
        }

        /// <summary>Reads what the serial port holds, answers complete frames and, in balanced mode, sends own data.</summary>
        public void Run()
        {
            if (_stopped || !_isOpen())
                return;
            _buffer.AddRange(_read());
            byte[] frame;
            while ((frame = NextFrame()) != null)
                HandleFrame(frame);
            if (LinkLayerMode == LinkLayerMode.BALANCED)
                RunPrimary();
        }

        /// <summary>Takes one complete frame from the buffer (dropping bytes that start no frame); null if none.</summary>
        private byte[] NextFrame()
        {
            while (_buffer.Count > 0)
            {
                int a = _llp.AddressLength;
                switch (_buffer[0])
                {
                    case 0xE5:
                        _buffer.RemoveAt(0);
                        return new byte[] { 0xE5 };
                    case 0x10:
                        if (_buffer.Count < 4 + a) return null;
                        var fixedFrame = _buffer.Take(4 + a).ToArray();
                        if (fixedFrame[3 + a] == 0x16 && Checksum(fixedFrame, 1, 1 + a) == fixedFrame[2 + a])
                        {
                            _buffer.RemoveRange(0, 4 + a);
                            return fixedFrame;
                        }
                        break;
                    case 0x68:
                        if (_buffer.Count < 4) return null;
                        int length = _buffer[1];
                        if (_buffer[2] == length && _buffer[3] == 0x68)
                        {
                            if (_buffer.Count < length + 6) return null;
                            var variable = _buffer.Take(length + 6).ToArray();
                            if (variable[length + 5] == 0x16 && Checksum(variable, 4, length) == variable[length + 4])
                            {
                                _buffer.RemoveRange(0, length + 6);
                                return variable;
                            }
                        }
                        break;
                }
                _buffer.RemoveAt(0);   // not the start of a valid frame
            }
            return null;
        }

        private static byte Checksum(byte[] b, int start, int count)
        {
            int sum = 0;
            for (int i = start; i < start + count; i++) sum += b[i];
            return (byte)sum;
        }

        private void HandleFrame(byte[] frame)
        {
            if (_receivedRaw != null) _receivedRaw(_receivedRawParameter, frame, frame.Length);
            if (frame.Length == 1)
            {
                OnPrimaryAnswer(RespAck);   // single char ACK
                return;
            }
            bool variable = frame[0] == 0x68;
            int c = variable ? frame[4] : frame[1];
            int addressStart = variable ? 5 : 2;
            int address = 0;
            for (int i = 0; i < _llp.AddressLength; i++) address |= frame[addressStart + i] << (8 * i);
            bool prm = (c & 0x40) != 0;
            int function = c & 0x0F;
            if (!prm)
            {
                OnPrimaryAnswer(function);
                return;
            }
            int broadcast = _llp.AddressLength == 2 ? 0xFFFF : 0xFF;
            if (_llp.AddressLength > 0 && address != LinkLayerAddress && address != broadcast)
                return;
            bool fcv = (c & 0x10) != 0, fcb = (c & 0x20) != 0;
            if (fcv && _lastFcb == (fcb ? 1 : 0) && _lastResponse != null)
            {
                DebugLog("repeated frame, previous response sent again");
                Send(_lastResponse);
                return;
            }
            if (fcv) _lastFcb = fcb ? 1 : 0;

            ASDU asdu = null;
            if (variable)
            {
                int asduStart = addressStart + _llp.AddressLength;
                asdu = ASDU.Decode(Parameters, frame, asduStart, frame.Length - 2 - asduStart);
            }
            switch (function)
            {
                case FcResetLink:
                    _lastFcb = -1;
                    Respond(RespAck, null, address == broadcast);
                    break;
                case FcResetProcess:
                    Respond(RespAck, null, false);
                    break;
                case FcTest:
                    Respond(RespAck, null, false);
                    break;
                case FcRequestStatus:
                    Respond(RespStatus, null, false);
                    break;
                case FcUserDataConfirmed:
                    // Handled first, so the acknowledge already shows (ACD) the answers it queued.
                    if (asdu != null) HandleAsdu(this, asdu);
                    Respond(RespAck, null, address == broadcast);
                    break;
                case FcUserDataNoReply:
                    if (asdu != null) HandleAsdu(this, asdu);
                    break;
                case FcRequestClass1:
                case FcRequestClass2:
                    // With no class 2 data, a waiting class 1 is shown by the ACD bit of the answer.
                    byte[] data = Take(function == FcRequestClass1 ? _class1 : _class2);
                    Respond(data == null ? RespNackNoData : RespUserData, data, false);
                    break;
                default:
                    Respond(RespNack, null, false);
                    break;
            }
        }

        private static byte[] ReadAvailable(SerialPort port)
        {
            int available = port.BytesToRead;
            if (available <= 0) return new byte[0];
            var chunk = new byte[available];
            int n = port.Read(chunk, 0, available);
            return chunk.Take(n).ToArray();
        }

        private static byte[] Take(Queue<byte[]> queue)
        {
            lock (queue) return queue.Count > 0 ? queue.Dequeue() : null;
        }

        /// <summary>Secondary answer: fixed frame (or 0xE5), or user data in a variable frame.</summary>
        private void Respond(int function, byte[] asdu, bool broadcast)
        {
            if (broadcast) return;
            bool acd;
            lock (_class1) acd = _class1.Count > 0 && LinkLayerMode == LinkLayerMode.UNBALANCED;
            int c = function | (acd ? 0x20 : 0);
            byte[] response;
            if (asdu == null && _llp.UseSingleCharACK && !acd && (function == RespAck || function == RespNackNoData))
                response = new byte[] { 0xE5 };
            else
                response = Frame(c, LinkLayerAddress, asdu);
            _lastResponse = response;
            Send(response);
        }

        private byte[] Frame(int c, int address, byte[] asdu)
        {
            var f = new List<byte>();
            int a = _llp.AddressLength;
            if (asdu == null)
            {
                f.Add(0x10);
                f.Add((byte)c);
                for (int i = 0; i < a; i++) f.Add((byte)(address >> (8 * i)));
                f.Add(Checksum(f.ToArray(), 1, 1 + a));
                f.Add(0x16);
                return f.ToArray();
            }
            int length = 1 + a + asdu.Length;
            f.AddRange(new byte[] { 0x68, (byte)length, (byte)length, 0x68, (byte)c });
            for (int i = 0; i < a; i++) f.Add((byte)(address >> (8 * i)));
            f.AddRange(asdu);
            f.Add(Checksum(f.ToArray(), 4, length));
            f.Add(0x16);
            return f.ToArray();
        }

        private void Send(byte[] frame)
        {
            try
            {
                _write(frame);
                if (_sentRaw != null) _sentRaw(_sentRawParameter, frame, frame.Length);
            }
            catch (Exception e)
            {
                DebugLog("serial write failed: " + e.Message);
            }
        }

        #region balanced mode: the slave as primary station

        private void RunPrimary()
        {
            DateTime now = DateTime.UtcNow;
            if (_pendingFrame != null)
            {
                if ((now - _sentAt).TotalMilliseconds < _llp.TimeoutForACK) return;
                if (++_repeats > MaxRepeats)
                {
                    DebugLog("no answer from the master: link reset");
                    _pendingFrame = null;
                    _primary = PrimaryState.Idle;
                    return;
                }
                SendPrimary(_pendingFrame);
                return;
            }
            switch (_primary)
            {
                case PrimaryState.Idle:
                    _primary = PrimaryState.AwaitStatus;
                    SendPrimary(Frame(0x40 | FcRequestStatus | 0x80 * 0, LinkLayerAddressOtherStation, null));
                    break;
                case PrimaryState.Available:
                    byte[] data = Take(_class1) ?? Take(_class2);
                    if (data == null) return;
                    _fcb = !_fcb;
                    _primary = PrimaryState.AwaitAck;
                    SendPrimary(Frame(0x40 | 0x10 | (_fcb ? 0x20 : 0) | FcUserDataConfirmed, LinkLayerAddressOtherStation, data));
                    break;
            }
        }

        private void SendPrimary(byte[] frame)
        {
            _pendingFrame = frame;
            _sentAt = DateTime.UtcNow;
            Send(frame);
        }

        /// <summary>The master answered a frame this slave sent as primary.</summary>
        private void OnPrimaryAnswer(int function)
        {
            if (LinkLayerMode != LinkLayerMode.BALANCED || _pendingFrame == null) return;
            _pendingFrame = null;
            _repeats = 0;
            switch (_primary)
            {
                case PrimaryState.AwaitStatus:
                    if (function == RespStatus)
                    {
                        _primary = PrimaryState.AwaitReset;
                        _fcb = false;
                        SendPrimary(Frame(0x40 | FcResetLink, LinkLayerAddressOtherStation, null));
                    }
                    break;
                case PrimaryState.AwaitReset:
                    _primary = function == RespAck ? PrimaryState.Available : PrimaryState.Idle;
                    break;
                case PrimaryState.AwaitAck:
                    _primary = function == RespAck ? PrimaryState.Available : PrimaryState.Idle;
                    break;
            }
        }

        #endregion
    }
}
