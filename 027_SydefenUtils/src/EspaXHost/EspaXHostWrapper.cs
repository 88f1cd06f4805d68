/*
 * Keeps a framed TCP session to an ESPA-X server. It connects, logs in, sends heartbeats,
 * reconnects when the link drops, and exchanges XML messages wrapped in a 10-byte header.
 * SendDatagram serializes and frames each outgoing object. SendRequest registers the invoke id in
 * the shared Responses dictionary, and a background reader thread parses incoming frames. The
 * reader stores each response under its invoke id for ReadAnswer and raises OnPacketReceived for
 * server requests, indications and commands. Login waits on that reader, so Init starts the reader
 * and a one-second timer before connecting; the timer drives heartbeats and reconnects, and Close
 * logs out before stopping the reader.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions.EspaXHost;

namespace Sydefen.Utils.EspaXHost
{
    /// <summary>
    /// Holds one connection's socket, counters and state flags. These are shared by the calling
    /// thread, the reader thread and the timer thread. _Connected, _LoggedIn and
    /// _ConnectionInProgress are plain fields that all three read and write.
    /// </summary>
    public class EspaXHostWrapper
    {
        #region Constructor
        /// <summary>
        /// Only stores the settings; no socket is opened until Init. The heartbeat interval is
        /// later multiplied by 1000 before it is compared against TickCount-based timestamps, so a
        /// value of 60 becomes 60000 ms.
        /// </summary>
        public EspaXHostWrapper(Connection connection, string client, string clientSW, int heartbeatIntervall)
        {
            _Client = client;
            _ClientSW = clientSW;
            _Connection = connection;
            this._HeartbeatIntervall = heartbeatIntervall;
        }
        /// <summary>
        /// Runs Close from the finalizer. If the wrapper is still logged in, this sends a logout
        /// over the network from the finalizer thread.
        /// </summary>
        ~EspaXHostWrapper()
        {
            Close();
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised with ConnectedAndLoggedIn true after a login with code 200 and false after a
        /// logout with code 200. TryReconnect also raises it when the connected state differs from
        /// the last one it reported.
        /// </summary>
        public event EspaXHostConnectionChangedEventDelegate OnConnectionChanged;
        /// <summary>
        /// Raised on the reader thread for incoming REQ., IND. or CMD. messages. While nobody
        /// subscribes, such messages are dropped.
        /// </summary>
        public event EspaXHostPacketRecivedEventDelegate OnPacketReceived;
        /// <summary>
        /// Raised with the final XML text before framing and writing, so it also fires for
        /// datagrams whose write then fails.
        /// </summary>
        public event EspaXHostPacketSentEventDelegate OnPacketSent;
        /// <summary>
        /// Carries login results and heartbeat failures as plain text.
        /// </summary>
        public event EspaXHostDebugMessageEventDelegate OnDebugMessage;
        #endregion
        #region Variables
        /// <summary>
        /// Supplies server, port, credentials and timeout, and holds the session id. A successful
        /// login overwrites the session id, and SendDatagram stamps it on outgoing requests.
        /// </summary>
        private Connection _Connection;
        private String _Client;
        private String _ClientSW;
        private TcpClient _TcpClient;
        private NetworkStream _NetworkStream;
        private Thread _ReadThread;
        private System.Timers.Timer _HeartbeatTimer;
        private bool _LoggedIn = false;
        private bool _Connected = false;
        private bool _ConnectionInProgress = false;
        /// <summary>
        /// Ends the reader loop when set; Close sets it, and Init clears it again.
        /// </summary>
        private volatile bool _StopRequested;
        /// <summary>
        /// Set while the reader loop runs, so Close can wait until the loop has really exited.
        /// </summary>
        private volatile bool _ReadThreadRunning;
        /// <summary>
        /// Numbers outgoing frames from 0 upward and is written into header bytes 6 to 9. Responses
        /// are matched by invoke id, not by this number.
        /// </summary>
        private uint _DatagramNumber = 0;
        private uint _InvokeId = 0;
        /// <summary>
        /// Maps an invoke id to its response XML. SendRequest adds a null entry first, the reader
        /// fills only keys that already exist, and ReadAnswer removes the entry when it returns.
        /// </summary>
        private ConcurrentDictionary<uint, string> Responses = new ConcurrentDictionary<uint, string>();
        private int _HeartbeatIntervall = 60;
        /// <summary>
        /// TickCount of the last heartbeat sent. Only the timer updates it, so other traffic does
        /// not postpone the next heartbeat.
        /// </summary>
        private int _LastCommunicationTimestamp = 0;
        /// <summary>
        /// Last connected state that TryReconnect passed to OnConnectionChanged. It is null until
        /// the first report, so the first reconnect attempt always raises the event.
        /// </summary>
        private bool? _ConnectionStateSend = null;
        /// <summary>
        /// Each read returns the current value and then advances it. Ids therefore start at 0, and
        /// every request, indication and command uses one up.
        /// </summary>
        private uint InvokeId
        {
            get
            {
                return _InvokeId++;
            }
        }
        #endregion

        #region initialize
        /// <summary>
        /// Returns true only when both the TCP connect and the login succeeded; message holds the
        /// exception text of a failed step. When ConnectionOpen returns false, the reader and the
        /// timer keep running, and the timer retries the connection on its next ticks.
        /// </summary>
        public bool Init(out String message)
        {
            bool ret = false;
            message = "";
            try
            {
                // Reset so that a wrapper closed earlier can run a new reader loop.
                _StopRequested = false;
                // The reader must run before ConnectionOpen. The login response reaches ReadAnswer
                // only through the Responses entry the reader fills, so without the reader the
                // login would wait for the full timeout and fail.
                _ReadThread = new System.Threading.Thread(ReadThreadFunction);
                _ReadThread.Start();

                // Started before connecting; its first tick comes a second later.
                StartHeartbeatTimer();

                ret = ConnectionOpen(out message);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return ret;
        }
        #endregion Initialize

        /// <summary>
        /// Stops the timer first so no heartbeat or reconnect starts during shutdown. It then logs
        /// out, stops the reader and closes the socket. The flags are reset last, so Init can be
        /// called again afterwards.
        /// </summary>
        public void Close()
        {
            StopHeartbeatTimer();
            
            String error, response;
            LogoutResponse answerObject;

            // The logout is sent while the reader still runs, so its response is stored and
            // read. Without a connection SendRequest fails at once.
            if (_LoggedIn)
            {
                Communication_RequestLogout(LogoutReason.Normal, out response, out answerObject, out error);
            }

            // The reader checks this flag between iterations. A read blocked on the socket does
            // not see it until data arrives or the stream is closed below, which is why the
            // following wait is bounded.
            _StopRequested = true;

            // Waits in 50 ms steps until the reader has left its loop or the 2000 ms limit passes,
            // then closes the socket either way.
            int startTick = Environment.TickCount;
            do
            {
                Thread.Sleep(50);
            } while (_ReadThreadRunning && (TimeFunctions.IsTimeoutEllapsed(startTick, 2000) == false));


            // Closing the stream also makes a read still blocked in the reader fail. The reader's
            // catch handles that failure, and the loop then sees the stop flag.
            if (_TcpClient != null)
            {
                try
                {
                    if (_NetworkStream != null)
                    {
                        _NetworkStream.Close();
                    }
                    _TcpClient.Close();
                    _TcpClient = null;
                }
                catch
                {
                }
            }
            _LoggedIn=false;
            _Connected=false;
        }

        /// <summary>
        /// Opens a fresh TcpClient and logs in over it. It returns true only when connected and
        /// logged in, and exceptions from connect or login end up in message with a false result.
        /// </summary>
        private bool ConnectionOpen(out String message)
        {
            // Refuses a second connect while one runs, since the timer thread and a failed send
            // can both start one.
            if (_ConnectionInProgress)
            {
                message = "open connection already in progress";
                return false;
            }
            // Cleared first so the timer does not send heartbeats over a half-open link.
            _Connected = _LoggedIn = false;
            _ConnectionInProgress = true;

            bool ret = false;
            message = "";
            try
            {
                _TcpClient = new TcpClient();
                _TcpClient.Connect(_Connection.Server, _Connection.Port);
                _NetworkStream = _TcpClient.GetStream();

                // Mirrors the socket state right after Connect. The reader and the timer later
                // clear or read it.
                _Connected = _TcpClient.Connected;

                if (this._Connected)
                {
                    LoginResponse answerObject;
                    String error, response;

                    // Login runs synchronously here and depends on the reader thread to deliver
                    // its response. On success it also sets _LoggedIn itself and raises
                    // OnConnectionChanged.
                    _LoggedIn = Communication_RequestLogin(out _, out response, out answerObject, out error);

                    if (_LoggedIn)
                    {
                        OnDebugMessage?.Invoke(new EspaXHostDebugMessageEventArgs() { info = "Logged in to ESPA-X Server. SessionID=" + _Connection.SessionId });
                    }
                    else
                    {
                        String errorDescription = "";
                        Codes errorCode = Codes.noValidResponse;
                        // answerObject is null when the response could not be deserialized, which
                        // leaves the noValidResponse default. On a failed send it is an empty
                        // object, so Reason and Code hold the child's default values.
                        if (answerObject != null && answerObject.LoginResponseChild != null)
                        {
                            errorDescription = answerObject.LoginResponseChild.Reason;
                            errorCode = (Codes)answerObject.LoginResponseChild.Code;
                        }

                        OnDebugMessage?.Invoke(new EspaXHostDebugMessageEventArgs() { info = $"Login to ESPA-X Server failed. Reason={errorDescription} / Response-Code={errorCode} / other error={error}" });                        
                    }
                }
                else
                {
                    _LoggedIn = false;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            // Cleared even after an exception; otherwise every later reconnect attempt would be
            // refused.
            _ConnectionInProgress = false;
            return this._Connected && this._LoggedIn;
        }

        #region Heartbeat Timer
        /// <summary>
        /// Replaces any existing timer with a new one that ticks every 1000 ms. Each tick decides
        /// whether to reconnect or send a heartbeat, so the heartbeat interval only sets how often
        /// a heartbeat goes out.
        /// </summary>
        private void StartHeartbeatTimer()
        {
            if (this._HeartbeatTimer != null)
            {
                StopHeartbeatTimer();
            }

            this._HeartbeatTimer = new System.Timers.Timer();
            this._HeartbeatTimer.Interval = 1000;
            this._HeartbeatTimer.Elapsed -= _HeartbeatTimer_Elapsed;
            this._HeartbeatTimer.Elapsed += _HeartbeatTimer_Elapsed;
            this._HeartbeatTimer.Start(); 
        }

        /// <summary>
        /// Detaches the handler before stopping. The field is set to null so the next start creates
        /// a new timer.
        /// </summary>
        private void StopHeartbeatTimer()
        {
            if (this._HeartbeatTimer != null)
            {
                this._HeartbeatTimer.Elapsed -= _HeartbeatTimer_Elapsed;
                this._HeartbeatTimer.Stop();
                this._HeartbeatTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second. It does nothing until a TcpClient exists,
        /// and a reconnect or heartbeat started here holds this tick until it returns.
        /// </summary>
        private void _HeartbeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_TcpClient != null)
            {
                // Reconnects when the socket reports disconnected, or when the reader has marked
                // the link lost while no connect is running. Example: a read fails, the reader
                // sets _Connected false, and on the next tick TryReconnect opens a new socket and
                // logs in again.
                if (_TcpClient.Connected == false || (_Connected == false && _ConnectionInProgress == false))
                {
                    TryReconnect("HeartbeatTimer");

                    return;
                }

                // Sends a heartbeat once the interval has passed since the last one. Example: with
                // 60 the threshold is 60000 ms, so with one tick per second a heartbeat goes out
                // about once a minute.
                if (_TcpClient.Connected && _Connected && TimeFunctions.IsTimeoutEllapsed(this._LastCommunicationTimestamp, this._HeartbeatIntervall * 1000))
                {
                    // Taken before the request, so a heartbeat that waits for its response does
                    // not shift the timing of the next one.
                    _LastCommunicationTimestamp = Environment.TickCount;
                    HeartbeatResponse answerObject;
                    String error, response;

                    if (!Communication_RequestHeartbeat(out response, out answerObject, out error))
                    {
                        if (OnDebugMessage != null)
                        {
                            EspaXHost.EspaXHostDebugMessageEventArgs eventArgs = new EspaXHostDebugMessageEventArgs() { info = "Error sending heartbeat: " + error + Environment.NewLine + response };
                            this.OnDebugMessage(eventArgs);
                        }
                    }
                }
            }
        }
        #endregion
        #region ReadThread
        // is running in its own thread and reads incoming datagrams
        public void ReadThreadFunction()
        {
            // Holds one frame. The 16-bit length field caps a frame at 65535 bytes, which fits in
            // this buffer.
            Byte[] byteBuf = new byte[65536];
            _ReadThreadRunning = true;
            while (_StopRequested == false)
            {
                try
                {
                    // Also bounds the loop when there is no socket or it is disconnected, where
                    // the body does nothing but continue.
                    Thread.Sleep(100);

                    if (this._TcpClient != null)
                    {
                        // A disconnected socket only marks the link lost; the timer does the
                        // reconnect.
                        if (_TcpClient.Connected == false)
                        {
                            _Connected = false;
                            continue;
                        }

                        Int32 length = 0;
                        UInt16 datagramLength = 0;
                        bool validHeaderRecived = false;
                        uint datagramNumber = 0;
                        int timeoutTracker = 0;
                        try
                        {
                            if (_NetworkStream != null)
                            {                                
                                do
                                {
                                    // The first read is a blocking read. Later reads append after
                                    // the bytes already received. Reads stop at the 10-byte header
                                    // until it is parsed, and then at the end of the frame.
                                    length += _NetworkStream.Read(byteBuf, length, (validHeaderRecived ? datagramLength : 10) - length);
                                    // The completion limit starts only after the first read
                                    // returns, so waiting for the first byte has no limit. The
                                    // limit restarts once a valid header has arrived.
                                    if (timeoutTracker == 0)
                                    {
                                        timeoutTracker = Environment.TickCount;
                                    }

                                    // If the first two bytes are not 'E' and 'X', the header stays
                                    // invalid and datagramLength stays 0. The loop then ends with
                                    // exactly 10 bytes and an empty body, which the XML check
                                    // below ignores.
                                    if (validHeaderRecived == false && length >= 10)
                                    {
                                        // check header
                                        if (byteBuf[0] == 'E' && byteBuf[1] == 'X')
                                        {
                                            timeoutTracker = Environment.TickCount;
                                            // get datagram length (motorola format)
                                            validHeaderRecived = true;
                                            // Bytes 4-5 hold the total frame length and bytes 6-9
                                            // the frame number, both big-endian, so they are
                                            // reversed on little-endian machines before
                                            // conversion. Example: 00 2A at bytes 4-5 gives 42,
                                            // which means a 10-byte header and 32 bytes of XML.
                                            byte[] lengthBytes = new byte[] { byteBuf[4], byteBuf[5] };
                                            if (BitConverter.IsLittleEndian)
                                            {
                                                Array.Reverse(lengthBytes);
                                            }
                                            datagramLength = BitConverter.ToUInt16(lengthBytes, 0);
                                            byte[] numberBytes = new byte[] { byteBuf[6], byteBuf[7], byteBuf[8], byteBuf[9] };
                                            if (BitConverter.IsLittleEndian)
                                            {
                                                Array.Reverse(numberBytes);
                                            }
                                            datagramNumber = BitConverter.ToUInt32(numberBytes, 0);
                                        }
                                    }
                                }
                                while (length > 0 && (length < 10 || length < datagramLength) && TimeFunctions.IsTimeoutEllapsed(timeoutTracker, 1000) == false);

                                // The loop stops when the frame is complete, when the first read
                                // returns 0 bytes, or when 1000 ms pass after its timer started. A
                                // frame cut off by that limit is decoded in part and then fails
                                // the XML check below.
                                if (length > 0)
                                {
                                    System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
                                    // The header is skipped. Only the bytes of this frame are
                                    // decoded, and a frame shorter than 10 bytes makes this call
                                    // throw, which is caught below and marks the connection as lost.
                                    string response = utf8.GetString(byteBuf, 10, length - 10);

                                    // messages are not complain, so we dont work with them here
                                    if (response.TrimStart().StartsWith("<?xml") && response.TrimEnd().EndsWith("</ESPA-X>"))
                                    {
                                        // check if response to asked request
                                        if (response.ToLower().Contains("<rsp."))
                                        {
                                            // The response is matched by the first quoted value
                                            // after the first "invokeid", searched
                                            // case-insensitively. Example: the text from
                                            // invokeId="7" onward splits on quotes into invokeId=,
                                            // 7 and the rest, so procsplit[1] is 7.
                                            int posInvoke = response.ToLower().IndexOf("invokeid");
                                            if (posInvoke > 0)
                                            {
                                                string posInvokeStr = response.Substring(posInvoke, response.Length - posInvoke);
                                                string[] procsplit = posInvokeStr.Split('"');
                                                if (procsplit.Length >= 2)
                                                {
                                                    string invoke = procsplit[1];
                                                    if (UInt32.TryParse(invoke, out uint invokeId))
                                                    {
                                                        // Only ids registered by SendRequest are filled. A
                                                        // late response whose entry ReadAnswer has already
                                                        // removed, or one with an unknown id, is dropped.
                                                        if (Responses.ContainsKey(invokeId))
                                                        {
                                                            Responses[invokeId] = response;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if ((response.ToUpper().Contains("<REQ.") || response.ToUpper().Contains("<IND.") || response.ToUpper().Contains("<CMD.")) && this.OnPacketReceived != null)
                                        {
                                            // These messages are handled on the reader thread, so
                                            // a slow handler delays reading the frames that
                                            // follow.
                                            EspaXHostPacketRecivedEventArgs eventArgs = new EspaXHostPacketRecivedEventArgs();
                                            eventArgs.DatagramNumber = datagramNumber;
                                            eventArgs.Xml = response;

                                            String variableName = "";
                                            // When a message contains more than one of these
                                            // markers, REQ. takes precedence over IND., and IND.
                                            // over CMD.
                                            if (response.ToUpper().Contains("<REQ."))
                                            {
                                                variableName = "<REQ.";
                                            }
                                            else if (response.ToUpper().Contains("<IND."))
                                            {
                                                variableName = "<IND.";
                                            }
                                            else if (response.ToUpper().Contains("<CMD."))
                                            {
                                                variableName = "<CMD.";
                                            }

                                            int pos = response.ToUpper().IndexOf(variableName);
                                            if (pos > 0)
                                            {
                                                string posStr = response.Substring(pos, response.Length - pos);
                                                int eoPos = posStr.IndexOf(">");
                                                if (eoPos > 0)
                                                {
                                                    // The packet type is the tag name between '<' and
                                                    // the first '>', upper-cased and cut at the first
                                                    // space. Example: <REQ.ABC x="1"> yields REQ.ABC,
                                                    // which is then looked up by description in
                                                    // PacketTypes. If no '>' follows the tag, PacketType
                                                    // keeps its default.
                                                    string packetType = posStr.Substring(1, eoPos - 1).ToUpper();
                                                    if (packetType.Contains(" "))
                                                    {
                                                        int spacePos = packetType.IndexOf(" ");
                                                        packetType = packetType.Substring(0, spacePos);
                                                    }
                                                    eventArgs.PacketType = HelperFunctions.GetEnumFromDescription<PacketTypes>(packetType);
                                                }
                                            }

                                            this.OnPacketReceived.Invoke(eventArgs);
                                        }
                                    }
                                }
                            }
                            else
                            { 
                                // Having no stream yet counts as a lost link, so the timer will
                                // reconnect.
                                _Connected=false;
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while reading or dispatching marks the link lost,
                            // including an exception thrown by an OnPacketReceived handler. The
                            // next timer tick then reconnects.
                            _Connected = false;
                            continue;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            _ReadThreadRunning = false;
        }
 
        #endregion

        #region Private Helpers

        /// <summary>
        /// Returns at once when a connect is already running. details only ends up in the event
        /// text.
        /// </summary>
        private void TryReconnect(String details)
        {
            if (_ConnectionInProgress)
            {
                return;
            }

            String message;
            ConnectionOpen(out message);
            // The event fires only when _Connected differs from the last reported value, but it
            // reports _Connected and _LoggedIn combined. Example: after a drop the last value is
            // true; a reconnect whose connect throws leaves _Connected false, so the event fires
            // with false. Further failed attempts stay silent until a connect succeeds.
            if (_ConnectionStateSend != _Connected)
            {
                OnConnectionChanged?.Invoke(new EspaXHostConnectionChangedEventArgs() { ConnectedAndLoggedIn = _Connected && _LoggedIn, info = "Source: " + details + "\r\n(Re)ConnectResult:" + message });
                _ConnectionStateSend = _Connected;
            }
        }

        /// <summary>
        /// Serializes the request object to XML, wraps it in the 10-byte header and writes it to
        /// the stream, without waiting for an answer. It returns false with a message when the
        /// connection is missing, building the frame fails or the write fails.
        /// </summary>
        private bool SendDatagram(Object request, UInt32 invokeId, out UInt32 datagramNumber, out String error)
        {
            bool ret = true;
            error = "";
            datagramNumber = 0;
            String datagramStr = "";

            // Stamps the invoke id and session id on the request. Any exception here is caught, so
            // an object that is not a CommonRoot is still sent, just without them.
            try
            {
                ((CommonRoot)request).SetInvokeId(invokeId);
                ((CommonRoot)request).SetSessionId(_Connection.SessionId);
            }
            catch (Exception ex)
            { 
            }

            if (_NetworkStream == null || _TcpClient == null)
            {
                error = "Connection closed.";
                return false;
            }

            List<Byte> byteDatagram = new List<byte>();

            datagramStr = "";

            XmlWriterSettings settings = new XmlWriterSettings();
            using (StringWriter sw = new Utf8StringWriter())
            {
                // Uses the runtime type of request. Serialization errors are not caught in this
                // method and propagate to the caller.
                XmlSerializer serializer = new XmlSerializer(request.GetType());
                serializer.Serialize(sw, request);

                datagramStr = sw.ToString();
            }           

            // German umlauts and ß are replaced with numeric character references after
            // serialization, so these characters travel as ASCII. Example: Bär becomes B&#228;r.
            datagramStr = datagramStr.Replace("ä", "&#228;");
            datagramStr = datagramStr.Replace("ü", "&#252;");
            datagramStr = datagramStr.Replace("ö", "&#246;");

            datagramStr = datagramStr.Replace("Ä", "&#196;");
            datagramStr = datagramStr.Replace("Ö", "&#214;");
            datagramStr = datagramStr.Replace("Ü", "&#220;");

            datagramStr = datagramStr.Replace("ß", "&#223;");

            OnPacketSent?.Invoke(new EspaXHostPacketSentEventArgs() { Xml = datagramStr });

            try
            {
                // Post-increment, so the first frame gets number 0. The counter advances even when
                // the write later fails.
                datagramNumber = _DatagramNumber++;
                // convert string to utf-8 byte array
                System.Text.UTF8Encoding utf8 = new UTF8Encoding();
                // The length counts the header too and uses the UTF-8 byte count, not the string
                // length. Example: 32 body bytes give 42, written as 00 2A, and frame number 1 is
                // written as 00 00 00 01. The field has 16 bits, so a whole frame must stay within
                // 65535 bytes.
                UInt16 datagramLength = (UInt16)(10 + utf8.GetByteCount(datagramStr));
                // copy header
                Byte[] byteDatagramLength, byteDatagramNumber;
                byteDatagramLength = BitConverter.GetBytes(datagramLength);
                byteDatagramNumber = BitConverter.GetBytes(datagramNumber);
                // flip bytes (convert to motorola format)
                if (BitConverter.IsLittleEndian == true)
                {
                    Array.Reverse(byteDatagramLength);
                    Array.Reverse(byteDatagramNumber);
                }
                // add header bytes                
                byteDatagram.AddRange(new byte[] { Convert.ToByte('E'), Convert.ToByte('X') });
                byteDatagram.AddRange(new byte[] { 0, 0 }); // compatibility area
                byteDatagram.AddRange(byteDatagramLength);
                byteDatagram.AddRange(byteDatagramNumber);
                // add body
                byteDatagram.AddRange(utf8.GetBytes(datagramStr));
            }
            catch (Exception ex)
            {
                ret = false;
                error = "Esception creating the datagram: " + ex.Message;
            }

            // send datagram
            if (ret == true)
            {
                try
                {
                    _NetworkStream.Write(byteDatagram.ToArray(), 0, byteDatagram.Count);
                }
                catch(Exception ex)
                {
                    ret = false;
                    error = "Esception sending the datagram: " + ex.Message;
                    // A failed write triggers a reconnect, including a new login, on the caller's
                    // thread before this method returns.
                    TryReconnect("SendDatagram Exception: " + ex.Message);
                }
            }
            // return result
            return ret;
        }

        /// <summary>
        /// SendRequest calls this with the invoke id. It polls the Responses entry without pausing
        /// until the reader stores a non-null response or _Connection.Timeout runs out. In both
        /// cases the entry is then removed, so the reader drops any later response for that id.
        /// </summary>
        private bool ReadAnswer(UInt32 datagramNumber, out String response)
        {
            
            int starttime = Environment.TickCount;
            response = null;
            bool ret = false;
            do
            {
                if (Responses.ContainsKey(datagramNumber) && Responses[datagramNumber] != null)
                {
                    ret = true;
                    response = Responses[datagramNumber];
                    break;
                }
            }
            while (TimeFunctions.IsTimeoutEllapsed(starttime, _Connection.Timeout) == false);

            Responses.TryRemove(datagramNumber, out _);
            return ret;
        }

        #region Communication
        /// <summary>
        /// Sends without waiting for a reply. It still uses up an invoke id but registers no
        /// Responses entry, so the reader drops any reply to it.
        /// </summary>
        public bool SendIndicationOrCommand(Object indication, out String error)
        {
            UInt32 datagramNumber;
            uint invokeId = InvokeId;
            return SendDatagram(indication, invokeId, out datagramNumber, out error);
        }

        /// <summary>
        /// Synchronous request and response: registers the invoke id, sends, then blocks the
        /// calling thread until the reader stores the answer or the timeout passes. responseObject
        /// is always null, because the typed wrappers deserialize response themselves.
        /// </summary>
        public bool SendRequest(Object request, out String response, out Object responseObject, out String error)
        {
            bool ret = false;
            UInt32 datagramNumber;
            uint invokeId = InvokeId;

            response = "";
            responseObject = null;

            // The null placeholder must exist before sending, because the reader stores only
            // responses whose id is already a key. Without it, a fast reply would be lost.
            if (Responses.ContainsKey(invokeId) == false)
            {
                Responses.TryAdd(invokeId, null);
            }

            if (SendDatagram(request, invokeId, out datagramNumber, out error))
            {
                if (ReadAnswer(invokeId, out response))
                {
                    ret = true;
                }
                else
                {
                    error = "Timeout reading answer.";
                }
            }
            else
            {
                // After a failed send nobody waits for this id, so its entry is removed here.
                // After a timeout, ReadAnswer has already removed it.
                if (Responses.ContainsKey(invokeId))
                {
                    Responses.TryRemove(invokeId, out _);
                }

                error = "Error sending datagram: " + error;
            }

            return ret;
        }
        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool Communication_RequestLogin(out String sessionId, out String response, out LoginResponse answerObject, out String error)
        {
            // Returns true only for a response with code 200, which also stores the new session id
            // in _Connection so later datagrams are stamped with it. The login request itself
            // carries whatever session id _Connection held before. On a non-200 code error stays
            // empty. On a failed send answerObject is an empty object with an empty child, so
            // callers can still read its fields.
            bool ret = false;
            response = "";
            error = "";
            sessionId = "";
            answerObject = null;

            LoginRequest request = new LoginRequest();
            request.LoginRequestChild = new LoginRequestChild();
            request.LoginRequestChild.Client = _Client;
            request.LoginRequestChild.ClientSW = _ClientSW;
            request.LoginRequestChild.User = _Connection.User;
            request.LoginRequestChild.Password = _Connection.Password;
            object result;

            if (SendRequest(request, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LoginResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (LoginResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.LoginResponseChild != null)
                    {
                        if (answerObject.LoginResponseChild.Code == 200)
                        {
                            sessionId = answerObject.LoginResponseChild.SessionId;
                            _Connection.SessionId = answerObject.LoginResponseChild.SessionId;
                            _LoggedIn = true;
                            ret = true;
                            if (OnConnectionChanged != null)
                            {
                                EspaXHost.EspaXHostConnectionChangedEventArgs eventArgs = new EspaXHostConnectionChangedEventArgs() { ConnectedAndLoggedIn = true, info = "Login succeed." };
                                this.OnConnectionChanged.Invoke(eventArgs);
                            }
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }

                    
                }
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
            }
            else
            {
                answerObject = new LoginResponse();
                answerObject.LoginResponseChild = new LoginResponseChild();
            }
            return ret;
        }
        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="reason">Reason for logout</param>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool Communication_RequestLogout(LogoutReason reason, out String response, out LogoutResponse answerObject, out String error)
        {
            // Stops the heartbeat timer first, so no heartbeat or reconnect follows the logout.
            // _LoggedIn is cleared whenever any response arrived, even with a non-200 code or text
            // that cannot be deserialized. It stays set when the request could not be sent or
            // timed out.
            bool ret = false;
            response = "";
            error = "";
            answerObject = null;

            StopHeartbeatTimer();

            LogoutRequest request = new LogoutRequest();
            request.LogoutRequestChild = new LogoutRequestChild();
            request.LogoutRequestChild.Reason = HelperFunctions.GetLogoutReason(reason);
            object result;

            if (SendRequest(request, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LogoutResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (LogoutResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.LogoutResponseChild != null)
                    {
                        if (answerObject.LogoutResponseChild.Code == 200)
                        {
                            ret = true;
                            if (OnConnectionChanged != null)
                            {
                                // ConnectedAndLoggedIn is reported as false on a successful logout.
                                EspaXHost.EspaXHostConnectionChangedEventArgs eventArgs = new EspaXHostConnectionChangedEventArgs() { ConnectedAndLoggedIn = false, info = "Logout succeed." };
                                this.OnConnectionChanged.Invoke(eventArgs);
                            }
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }
                }
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
                _LoggedIn = false;
            }
            else
            {
                answerObject = new LogoutResponse();
                answerObject.LogoutResponseChild = new LogoutResponseChild();
            }
            return ret;
        }

        /// <summary>
        /// Send a error indication
        /// </summary>
        /// <param name="Code">Error code</param>
        /// <param name="info">Additional info</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool Communication_IndicationError(Codes code, String info, out String error)
        {
            // Sent as an indication without waiting for a reply. Server is filled with the client
            // name given to the constructor, and Reason with the code's description text.
            error = "";
            ErrorIndication request = new ErrorIndication();
            request.ErrorIndicationChild = new ErrorIndicationChild();
            request.ErrorIndicationChild.Server = _Client;
            request.ErrorIndicationChild.Code = (ushort)code;
            request.ErrorIndicationChild.Reason = HelperFunctions.GetEnumDescription(code);
            request.ErrorIndicationChild.Info = info;

            return SendIndicationOrCommand(request, out error);
        }

        /// <summary>
        /// Maps both enums to their protocol strings through HelperFunctions and sends the command
        /// without waiting for a reply.
        /// </summary>
        public bool Communication_CommandShutdown(ShutdownReasons reason, ShutdownModes mode, out String error)
        {
            error = "";
            ShutdownCommand request = new ShutdownCommand();
            request.ShutdownCommandChild = new ShutdownCommandChild();
            request.ShutdownCommandChild.Reason = HelperFunctions.GetShutdownReason(reason);
            request.ShutdownCommandChild.Mode = HelperFunctions.GetShutdownMode(mode);

            return SendIndicationOrCommand(request, out error);
        }
        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool Communication_RequestHeartbeat(out String response, out HeartbeatResponse answerObject, out String error)
        {
            // Sends an empty heartbeat request and succeeds only on code 200. The timer calls it
            // and reports a false result through OnDebugMessage.
            bool ret = false;
            response = "";
            error = "";
            answerObject = null;

            HeartbeatRequest request = new HeartbeatRequest();
            request.HeartbeatRequestChild = new HeartbeatRequestChild();
            object result;

            if (SendRequest(request, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(HeartbeatResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (HeartbeatResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.HeartbeatResponseChild != null)
                    {
                        if (answerObject.HeartbeatResponseChild.Code == 200)
                        {                            
                            ret = true;                            
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }
                } 
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
            }
            else
            {
                answerObject = new HeartbeatResponse();
                answerObject.HeartbeatResponseChild = new HeartbeatResponseChild();
            }
            return ret;
        }

        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool System_RequestServerStatus(out String response, out ServerStatusResponse answerObject, out String error)
        {
            // Follows the heartbeat pattern and returns true only on code 200. answerObject still
            // holds the parsed reply when the code is not 200.
            bool ret = false;
            response = "";
            error = "";
            answerObject = null;

            ServerStatusRequest request = new ServerStatusRequest();
            request.ServerStatusRequestChild = new ServerStatusRequestChild();
            object result;

            if (SendRequest(request, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ServerStatusResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (ServerStatusResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.ServerStatusResponseChild != null)
                    {
                        if (answerObject.ServerStatusResponseChild.Code == 200)
                        {
                            ret = true;                            
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }
                }
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
            }
            else
            {
                answerObject = new ServerStatusResponse();
                answerObject.ServerStatusResponseChild = new ServerStatusResponseChild();
            }
            return ret;
        }
        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="processReference">Process reference</param>
        /// <param name="channel">Channel describes how to execute the process</param>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>
        public bool Process_RequestStart(String processReference, EspaXHostChannel channel, out String response, out ProcessStartRequest requestObject, out ProcessStartResponse answerObject, out String error)
        {
            // Copies the channel into the request. Enum values are sent as their description
            // texts, and empty strings are passed as null rather than as empty values.
            // requestObject is handed back even when sending fails, so the caller can see what was
            // built.
            bool ret = false;
            response = "";
            error = "";
            answerObject = null;

            requestObject = new ProcessStartRequest();
            requestObject.ProcessStartRequestChild = new ProcessStartRequestChild();
            requestObject.ProcessStartRequestChild.Callback = HelperFunctions.GetEnumDescription(channel.CallBackType);
            requestObject.ProcessStartRequestChild.Priority = HelperFunctions.GetEnumDescription(channel.Priority);
            requestObject.ProcessStartRequestChild.ProcessInformationDetailLEvel = HelperFunctions.GetEnumDescription(channel.DetailLevel);
            requestObject.ProcessStartRequestChild.Signal = HelperFunctions.GetEnumDescription(channel.SignalType);
            requestObject.ProcessStartRequestChild.ProcessReference = processReference;
            requestObject.ProcessStartRequestChild.Attempts = channel.Attempts;
            requestObject.ProcessStartRequestChild.Delay = channel.Delay;
            requestObject.ProcessStartRequestChild.StationNumber = String.IsNullOrEmpty(channel.StationNumber) ? null : channel.StationNumber;
            requestObject.ProcessStartRequestChild.BedNumber = String.IsNullOrEmpty(channel.BedNumber) ? null : channel.BedNumber;
            requestObject.ProcessStartRequestChild.CallBackInterfaceIdentifier = String.IsNullOrEmpty(channel.CallBackInterface) ? null : channel.CallBackInterface;
            requestObject.ProcessStartRequestChild.CallbackNumber = String.IsNullOrEmpty(channel.CallBackNumber) ? null : channel.CallBackNumber;
            requestObject.ProcessStartRequestChild.CallingName = String.IsNullOrEmpty(channel.CallingName) ? null : channel.CallingName;
            requestObject.ProcessStartRequestChild.CallingNumber = String.IsNullOrEmpty(channel.CallingNumber) ? null : channel.CallingNumber;
            requestObject.ProcessStartRequestChild.EventDescription = String.IsNullOrEmpty(channel.EventText) ? null : channel.EventText;
            requestObject.ProcessStartRequestChild.GroupId = String.IsNullOrEmpty(channel.GroupId) ? null : channel.GroupId;
            requestObject.ProcessStartRequestChild.PhoneNumber = String.IsNullOrEmpty(channel.PhoneNumber) ? null : channel.PhoneNumber;
            requestObject.ProcessStartRequestChild.TextMessage = String.IsNullOrEmpty(channel.TextMessage) ? null : channel.TextMessage;

            object result;

            if (SendRequest(requestObject, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProcessStartResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (ProcessStartResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.ProcessStartResponseChild != null)
                    {
                        if (answerObject.ProcessStartResponseChild.Code == 200)
                        {
                            ret = true;
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }
                }
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
            }
            else
            {
                answerObject = new ProcessStartResponse();
                answerObject.ProcessStartResponseChild = new ProcessStartResponseChild();
            }
            return ret;
        }

        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="processReference">Process reference</param>
        /// <param name="mask">Mask for stop</param>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool Process_RequestStop(String processReference, ulong? processTan, List<ProcessMaskTypes> mask, out String response, out ProcessStopRequest requestObject, out ProcessStopResponse answerObject, out String error)
        {
            // Joins the mask descriptions with single spaces. Example: two mask values described
            // as a and b give "a b", and an empty list gives an empty mask. A null list throws at
            // the foreach. Reference and TAN are copied as given, null included.
            bool ret = false;
            response = "";
            error = "";
            answerObject = null;
            String tmpMask = "";
            foreach (ProcessMaskTypes maskType in mask)
            {
                if (tmpMask != "")
                {
                    tmpMask += " ";
                }
                tmpMask += HelperFunctions.GetEnumDescription(maskType);
            }

            requestObject = new ProcessStopRequest();
            requestObject.ProcessStopRequestChild = new ProcessStopRequestChild();
            requestObject.ProcessStopRequestChild.ProcessTan = processTan;
            requestObject.ProcessStopRequestChild.ProcessReference = processReference;
            requestObject.ProcessStopRequestChild.ProcessMask = tmpMask;
            object result;

            if (SendRequest(requestObject, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProcessStopResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (ProcessStopResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.ProcessStopResponseChild != null)
                    {
                        if (answerObject.ProcessStopResponseChild.Code == 200)
                        {
                            ret = true;
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }
                }
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
            }
            else
            {
                answerObject = new ProcessStopResponse();
                answerObject.ProcessStopResponseChild = new ProcessStopResponseChild();
            }
            return ret;
        }


        /// <summary>
        /// Send a request and read answer
        /// </summary>
        /// <param name="processReference">Process reference</param>
        /// <param name="mask">Mask for status</param>
        /// <param name="response">Answer</param>
        /// <param name="error">Error message on fail</param>
        /// <returns>Status</returns>        
        public bool Process_RequestStatus(String processReference, ulong? processTan, List<ProcessMaskTypes> mask, out String response, out ProcessStatusResponse answerObject, out String error)
        {
            // Builds the mask the same way as the stop request, but sets reference and TAN only
            // when they are given and otherwise leaves them unset.
            bool ret = false;
            response = "";
            error = "";
            answerObject = null;

            String tmpMask = "";
            foreach (ProcessMaskTypes maskType in mask)
            {
                if (tmpMask != "")
                {
                    tmpMask += " ";
                }
                tmpMask += HelperFunctions.GetEnumDescription(maskType);
            }

            ProcessStatusRequest request = new ProcessStatusRequest();
            request.ProcessStatusRequestChild = new ProcessStatusRequestChild();
            request.ProcessStatusRequestChild.ProcessMask = tmpMask;
            if (String.IsNullOrEmpty(processReference) == false)
            {
                request.ProcessStatusRequestChild.ProcessReference = processReference;
            }
            if (processTan != null)
            {
                request.ProcessStatusRequestChild.ProcessTan = processTan;
            }

            object result;

            if (SendRequest(request, out response, out result, out error))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProcessStatusResponse));
                    using (TextReader reader = new StringReader(response))
                    {
                        answerObject = (ProcessStatusResponse)serializer.Deserialize(reader);
                    }

                    if (answerObject != null && answerObject.ProcessStatusResponseChild != null)
                    {
                        if (answerObject.ProcessStatusResponseChild.Code == 200)
                        {
                            ret = true;
                        }
                    }
                    else
                    {
                        error = "No valid response received. " + error;
                    }
                }
                catch (Exception ex)
                {
                    error = "Error deserializing response: " + response;
                }
            }
            else
            {
                answerObject = new ProcessStatusResponse();
                answerObject.ProcessStatusResponseChild = new ProcessStatusResponseChild();
            }
            return ret;
        }
        #endregion
        #endregion
    }
    #region Arguments
    /// <summary>
    /// Handlers run on whichever thread changed the state: the caller's thread during login, logout
    /// or a failed send, or the timer's thread during a reconnect.
    /// </summary>
    public delegate void EspaXHostConnectionChangedEventDelegate(EspaXHostConnectionChangedEventArgs e);

    /// <summary>
    /// Event args for ESPA-X Host login notification event.
    /// </summary>
    public class EspaXHostConnectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// True after a successful login and false after a successful logout. From a reconnect
        /// attempt it is true only when both connect and login succeeded.
        /// </summary>
        public Boolean ConnectedAndLoggedIn;

        /// <summary>
        /// Free text. For reconnects it names the source and the connect message.
        /// </summary>
        public String info;
    }

    /// <summary>
    /// Handlers are invoked on the reader thread.
    /// </summary>
    public delegate void EspaXHostPacketRecivedEventDelegate(EspaXHostPacketRecivedEventArgs e);

    public class EspaXHostPacketRecivedEventArgs : EventArgs
    {
        /// <summary>
        /// Taken from header bytes 6 to 9 of the received frame.
        /// </summary>
        public uint DatagramNumber;
        /// <summary>
        /// Decoded XML body, without the 10-byte header.
        /// </summary>
        public string Xml;
        /// <summary>
        /// Derived from the first REQ., IND. or CMD. tag; it keeps the enum default when no closing
        /// '&gt;' follows that tag.
        /// </summary>
        public PacketTypes PacketType;
    }

    /// <summary>
    /// Handlers are invoked on the sending thread, before the bytes are written.
    /// </summary>
    public delegate void EspaXHostPacketSentEventDelegate(EspaXHostPacketSentEventArgs e);

    /// <summary>
    /// Event args for ESPA-X Host datagram event.
    /// </summary>
    public class EspaXHostPacketSentEventArgs : EventArgs
    {
        /// <summary>
        /// XML after serialization and after umlauts and ß have been replaced with character
        /// references.
        /// </summary>
        public String Xml;
    }
    #endregion

    /// <summary>
    /// Raised after login attempts and from the timer when a heartbeat fails.
    /// </summary>
    public delegate void EspaXHostDebugMessageEventDelegate(EspaXHostDebugMessageEventArgs e);

    public class EspaXHostDebugMessageEventArgs : EventArgs
    {
        public String info;
    }
}
