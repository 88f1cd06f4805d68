/*
 * Sends text, bytes or hex to a device, either through a local COM port or through a GlobalCache
 * gateway's serial connector, as chosen by Config.Driver. Init must run first to open the port or
 * check the connector. On the COM path, the DataReceived handler drains incoming bytes, which can
 * be gathered into one block until ReceiveDoneDelay passes with no new data. The block is then
 * stored as the last answer and raised through OnDataReceived. SendText and SendHex can wait for a
 * reply by polling that last answer until ReceiveanswerTimeout runs out.
 */
namespace Sydefen.Utils.Serial
{
    using Sydefen.Definitions.Serial;
    using Sydefen.Utils.GlobalCache;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Timers;

    /// <summary>
    /// One received block. RAW holds the bytes, Text holds them decoded with the default encoding,
    /// and RawHexString holds them as lowercase hex; the last two are filled only just before the
    /// event fires.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public string Text;
        public string RawHexString;
        public byte[] RAW;
    }

    public class SerialWrapper
    {        
        private DriverAndDeviceConfig Config;
        private SerialPort ComPort;
        private GlobalCacheWrapper GlobalCache;
        private int ReceiveanswerTimeout = 1000;

        /// <summary>
        /// Exists only when ReceiveDoneDelay was positive at Init. Its presence switches
        /// InitReceiveEvent from delivering at once to gathering.
        /// </summary>
        private System.Timers.Timer _sendReceivedDataTimer;
        /// <summary>
        /// The block being gathered, or null between blocks. Guarded by _dataReceivedArgsLock.
        /// </summary>
        private DataReceivedEventArgs _dataReceivedArgs;
        private object _dataReceivedArgsLock = new object();
        /// <summary>
        /// Set by SendDataEvent and polled by ReadResponse. Null means no reply has arrived yet.
        /// </summary>
        private byte[] _lastAnswer;
        private object _lastAnswerLock = new object();
                
        public event DataReceivedDelegate OnDataReceived;
   
        public SerialWrapper(DriverAndDeviceConfig config)
        {
            Config = config;
        }

        public bool Init(ref string error)
        {
            bool ok = false;
            error = "";
            if (Config.Driver == Driver.Serial)
            {
                try
                {
                    ComPort = new SerialPort();
                    // Example: a port value of 3 opens COM3.
                    ComPort.PortName = "COM" + Config.Port;
                    ComPort.BaudRate = HelperFunctions.GetBaudRate(Config.BaudRate);
                    ComPort.DataBits = (int)Config.DataBits;
                    ComPort.StopBits = Config.StopBits;
                    ComPort.Parity = Config.Parity;
                    ComPort.ReadBufferSize = 16192;
                    ComPort.WriteBufferSize = 16192;
                    ComPort.Open();
                    // The handler reads everything in BytesToRead, so bytes that arrived before it
                    // was attached are picked up the next time it runs.
                    ComPort.DataReceived += new SerialDataReceivedEventHandler(ComPort_DataReceived);

                    // Created once per wrapper. Close sets it back to null so a later Init can
                    // create it again.
                    if (_sendReceivedDataTimer == null
                       && Config.ReceiveDoneDelay > 0)
                    {
                        _sendReceivedDataTimer = new Timer();                        
                        _sendReceivedDataTimer.Elapsed += _sendReceivedDataTimer_Elapsed;
                        _sendReceivedDataTimer.Interval = Config.ReceiveDoneDelay;
                    }

                    // Any exception, such as a missing or busy port, ends in false with the
                    // exception message as the error.
                    ok = ComPort.IsOpen;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }
            else if (Config.Driver == Driver.GlobalCache)
            {
                // The gateway path opens nothing. It only checks that the configured serial
                // connector is listed.
                ok = GlobalCacheConnectorExists(out error);
            }
            return ok;
        }

        /// <summary>
        /// Creates a new GlobalCacheWrapper on each call, so Connected on this path also re-creates
        /// it and queries the gateway again.
        /// </summary>
        private bool GlobalCacheConnectorExists(out string error)
        {
            bool exists = false;
            error = "";            
            try
            {
                GlobalCache = new GlobalCacheWrapper(Config.GlobalCacheIp);
                HttpStatusCode status;
                ConnectorsResponse resp;
                string requestError;
                if (GlobalCache.GetConnectors(out requestError, out resp, out status))
                {
                    foreach (var con in resp.connectors)
                    {
                        // A match needs the type to be exactly Serial, with case sensitivity, and
                        // the address to be the configured one.
                        if (con.type.Equals("Serial") && con.address == Config.GlobalCacheConnectorAddress)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        error = "the selected connector is longer exists on the gateway.";
                    }
                }
                else
                {
                    error = " Can not request connectors: " + requestError;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return exists;
        }

        /// <summary>
        /// Runs on the serial port's event thread. It reads until the buffer is still empty after a
        /// 10 ms pause, so a reply that arrives in pieces is usually joined into one array. If a
        /// read throws, that chunk is not appended and the loop goes on.
        /// </summary>
        private void ComPort_DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            byte[] result = new byte[0];
            while (ComPort.BytesToRead > 0)
            {
                try
                {
                    int count = ComPort.BytesToRead;
                    byte[] data = new byte[count];
                    ComPort.Read(data, 0, count);
                    int oldlen = result.Length;
                    Array.Resize(ref result, result.Length + count);
                    Array.Copy(data, 0, result, oldlen, count);
                }
                catch { }
                System.Threading.Thread.Sleep(10);
            }
            // Called even when nothing was read, in which case it passes an empty array.
            InitReceiveEvent(result);
        }

        private void InitReceiveEvent(byte[] data)
        {
            try
            {
                // Without a timer, each drained chunk is delivered at once as its own block.
                if (_sendReceivedDataTimer == null)
                {
                    _dataReceivedArgs = new DataReceivedEventArgs() { RAW = data };                    
                    SendDataEvent();
                }
                else
                {
                    // Stopping first restarts the quiet period. Example: with ReceiveDoneDelay
                    // 100, chunks at 0, 60 and 120 ms are delivered together at about 220 ms.
                    _sendReceivedDataTimer.Stop();
                    lock (_dataReceivedArgsLock)
                    {
                        try
                        {

                            if (_dataReceivedArgs == null)
                            {
                                _dataReceivedArgs = new DataReceivedEventArgs() { RAW = data };
                            }
                            else
                            {
                                try
                                {
                                    int oldlen = _dataReceivedArgs.RAW.Length;
                                    Array.Resize(ref _dataReceivedArgs.RAW, _dataReceivedArgs.RAW.Length + data.Length);                                    
                                    Array.Copy(data, 0, _dataReceivedArgs.RAW, oldlen, data.Length);
                                }
                                catch { }
                            }
                        }
                        catch { }
                    }
                    // The timer exists only if the delay was positive at Init, so the else branch
                    // applies only if the configured delay changed to zero or less afterwards.
                    if (Config.ReceiveDoneDelay>0)
                    {
                        _sendReceivedDataTimer.Start();
                    }
                    else
                    {                        
                        SendDataEvent();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Also publishes the block as _lastAnswer for ReadResponse, even when no handler is
        /// attached. This is the only place that holds both locks, always the args lock first and
        /// then the answer lock.
        /// </summary>
        private void SendDataEvent()
        {
            lock (_dataReceivedArgsLock)
            {
                try
                {
                    lock (_lastAnswerLock)
                    {
                        _lastAnswer = _dataReceivedArgs.RAW;
                    }
                    if (OnDataReceived != null && _dataReceivedArgs!=null)
                    {
                        _dataReceivedArgs.Text = Encoding.Default.GetString(_dataReceivedArgs.RAW);
                        _dataReceivedArgs.RawHexString = ByteArrayToString(_dataReceivedArgs.RAW);
                        OnDataReceived(_dataReceivedArgs);
                    }
                    // Cleared with or without a handler, so the next reply starts a new block.
                    _dataReceivedArgs = null;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Fires once the quiet period passes with no new chunk. Stopping the timer makes it fire
        /// once per block.
        /// </summary>
        private void _sendReceivedDataTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_sendReceivedDataTimer!=null)
            {
                _sendReceivedDataTimer.Stop();
            }            
            SendDataEvent();
        }

        /// <summary>
        /// On the gateway path only the wrapper reference is dropped. On the COM path the port is
        /// closed and the timer discarded, so Init can rebuild both.
        /// </summary>
        public void Close()
        {
            if (Config.Driver == Driver.Serial)
            {
                if (ComPort != null)
                {
                    ComPort.Close();
                }

                if (_sendReceivedDataTimer!=null)
                {
                    _sendReceivedDataTimer.Stop();
                }
                _sendReceivedDataTimer = null;
            }
            else if (Config.Driver == Driver.GlobalCache)
            {
                GlobalCache = null;
            }

        }

        /// <summary>
        /// On the COM path this only reports whether the port is open. On the gateway path it
        /// queries the gateway each time and can fill error.
        /// </summary>
        public bool Connected(out string error)
        {
            bool connected = false;
            error = "";
            try
            {
                if (Config.Driver == Driver.Serial)
                {
                    if (ComPort != null)
                    {
                        connected = ComPort.IsOpen;
                    }
                }
                else if (Config.Driver == Driver.GlobalCache)
                {
                    connected = GlobalCacheConnectorExists(out error);
                }
            }
            catch { }
            return connected;
        }

        /// <summary>
        /// addCr and addLf append a carriage return and then a line feed. Waiting for an answer
        /// applies only on the COM path; the gateway path returns the SendSerial result and leaves
        /// answer null.
        /// </summary>
        public bool SendText(string text, bool addCr, bool addLf, bool waitForAnswer, ref byte[] answer, ref string error)
        {
            answer = null;
            if (addCr)
            {
                text += "\r";
            }
            if (addLf)
            {
                text += "\n";
            }
            bool ok = false;
            error = "";
            try
            {
                if (Config.Driver == Driver.Serial)
                {
                    if (ComPort != null)
                    {
                        ComPort.Write(text);
                        if (waitForAnswer)
                        {
                            // Only a block delivered after ReadResponse clears the last answer
                            // counts as the reply.
                            ok = ReadResponse(out answer, Config.ReceiveanswerTimeout); 
                            if (!ok)
                            {
                                error = "Timeout receiving answer.";
                            }
                        }
                        else
                        {
                            ok = true;
                        }
                    }
                }
                else if (Config.Driver == Driver.GlobalCache)
                {
                    if (GlobalCache != null)
                    {
                        // Only the address is set on the connector. The response and status from
                        // SendSerial are discarded.
                        Sydefen.Definitions.GlobalCache.GlobalCacheConnector connector = new Sydefen.Definitions.GlobalCache.GlobalCacheConnector();
                        connector.Address = Config.GlobalCacheConnectorAddress;
                        string resp;
                        HttpStatusCode status;
                        ok = GlobalCache.SendSerial(connector, text, out resp, out status);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Polls every 10 ms and returns the first block published after the clear. It returns
        /// false with answer null once TimeFunctions reports that timepout has passed since start.
        /// With ReceiveDoneDelay set, a reply appears only after that quiet period, so the timeout
        /// has to be longer than the delay.
        /// </summary>
        private bool ReadResponse(out byte[] answer, int timepout)
        {
            int start = System.Environment.TickCount;
            bool ok = false;
            answer = null;
            lock (_lastAnswerLock)
            {
                _lastAnswer = null;
            }
            while (!TimeFunctions.IsTimeoutEllapsed(start, timepout))
            {
                System.Threading.Thread.Sleep(10);
                lock (_lastAnswerLock)
                {
                    if (_lastAnswer != null)
                    {
                        ok = true;
                        answer = _lastAnswer;
                        break;
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Copies data before appending 13 and 10, so the caller's array is unchanged. Write errors
        /// are swallowed and give false with error still empty.
        /// </summary>
        public bool SendBytes(byte[] data, bool addCr, bool addLf, ref string error)
        {
            bool ok = false;
            error = "";            
            List<byte> newdata = new List<byte>(data);
            if (addCr)
            {
                newdata.Add(13);
            }
            if (addLf)
            {
                newdata.Add(10);
            }
            data = newdata.ToArray();            
            if (Config.Driver == Driver.Serial)
            {
                if (ComPort != null)
                {
                    try
                    {
                        ComPort.Write(data, 0, data.Length);
                        ok = true;
                    }
                    catch { }
                }
            }
            else if (Config.Driver == Driver.GlobalCache)
            {
                if (GlobalCache != null)
                {
                    Sydefen.Definitions.GlobalCache.GlobalCacheConnector connector = new Sydefen.Definitions.GlobalCache.GlobalCacheConnector();
                    connector.Address = Config.GlobalCacheConnectorAddress;
                    string resp;
                    HttpStatusCode status;
                    string text = "";
                    // Each byte becomes the char with the same code. Example: 0x41 becomes A.
                    foreach (var i in data)
                    {
                        text += System.Convert.ToChar(i);
                    }
                    ok = GlobalCache.SendSerial(connector, text, out resp, out status);
                }
            }       
            return ok;
        }

        public bool SendHex(string text, bool addCr, bool addLf, bool waitForAnswer, ref byte[] answer, ref string error)
        {
            answer = null;
            bool ok = false;
            error = "";
            // Tokens are split on single spaces. One hex digit is padded with a zero and two are
            // kept, so 1 a2 3F gives 01a23F. An empty token, from a double or trailing space, is
            // rejected, and so is any token of three or more characters.
            string[] bytes = text.Split(' ');
            string hex = "";
            foreach (string c in bytes)
            {
                if (c.Length == 2)
                {
                    hex += c;
                }
                else if (c.Length == 1) 
                {
                    hex += "0" + c;
                }
                else
                {
                    error = "can not convert input " + text + " to byte array. Separate hex values by space!";
                    return false;
                }
            }
            // Rejects any character that is not a hex digit, such as G.
            if (!System.Text.RegularExpressions.Regex.IsMatch(hex, "\\A\\b[0-9a-fA-F]+\\b\\Z"))
            {
                error = "can not convert input " + text + " to byte array (invalid hex-characters found)";
                return false;
            }

            try
            {
                List<byte> data = StringToByteArray(hex);

                // When waiting, the return value comes from ReadResponse alone and replaces the
                // SendBytes result. On the gateway path nothing publishes an answer, so the wait
                // ends in the timeout.
                ok = SendBytes(data.ToArray(), addCr, addLf, ref error);
                if (waitForAnswer)
                {
                    ok = ReadResponse(out answer, Config.ReceiveanswerTimeout);
                    if (!ok)
                    {
                        error = "Timeout receiving answer.";
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return ok;
        }


        /// <summary>
        /// Takes each even index and parses the two characters there as one hex byte: 01a23F gives
        /// 0x01, 0xA2, 0x3F. An odd length makes the last Substring throw.
        /// </summary>
        public static List<byte> StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                      .Where(x => x % 2 == 0)
                      .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                      .ToList();
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte with no separators: 0x0A and 0xFF give 0aff. An
        /// empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();

        }
    }
}
