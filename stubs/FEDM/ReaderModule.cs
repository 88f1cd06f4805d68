// Plain stand-in for the FEIG OBID RFID reader SDK (FEDM.Core): ReaderModule and its port, asynchronous
// (notification) and buffered-read-mode table groups. The FEIG reader protocol is not in it: ConnectTCP opens a real
// TCP connection to the reader (so reachability is real, failures throw FeException), reader commands (status,
// inputs, outputs) answer FeErrors.NoReaderProtocol, the notification task holds its port but decodes nothing (no
// notifications reach the listener), and the buffered-read-mode table stays empty.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FEDM.Core
{
    public static class FeErrors
    {
        public const int Ok = 0;
        public const int NotConnected = -1101;
        public const int ConnectFailed = -1111;
        /// <summary>The stand-in does not speak the FEIG reader protocol.</summary>
        public const int NoReaderProtocol = -4034;
        public const int IndexOutOfRange = -4045;
    }

    public class FeException : Exception
    {
        public FeException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }

        public int ErrorCode { get; private set; }
    }

    /// <summary>The callbacks of the notification task.</summary>
    public interface INotificationListener
    {
        void OnNewNotification(int iError, string remoteIP, uint portNr);
        void OnNewInput(int error, byte input, string remoteIP, uint portNr);
        void OnNewPeopleCounterEvent(int error, uint counter1, uint counter2, uint counter3, uint counter4, string remoteIP, uint portNr, uint busAddress);
        void OnNewReaderDiagnostic(int error, IInfoGroup.ReaderDiagnostic diagnosticData, string remoteIP, uint portNr);
    }

    /// <summary>One output of a SetOutput command: number, type, mode, frequency and hold time (in 100 ms).</summary>
    public class OutputSetting
    {
        public OutputSetting(byte number, byte type, byte mode, byte frequency, uint holdTime)
        {
            Number = number; Type = type; Mode = mode; Frequency = frequency; HoldTime = holdTime;
        }

        public byte Number { get; private set; }
        public byte Type { get; private set; }
        public byte Mode { get; private set; }
        public byte Frequency { get; private set; }
        public uint HoldTime { get; private set; }
    }

    public class ReaderModule : IDisposable
    {
        private int _lastError;

        public ReaderModule()
        {
            IPort = new IPortGroup(this);
            IAsync = new IAsyncGroup();
            IBrmTable = new IBrmTableGroup();
        }

        public IPortGroup IPort { get; private set; }
        public IAsyncGroup IAsync { get; private set; }
        public IBrmTableGroup IBrmTable { get; private set; }

        /// <summary>The status byte of the reader's last answer; -1 when no answer came.</summary>
        public int GetLastStatus() { return -1; }

        public int GetLastError() { return _lastError; }

        public string GetStatusText(int status)
        {
            if (status < 0) return "No answer from the reader (the stand-in does not speak the reader protocol).";
            return status == 0 ? "OK" : "Status 0x" + status.ToString("X2");
        }

        private string GetErrorText(int error)
        {
            switch (error)
            {
                case FeErrors.Ok: return "OK";
                case FeErrors.NotConnected: return "Not connected.";
                case FeErrors.ConnectFailed: return "Connection to the reader failed.";
                case FeErrors.NoReaderProtocol: return "The reader protocol is not available in the stand-in.";
                default: return "Error " + error;
            }
        }

        /// <summary>Reads the digital inputs. Answers an error: no reader protocol.</summary>
        public int GetInput(ref uint input)
        {
            return _lastError = IPort.IsConnected() ? FeErrors.NoReaderProtocol : FeErrors.NotConnected;
        }

        /// <summary>Sets outputs. Throws: no reader protocol.</summary>
        public int SetOutput(OutputSetting[] settings)
        {
            _lastError = IPort.IsConnected() ? FeErrors.NoReaderProtocol : FeErrors.NotConnected;
            throw new FeException(_lastError, GetErrorText(_lastError));
        }

        public void Dispose()
        {
            try { IAsync.Stop(); } catch { }
            try { IPort.DisConnect(); } catch { }
        }
    }

    public class IPortGroup
    {
        private readonly ReaderModule _reader;
        private TcpClient _tcp;

        internal IPortGroup(ReaderModule reader) { _reader = reader; }

        private const int ConnectTimeout = 3000;

        /// <summary>Opens the TCP connection to the reader; throws FeException when it cannot be reached.</summary>
        public int ConnectTCP(string hostAddress, uint portNumber)
        {
            DisConnect();
            var tcp = new TcpClient();
            try
            {
                IAsyncResult connecting = tcp.BeginConnect(hostAddress, (int)portNumber, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(ConnectTimeout)) throw new TimeoutException("Timeout connecting to " + hostAddress + ":" + portNumber);
                tcp.EndConnect(connecting);
            }
            catch (Exception e)
            {
                tcp.Close();
                throw new FeException(FeErrors.ConnectFailed, "Connection to " + hostAddress + ":" + portNumber + " failed: " + e.Message);
            }
            _tcp = tcp;
            return FeErrors.Ok;
        }

        public bool IsConnected()
        {
            TcpClient tcp = _tcp;
            if (tcp == null || !tcp.Connected) return false;
            try
            {
                // a closed peer shows as readable with nothing to read
                Socket s = tcp.Client;
                return !(s.Poll(0, SelectMode.SelectRead) && s.Available == 0);
            }
            catch (Exception) { return false; }
        }

        public int DisConnect()
        {
            if (_tcp != null)
            {
                try { _tcp.Close(); } catch { }
                _tcp = null;
            }
            return FeErrors.Ok;
        }
    }

    public class IAsyncGroup
    {
        private TcpListener _listener;
        private Thread _acceptor;

        /// <summary>
        /// Starts the notification task on a TCP port. The port is held and connections of readers are accepted and
        /// closed; their notifications are not decoded, so the listener is never called.
        /// </summary>
        public int StartNotificationTask(int portNumber, INotificationListener listener, bool withAcknowledge)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            Stop();
            var tcp = new TcpListener(IPAddress.Any, portNumber);
            try { tcp.Start(); }
            catch (SocketException e) { throw new FeException(e.ErrorCode, "The notification port " + portNumber + " cannot be opened: " + e.Message); }
            _listener = tcp;
            _acceptor = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = tcp.AcceptTcpClient();
                        client.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true, Name = "FEDM notification task" };
            _acceptor.Start();
            return FeErrors.Ok;
        }

        public int Stop()
        {
            if (_listener != null)
            {
                try { _listener.Stop(); } catch { }
                _listener = null;
            }
            return FeErrors.Ok;
        }

        public int SetKeepAlivePara(bool enable, int idleTime, int intervalTime, int probeCount)
        {
            return FeErrors.Ok;
        }
    }

    public class IInfoGroup
    {
        /// <summary>Diagnostic data reported by a reader.</summary>
        public class ReaderDiagnostic
        {
            public byte Mode { get; set; }
            public byte[] RawData { get; set; }

            public string GetReport()
            {
                return RawData == null ? "" : BitConverter.ToString(RawData);
            }
        }
    }

    /// <summary>The buffered-read-mode table: items of the last notification. Empty in the stand-in.</summary>
    public class IBrmTableGroup
    {
        private int _size;
        private readonly List<BrmTableItem> _items = new List<BrmTableItem>();

        public int SetSize(int size)
        {
            if (size < 0) throw new ArgumentOutOfRangeException("size");
            _size = size;
            return FeErrors.Ok;
        }

        public int GetLength() { return _items.Count; }

        public BrmTableItem GetItemByIndex(uint index)
        {
            if (index >= _items.Count) throw new FeException(FeErrors.IndexOutOfRange, "Index " + index + " is out of the table.");
            return _items[(int)index];
        }

        public class BrmTableItem
        {
            public class RssiItem
            {
                public byte antennaNumber;
                public byte rssi;
            }

            public IddSector sectorIDD = new IddSector();
            public DataBlockSector sectorDB = new DataBlockSector();
            public TimeSector sectorTime = new TimeSector();
            public AntennaSector sectorAnt = new AntennaSector();
            public RssiSector sectorRssi = new RssiSector();
            public InputSector sectorInput = new InputSector();
            public MacSector sectorMac = new MacSector();

            public class IddSector
            {
                public bool isValid;
                public byte trType;
                public byte[] idd = new byte[0];
                public string GetIDD() { return BitConverter.ToString(idd).Replace("-", ""); }
            }

            public class DataBlockSector
            {
                public bool isValid;
                public byte[] rxDB = new byte[0];
            }

            public class TimeSector
            {
                public bool isDateValid;
                public bool isTimerValid;
                public DateTime dateTime;
                public string GetDate() { return dateTime.ToString("yyyy-MM-dd"); }
                public string GetTime() { return dateTime.ToString("HH:mm:ss.fff"); }
            }

            public class AntennaSector
            {
                public bool isValid;
                public byte antNo;
            }

            public class RssiSector
            {
                public bool isValid;
                public Dictionary<byte, RssiItem> rssi = new Dictionary<byte, RssiItem>();
                public Dictionary<byte, RssiItem> GetRSSI() { return rssi; }
            }

            public class InputSector
            {
                public bool isValid;
                public byte input;
                public byte state;
            }

            public class MacSector
            {
                public bool isValid;
                public byte[] macAddr = new byte[0];
            }
        }
    }
}

namespace FEDM.Core.Utility
{
    public static class HexConvert
    {
        public static string ByteArrayToHexString(byte[] data)
        {
            return data == null ? "" : BitConverter.ToString(data).Replace("-", "");
        }
    }
}
