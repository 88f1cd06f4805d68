// Stand-in for the WSMBT Modbus TCP master component: the master control. Modbus TCP (MBAP header with
// transaction id), Modbus UDP (unicast, broadcast, multicast), and RTU or ASCII frames over a TCP connection
// (serial-to-Ethernet gateways). Each request waits ResponseTimeout ms for its answer. Without a valid licence key
// the control works for the demo period, then every request answers DEMO_TIMEOUT.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ModbusStandIn;

namespace WSMBT
{
    /// <summary>Transport. TCP_IP/TCP_CLIENT and UDP_IP/UDP_CLIENT name the same modes in different versions.</summary>
    public enum Mode
    {
        TCP = 0, TCP_IP = 0, TCP_CLIENT = 0,
        UDP = 1, UDP_IP = 1, UDP_CLIENT = 1,
        UDP_CLIENT_BROADCAST = 2,
        UDP_CLIENT_MULTICAST = 3,
        RTU = 4,
        ASCII = 5
    }

    public enum Result
    {
        SUCCESS = 0,
        ILLEGAL_FUNCTION = 1, ILLEGAL_DATA_ADDRESS = 2, ILLEGAL_DATA_VALUE = 3, SLAVE_DEVICE_FAILURE = 4, ACKNOWLEDGE = 5,
        SLAVE_DEVICE_BUSY = 6, NEGATIVE_ACKNOWLEDGE = 7, MEMORY_PARITY_ERROR = 8, GATEWAY_PATH_UNAVAILABLE = 10,
        GATEWAY_TARGET_DEVICE_FAILED_TO_RESPOND = 11,
        CONNECT_ERROR = 100, TCP_UDP_CONNECT_ERROR = 100,
        CONNECT_TIMEOUT = 101, TCP_UDP_CONNECT_TIMEOUT = 101,
        WRITE = 102, READ = 103, RESPONSE_TIMEOUT = 104, ISCLOSED = 105, CRC = 106, RESPONSE = 107, BYTECOUNT = 108,
        QUANTITY = 109, FUNCTION = 110, TRANSACTIONID = 111, DEMO_TIMEOUT = 112, ILLEGAL_ARGUMENT = 113
    }

    public class WSMBTControl : IDisposable
    {
        private readonly DemoLicence _licence = new DemoLicence();
        private Socket _socket;
        private IPEndPoint _remote;
        private ushort _transaction;
        private string _lastError = "";

        public Mode Mode { get; set; }
        /// <summary>Milliseconds to wait for a response.</summary>
        public int ResponseTimeout { get; set; } = 1000;
        // milliseconds to wait for the TCP connection; multicast TTL for UDP_CLIENT_MULTICAST
        private const int ConnectTimeout = 1000;
        private const int MulticastTtl = 1;

        public void LicenseKey(string key) { _licence.SetKey(key); }

        public string GetLastErrorString() { return _lastError; }

