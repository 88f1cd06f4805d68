// Stand-in for the WSMBS Modbus serial master component: the master control. Modbus RTU (CRC-16, 3.5 character
// silence) and Modbus ASCII (LRC, ':' ... CR LF) frames over System.IO.Ports.SerialPort. Each request waits
// ResponseTimeout ms for its answer. Without a valid licence key the control works for the demo period, then every
// request answers DEMO_TIMEOUT.
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using ModbusStandIn;

namespace WSMBS
{
    public enum Mode { RTU = 0, ASCII = 1 }

    public enum Parity { NONE = 0, ODD = 1, EVEN = 2 }

    public enum Result
    {
        SUCCESS = 0,
        ILLEGAL_FUNCTION = 1, ILLEGAL_DATA_ADDRESS = 2, ILLEGAL_DATA_VALUE = 3, SLAVE_DEVICE_FAILURE = 4, ACKNOWLEDGE = 5,
        SLAVE_DEVICE_BUSY = 6, NEGATIVE_ACKNOWLEDGE = 7, MEMORY_PARITY_ERROR = 8, GATEWAY_PATH_UNAVAILABLE = 10,
        GATEWAY_TARGET_DEVICE_FAILED_TO_RESPOND = 11,
        OPEN_ERROR = 100, PORT_ERROR = 100,
        WRITE = 102, READ = 103, RESPONSE_TIMEOUT = 104, ISCLOSED = 105, CRC = 106, RESPONSE = 107, BYTECOUNT = 108,
        QUANTITY = 109, FUNCTION = 110, DEMO_TIMEOUT = 112, ILLEGAL_ARGUMENT = 113
    }

    public class WSMBSControl : IDisposable
    {
        private readonly DemoLicence _licence = new DemoLicence();
        private SerialPort _port;
        private string _lastError = "";

        public Mode Mode { get; set; }
        public string PortName { get; set; } = "COM1";
        public int BaudRate { get; set; } = 9600;
        private const int DataBits = 8;
        /// <summary>1 or 2.</summary>
        public int StopBits { get; set; } = 1;
        public Parity Parity { get; set; } = Parity.EVEN;
        /// <summary>Milliseconds to wait for a response.</summary>
        public int ResponseTimeout { get; set; } = 1000;

        public void LicenseKey(string key) { _licence.SetKey(key); }

        public string GetLastErrorString() { return _lastError; }

        public string[] GetPortNames() { return SerialPort.GetPortNames(); }

        public Result Open()
        {
            Close();
            try
            {
                _port = new SerialPort(PortName, BaudRate, ToPortParity(Parity), DataBits,
                    StopBits == 2 ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One);
                _port.ReadTimeout = ResponseTimeout;
                _port.WriteTimeout = ResponseTimeout;
                _port.Open();
                return Ok();
            }
            catch (Exception e)
            {
                Close();
                return Fail(Result.OPEN_ERROR, e.Message);
            }
        }

        public void Close()
        {
            if (_port != null)
            {
                try { _port.Close(); _port.Dispose(); } catch { }
                _port = null;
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
            if (_port == null || !_port.IsOpen) return Fail(Result.ISCLOSED, "The port is closed.");
            try
            {
                _port.ReadTimeout = ResponseTimeout;
                _port.DiscardInBuffer();
                if (Mode == Mode.RTU)
                {
                    Thread.Sleep(SilenceMs());
                    byte[] frame = Pdu.RtuFrame(unitId, pdu);
                    _port.Write(frame, 0, frame.Length);
                    if (unitId == 0) { Thread.Sleep(SilenceMs()); return Ok(); }   // broadcasts get no answer
                    byte[] head = ReadExactly(3);
                    int pduLength = Pdu.ResponseLength(new[] { head[1], head[2] }, 2);
                    byte[] rest = ReadExactly(pduLength - 2 + 2);
                    var answer = new byte[3 + rest.Length];
                    Array.Copy(head, answer, 3);
                    Array.Copy(rest, 0, answer, 3, rest.Length);
                    ushort crc = Pdu.Crc16(answer, 0, answer.Length - 2);
                    if (answer[answer.Length - 2] != (byte)crc || answer[answer.Length - 1] != (byte)(crc >> 8)) return Fail(Result.CRC, "CRC error.");
                    if (answer[0] != unitId) return Fail(Result.RESPONSE, "Answer from slave " + answer[0] + " instead of " + unitId + ".");
                    response = new byte[answer.Length - 3];
                    Array.Copy(answer, 1, response, 0, response.Length);
                    return FromOutcome(Pdu.Check(pdu, response));
                }
                byte[] ascii = Pdu.AsciiFrame(unitId, pdu);
                _port.Write(ascii, 0, ascii.Length);
                if (unitId == 0) return Ok();
                var line = new StringBuilder();
                while (true)
                {
                    char c = (char)ReadExactly(1)[0];
                    if (line.Length == 0 && c != ':') continue;
                    line.Append(c);
                    if (c == '\n') break;
                    if (line.Length > 600) return Fail(Result.RESPONSE, "ASCII frame too long.");
                }
                byte unit;
                response = Pdu.ParseAscii(line.ToString(), out unit);
                if (response == null) return Fail(Result.CRC, "LRC error.");
                if (unit != unitId) return Fail(Result.RESPONSE, "Answer from slave " + unit + " instead of " + unitId + ".");
                return FromOutcome(Pdu.Check(pdu, response));
            }
            catch (TimeoutException)
            {
                return Fail(Result.RESPONSE_TIMEOUT, "No response within " + ResponseTimeout + " ms.");
            }
            catch (IOException e)
            {
                return Fail(Result.READ, e.Message);
            }
            catch (InvalidOperationException e)
            {
                Close();
                return Fail(Result.ISCLOSED, e.Message);
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
                read += _port.Read(buffer, read, count - read);
            return buffer;
        }

        /// <summary>3.5 character times (11 bits each), at least 2 ms.</summary>
        private int SilenceMs()
        {
            return Math.Max(2, (int)Math.Ceiling(3.5 * 11 * 1000.0 / Math.Max(1, BaudRate)));
        }

        private static System.IO.Ports.Parity ToPortParity(Parity p)
        {
            switch (p)
            {
                case Parity.NONE: return System.IO.Ports.Parity.None;
                case Parity.ODD: return System.IO.Ports.Parity.Odd;
                default: return System.IO.Ports.Parity.Even;
            }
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