        public Result Connect(string ipAddress, int port)
        {
            Close();
            try
            {
                IPAddress address;
                if (!IPAddress.TryParse(ipAddress, out address)) address = Dns.GetHostAddresses(ipAddress)[0];
                _remote = new IPEndPoint(address, port);
                if (Mode == Mode.UDP || Mode == Mode.UDP_CLIENT_BROADCAST || Mode == Mode.UDP_CLIENT_MULTICAST)
                {
                    _socket = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                    if (Mode == Mode.UDP_CLIENT_BROADCAST) _socket.EnableBroadcast = true;
                    if (Mode == Mode.UDP_CLIENT_MULTICAST) _socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, MulticastTtl);
                    _socket.Bind(new IPEndPoint(address.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
                    return Ok();
                }
                _socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                IAsyncResult connect = _socket.BeginConnect(_remote, null, null);
                if (!connect.AsyncWaitHandle.WaitOne(ConnectTimeout))
                {
                    Close();
                    return Fail(Result.CONNECT_TIMEOUT, "Connect timeout to " + _remote);
                }
                _socket.EndConnect(connect);
                return Ok();
            }
            catch (Exception e)
            {
                Close();
                return Fail(Result.CONNECT_ERROR, e.Message);
            }
        }

        public void Close()
        {
            if (_socket != null)
            {
                try { _socket.Close(); } catch { }
                _socket = null;
            }
        }

        public void Dispose() { Close(); }

        public Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils) { return ReadCoils(unitId, address, quantity, coils, 0); }
        public Result ReadCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset) { return ReadBits(1, unitId, address, quantity, coils, offset); }
        public Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] inputs) { return ReadDiscreteInputs(unitId, address, quantity, inputs, 0); }
        public Result ReadDiscreteInputs(byte unitId, ushort address, ushort quantity, bool[] inputs, int offset) { return ReadBits(2, unitId, address, quantity, inputs, offset); }
        public Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, short[] registers) { return ReadHoldingRegisters(unitId, address, quantity, registers, 0); }
        public Result ReadHoldingRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset) { return ReadWords(3, unitId, address, quantity, registers, offset); }
        public Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, short[] registers) { return ReadInputRegisters(unitId, address, quantity, registers, 0); }
        public Result ReadInputRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset) { return ReadWords(4, unitId, address, quantity, registers, offset); }

        public Result WriteSingleCoil(byte unitId, ushort address, bool coil) { byte[] r; return Request(unitId, Pdu.WriteSingleCoil(address, coil), out r); }
        public Result WriteSingleRegister(byte unitId, ushort address, short register) { byte[] r; return Request(unitId, Pdu.WriteSingleRegister(address, register), out r); }

        public Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils) { return WriteMultipleCoils(unitId, address, quantity, coils, 0); }
        public Result WriteMultipleCoils(byte unitId, ushort address, ushort quantity, bool[] coils, int offset)
        {
            if (coils == null || quantity < 1 || quantity > 1968 || offset + quantity > coils.Length) return Fail(Result.ILLEGAL_ARGUMENT, "Bad coil quantity.");
            byte[] r; return Request(unitId, Pdu.WriteMultipleCoils(address, quantity, coils, offset), out r);
        }

        public Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, short[] registers) { return WriteMultipleRegisters(unitId, address, quantity, registers, 0); }
        public Result WriteMultipleRegisters(byte unitId, ushort address, ushort quantity, short[] registers, int offset)
        {
            if (registers == null || quantity < 1 || quantity > 123 || offset + quantity > registers.Length) return Fail(Result.ILLEGAL_ARGUMENT, "Bad register quantity.");
            byte[] r; return Request(unitId, Pdu.WriteMultipleRegisters(address, quantity, registers, offset), out r);
        }

        public Result MaskWriteRegister(byte unitId, ushort address, ushort andMask, ushort orMask)
        {
            byte[] r; return Request(unitId, Pdu.MaskWriteRegister(address, andMask, orMask), out r);
        }

        private Result ReadBits(byte function, byte unitId, ushort address, ushort quantity, bool[] target, int offset)
        {
            if (target == null || quantity < 1 || quantity > 2000 || offset + quantity > target.Length) return Fail(Result.ILLEGAL_ARGUMENT, "Bad quantity.");
            byte[] response;
            Result r = Request(unitId, Pdu.ReadRequest(function, address, quantity), out response);
            if (r == Result.SUCCESS) Pdu.CopyBits(response, quantity, target, offset);
            return r;
        }

        private Result ReadWords(byte function, byte unitId, ushort address, ushort quantity, short[] target, int offset)
        {
            if (target == null || quantity < 1 || quantity > 125 || offset + quantity > target.Length) return Fail(Result.ILLEGAL_ARGUMENT, "Bad quantity.");
            byte[] response;
            Result r = Request(unitId, Pdu.ReadRequest(function, address, quantity), out response);
            if (r == Result.SUCCESS) Pdu.CopyRegisters(response, quantity, target, offset);
            return r;
        }

        private Result Request(byte unitId, byte[] pdu, out byte[] response)
        {
            response = null;
            if (_licence.Expired) return Fail(Result.DEMO_TIMEOUT, "Demo period expired: no valid licence key.");
            if (_socket == null) return Fail(Result.ISCLOSED, "The connection is closed.");
            try
            {
                bool udp = _socket.SocketType == SocketType.Dgram;
                bool broadcast = Mode == Mode.UDP_CLIENT_BROADCAST || Mode == Mode.UDP_CLIENT_MULTICAST;
                _socket.ReceiveTimeout = ResponseTimeout;
                if (Mode == Mode.RTU || Mode == Mode.ASCII)
                    return SerialOverTcp(unitId, pdu, out response);

                ushort transaction = ++_transaction;
                var frame = new byte[7 + pdu.Length];
                frame[0] = (byte)(transaction >> 8); frame[1] = (byte)transaction;
                frame[4] = (byte)((pdu.Length + 1) >> 8); frame[5] = (byte)(pdu.Length + 1);
                frame[6] = unitId;
                Array.Copy(pdu, 0, frame, 7, pdu.Length);
                if (udp) _socket.SendTo(frame, _remote); else _socket.Send(frame);
                if (broadcast && unitId == 0) return Ok();   // broadcasts get no answer
                while (true)
                {
                    byte[] answer = udp ? ReceiveDatagram() : ReceiveMbap();
                    if (answer == null) return Fail(Result.RESPONSE_TIMEOUT, "No response within " + ResponseTimeout + " ms.");
                    int id = (answer[0] << 8) | answer[1];
                    if (id != transaction)
                    {
                        if (udp) continue;   // a late answer to an earlier request
                        return Fail(Result.TRANSACTIONID, "Answer to transaction " + id + " instead of " + transaction + ".");
                    }
                    response = new byte[answer.Length - 7];
                    Array.Copy(answer, 7, response, 0, response.Length);
                    return FromOutcome(Pdu.Check(pdu, response));
                }
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                    return Fail(Result.RESPONSE_TIMEOUT, "No response within " + ResponseTimeout + " ms.");
                Close();
                return Fail(Result.ISCLOSED, e.Message);
            }
        }

        private byte[] ReceiveDatagram()
        {
            var buffer = new byte[260];
            EndPoint from = new IPEndPoint(_remote.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
            int n = _socket.ReceiveFrom(buffer, ref from);
            if (n < 8) return null;
            var result = new byte[n];
            Array.Copy(buffer, result, n);
            return result;
        }

        private byte[] ReceiveMbap()
        {
            byte[] header = ReceiveExactly(7);
            if (header == null) return null;
            int length = (header[4] << 8) | header[5];
            if (length < 2 || length > 254) throw new SocketException((int)SocketError.ProtocolNotSupported);
            byte[] rest = ReceiveExactly(length - 1);
            if (rest == null) return null;
            var all = new byte[7 + rest.Length];
            Array.Copy(header, all, 7);
            Array.Copy(rest, 0, all, 7, rest.Length);
            return all;
        }

        private byte[] ReceiveExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _socket.Receive(buffer, read, count - read, SocketFlags.None);
                if (n <= 0) { Close(); return null; }
                read += n;
            }
            return buffer;
        }

        /// <summary>RTU or ASCII frames over the TCP connection.</summary>
        private Result SerialOverTcp(byte unitId, byte[] pdu, out byte[] response)
        {
            response = null;
            if (Mode == Mode.RTU)
            {
                _socket.Send(Pdu.RtuFrame(unitId, pdu));
                if (unitId == 0) return Ok();
                byte[] head = ReceiveExactly(3);
                if (head == null) return Fail(Result.RESPONSE_TIMEOUT, "No response.");
                var pduHead = new[] { head[1], head[2] };
                int pduLength = Pdu.ResponseLength(pduHead, 2);
                byte[] rest = ReceiveExactly(pduLength - 2 + 2);
                if (rest == null) return Fail(Result.RESPONSE_TIMEOUT, "No response.");
                var frame = new byte[3 + rest.Length];
                Array.Copy(head, frame, 3);
                Array.Copy(rest, 0, frame, 3, rest.Length);
                ushort crc = Pdu.Crc16(frame, 0, frame.Length - 2);
                if (frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8)) return Fail(Result.CRC, "CRC error.");
                response = new byte[frame.Length - 3];
                Array.Copy(frame, 1, response, 0, response.Length);
                return FromOutcome(Pdu.Check(pdu, response));
            }
            _socket.Send(Pdu.AsciiFrame(unitId, pdu));
            if (unitId == 0) return Ok();
            var line = new StringBuilder();
            while (!line.ToString().EndsWith("\n"))
            {
                byte[] b = ReceiveExactly(1);
                if (b == null) return Fail(Result.RESPONSE_TIMEOUT, "No response.");
                line.Append((char)b[0]);
            }
            byte unit;
            response = Pdu.ParseAscii(line.ToString(), out unit);
            if (response == null) return Fail(Result.CRC, "LRC error.");
            return FromOutcome(Pdu.Check(pdu, response));
        }

        private Result FromOutcome(Outcome o)
        {
            switch (o)
            {
                case Outcome.Success: return Ok();
                case Outcome.Function: return Fail(Result.FUNCTION, "Response with another function code.");
                case Outcome.ByteCount: return Fail(Result.BYTECOUNT, "Wrong byte count in the response.");
                case Outcome.Response: return Fail(Result.RESPONSE, "Wrong response.");
                default: return Fail((Result)(int)o, "Modbus exception " + (int)o + " from the slave.");
            }
        }

        private Result Ok() { _lastError = ""; return Result.SUCCESS; }
        private Result Fail(Result r, string text) { _lastError = text; return r; }
    }
}
