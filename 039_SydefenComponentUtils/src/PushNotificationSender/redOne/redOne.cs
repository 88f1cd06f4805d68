/*
 * Keeps a TCP connection to a paging server and exchanges one-line XML messages with it: PageCmd
 * commands go out, and PageResult answers and PageEvent notifications come back. Connect opens the
 * socket and can start a background reader. Each command method builds its XML, writes it through
 * SendString, and then gets the answer in one of two ways. Without the reader it calls ReadLine
 * itself. With the reader it polls the shared _LastResponse field, which the reader fills, until
 * _Timeout runs out. The reader also runs ParseResponse on every line and raises
 * OnMessageReceived. Close stops the reader and releases the stream objects.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.IO;
using System.Xml;

namespace Sydefen.ComponentUtils.PushNotificationSender.redOne
{
    /// <summary>
    /// Details of a CallStart, CallDone, CallRejected or CallSigned event, filled by ParseResponse
    /// from child elements with the same names. When an element is absent or doesn't parse, the
    /// field keeps its default: empty strings, -1 for ClinetId and 0 for CurrentState.
    /// </summary>
    public class MessageDetailCallEvent
    {
        public int CurrentState;
        public ResultCodes ResultCode;
        public string SignCode = "";
        public string CallSubId = "";
        public string CallId = "";
        /// <summary>
        /// Set only when the ClientId element parses as an int, so it matches the clientId that
        /// MessageSend returned for the same call.
        /// </summary>
        public long ClinetId = -1;
        public string Receiver = "";
    }

    /// <summary>
    /// Handlers are invoked on the read thread, so ReadLine waits until each handler returns.
    /// </summary>
    public delegate void RedOneMessageReceivedDelegate(RedOneMessageReceivedEventArgs e);

    /// <summary>
    /// ReceivedString always holds the raw line. MessageDetails is a MessageDetailCallEvent only
    /// for the four call event types, and null otherwise. messageId is -1 unless a call event
    /// carried a ClientId that parses.
    /// </summary>
    public class RedOneMessageReceivedEventArgs : EventArgs
    {
        public long messageId = -1;
        /// <summary>
        /// Keeps the enum default when the line is not XML or matches neither PageResult nor
        /// PageEvent.
        /// </summary>
        public MessageType MessageType;
        public object MessageDetails;
        public string ReceivedString;
    }

    /// <summary>
    /// One instance wraps one connection. Connect refuses to run while _Client is set, so Close has
    /// to run before connecting again.
    /// </summary>
    public class redOne
    {
        #region public Events
        /// <summary>
        /// Raised only while the read thread started by Connect is running, once for each non-empty
        /// line, command answers included.
        /// </summary>
        public event RedOneMessageReceivedDelegate OnMessageReceived = null;
        #endregion public Events

        #region private fields
        /// <summary>
        /// Must be a literal IP address. Connect parses it with IPAddress.TryParse and never
        /// resolves host names.
        /// </summary>
        private string _Server = "";
        private int _Port;
        /// <summary>
        /// When non-empty, it is sent as the App attribute of Check and as the Source element of
        /// Send.
        /// </summary>
        private string _SourceName = "";
        private TcpClient _Client = null;
        private NetworkStream _NetStream;
        private StreamReader _Reader = null;
        private StreamWriter _Writer = null;
        /// <summary>
        /// The same encoding is used for both the reader and the writer on the stream.
        /// </summary>
        private Encoding _Encoding = Encoding.Default;
        /// <summary>
        /// When true, SendString replaces umlauts and ß with numeric character references before
        /// writing.
        /// </summary>
        private bool _UseEscapeSequences = true;
        private string _LastReceivedMessage = "";
        /// <summary>
        /// Milliseconds, used both for the connect attempt and for each response wait in
        /// read-thread mode.
        /// </summary>
        private int _Timeout = 5000;
        /// <summary>
        /// MessageSend pre-increments this before use, so the first id it hands out is 101.
        /// </summary>
        private long _LastClientId = 100;
        private Thread _ReadThread = null;
        /// <summary>
        /// Every command method checks this to choose between a direct ReadLine and polling
        /// _LastResponse.
        /// </summary>
        private bool _ReadThreadRunning = false;
        /// <summary>
        /// Single-slot mailbox. The read thread stores a line only while the slot is null. Command
        /// methods set it to null before sending and clear it again when the stored line is not
        /// their answer, which lets the next line in. Lines that arrive while the slot is occupied
        /// are not stored, but they still reach OnMessageReceived. It is volatile so the polling
        /// loops see what the reader thread writes.
        /// </summary>
        public volatile string _LastResponse = null;
        /// <summary>
        /// Set by Close. The read loop checks it only after the current ReadLine returns.
        /// </summary>
        private bool _StopRequested = false;
        /// <summary>
        /// Taken by MessageGetState, MessageAbort, MessageGone and MessageSend. Holding it keeps
        /// one command's reset of _LastResponse from landing inside another command's wait for its
        /// answer. CheckServer does not take it.
        /// </summary>
        private object SendLock = null;
        #endregion private fields

        #region public methods
        /// <summary>
        /// Only stores settings. No network activity happens until Connect.
        /// </summary>
        public redOne(string server, int port, int timeout, string sourceName, bool useEscapeSequences, Encoding encoding)
        {
            _SourceName = sourceName;
            _Server = server;
            _Port = port;
            _Timeout = timeout;
            _Encoding = encoding;
            _UseEscapeSequences = useEscapeSequences;

            SendLock = new object();
        }

        /// <summary>
        /// Returns false with an empty error when the server is empty, the port is zero or less, a
        /// client already exists, or the server string is not an IP address. A null client from
        /// TimeOutSocket.Connect gives "Connection Error."; an exception gives its message after
        /// "Connection Error -&gt; ".
        /// </summary>
        public bool Connect(out string error, bool enableReadThread = false)
        {
            bool connected = false;
            error = "";
            if (string.IsNullOrEmpty(_Server) || (_Port <= 0)) return false;

            IPAddress ipAdress;
            // The _Client == null check keeps a second Connect from replacing an open connection;
            // it just returns false.
            if ((_Client == null) && (IPAddress.TryParse(_Server, out ipAdress)))
            {
                try
                {
                    TcpClient cln = TimeOutSocket.Connect(new IPEndPoint(ipAdress, _Port), _Timeout);

                    if (cln != null)
                    {
                        _Client = cln;

                        _NetStream = _Client.GetStream();
                        _Reader = new StreamReader(_NetStream, _Encoding);
                        _Writer = new StreamWriter(_NetStream, _Encoding);
                        // Each WriteLine in SendString goes to the socket at once; otherwise a
                        // command could sit in the writer buffer while the caller waits for its
                        // answer.
                        _Writer.AutoFlush = true;

                        // With the reader disabled, commands read their own answers on the calling
                        // thread and no events are raised.
                        if (enableReadThread)
                        {
                            _ReadThread = new Thread(ReadDataThread);
                            // Set before Start, so a command issued right after Connect already
                            // uses the polling path even if the thread has not been scheduled yet.
                            _ReadThreadRunning = true;
                            _ReadThread.Start();
                        }
                        connected = true;
                    }
                    else error = "Connection Error.";
                }
                catch (Exception e)
                {
                    error = "Connection Error -> " + e.Message;
                }
            }
            return connected;
        }

        /// <summary>
        /// Waits up to 2000 ms, in 100 ms steps, for the read loop to end. The loop only sees
        /// _StopRequested after ReadLine returns, so if the server stays silent the wait runs out
        /// and the thread is aborted. The writer, reader, stream and client are closed in that
        /// order.
        /// </summary>
        public void Close()
        {
            try
            {
                _StopRequested = true;

                int tss = System.Environment.TickCount;
                while (_ReadThreadRunning && !TimeFunctions.IsTimeoutEllapsed(tss, 2000)) Thread.Sleep(100);
                if (_ReadThreadRunning)
                {
                    _ReadThread.Abort();
                }
                // On an instance that never connected, _Writer is null and this throws. The empty
                // catch swallows it and the finally block still runs, so Close does no harm there.
                _Writer.Close();
                _Reader.Close();
                _NetStream.Close();
                _Client.Close();
            }
            catch (Exception) { }
            finally
            {
                // Nulling _Client lets a later Connect pass its _Client == null check.
                _Writer = null;
                _Reader = null;
                _NetStream = null;
                _Client = null;
            }
        }

        /// <summary>
        /// Returns true only when the answer is a PageResult named Check whose Active child is "1".
        /// For example, &lt;PageResult
        /// Name="Check"&gt;&lt;Active&gt;1&lt;/Active&gt;&lt;/PageResult&gt; gives true, and
        /// errorInfo gets "Service active: " plus that line. In direct-read mode errorInfo gets the
        /// raw line instead.
        /// </summary>
        public bool CheckServer(out string errorInfo)
        {
            errorInfo = "";
            bool active = false;
            try
            {
                // generate command
                XmlDocument cmdDoc = new XmlDocument();
                XmlElement root = (XmlElement)cmdDoc.AppendChild(cmdDoc.CreateElement("PageCmd"));
                root.SetAttribute("Name", "Check");
                root.SetAttribute("Redundancy", "0");

                if (_SourceName != "") root.SetAttribute("App", _SourceName);

                if (!_ReadThreadRunning && (_NetStream != null)) _NetStream.Flush();
                // Cleared before sending, so the poll below cannot pick up a line that arrived
                // before this command.
                _LastResponse = null;
                if (SendString(cmdDoc.OuterXml, out errorInfo))
                {
                    string response = "";
                    // The next line is taken as the answer. If an event line arrives first,
                    // IsServiceActive rejects it and the method returns false.
                    if (!_ReadThreadRunning)
                    {
                        response = _Reader.ReadLine();
                        bool isCheckResponse;
                        active = IsServiceActive(response, out isCheckResponse);
                        errorInfo = response;
                    }
                    else
                    {
                        // Checks the slot every 100 ms. Lines that are not a Check result are
                        // dropped, until _Timeout milliseconds have passed.
                        int tss = System.Environment.TickCount;
                        bool timeout = true;
                        // receiving response in read thread, step through result
                        while (!TimeFunctions.IsTimeoutEllapsed(tss, _Timeout))
                        {
                            // Lines that are not a Check result are cleared so the read thread
                            // can store the next one.
                            if (!string.IsNullOrEmpty(_LastResponse))
                            {
                                bool isCheckResponse;
                                active = IsServiceActive(_LastResponse, out isCheckResponse);
                                if (isCheckResponse)
                                {
                                    if (active)
                                        errorInfo = "Service active: " + _LastResponse;
                                    else errorInfo = "Service inactive: " + _LastResponse;
                                    timeout = false;
                                    break;
                                }
                                else _LastResponse = null;
                            }
                            Thread.Sleep(100);
                        }
                        // On timeout active is still false, because IsServiceActive returns false
                        // for every line that is not a Check result.
                        if (timeout) errorInfo = "Timeout receiving response";
                    }
                }
            }
            catch (Exception ex) { errorInfo = ex.Message; }
            return active;
        }

        /// <summary>
        /// Sends CallDetails for callId, with ClientId when one is given, and maps the answer to a
        /// MessageStates value. The result stays unkown when callId is empty, sending fails,
        /// waitForResponse is false, no CallDetails result arrives before the timeout, or an
        /// exception occurs; exceptions are swallowed without setting errorInfo.
        /// </summary>
        public MessageStates MessageGetState(string callId, out string errorInfo, long clientId = -1, bool waitForResponse = true)
        {
            MessageStates state = MessageStates.unkown;
            bool success = false;
            errorInfo = "";

            lock (SendLock)
            {
                try
                {
                    // An empty callId sends nothing and only sets errorInfo.
                    if (callId != "")
                    {
                        // generate command
                        XmlDocument cmdDoc = new XmlDocument();
                        XmlElement root = (XmlElement)cmdDoc.AppendChild(cmdDoc.CreateElement("PageCmd"));

                        root.SetAttribute("Name", "CallDetails");
                        root.AppendChild(cmdDoc.CreateElement("CallId")).InnerText = callId;

                        if (clientId != -1)
                        {
                            root.AppendChild(cmdDoc.CreateElement("ClientId")).InnerText = clientId.ToString();
                        }
                        if (waitForResponse && !_ReadThreadRunning) _NetStream.Flush();
                        // Reset before sending so the wait below only sees lines that come after
                        // this command.
                        _LastResponse = null;
                        success = SendString(cmdDoc.OuterXml, out errorInfo);
                        if (success && waitForResponse)
                        {
                            bool done = false;
                            bool signed = false;
                            ResultCodes resultCode = ResultCodes.RESULT_Ok;

                            bool detailCall = false;
                            string response = "";
                            if (!_ReadThreadRunning)
                            {
                                // Direct-read mode evaluates only the next line. If that line is
                                // not a CallDetails result, detailCall is false and the state
                                // stays unkown.
                                response = _Reader.ReadLine();
                                detailCall = ProcessGetDetailsResponse(response, callId, out done, out signed, out resultCode);
                                errorInfo = response;
                            }
                            else
                            {
                                int tss = System.Environment.TickCount;
                                bool timeout = true;
                                // receiving response in read thread, step through result
                                while (!TimeFunctions.IsTimeoutEllapsed(tss, _Timeout))
                                {
                                    // Lines that are not a CallDetails result are cleared so the
                                    // read thread can store the next one.
                                    if (!string.IsNullOrEmpty(_LastResponse))
                                    {
                                        detailCall = ProcessGetDetailsResponse(_LastResponse,
                                            callId,
                                            out done,
                                            out signed,
                                            out resultCode);
                                        if (detailCall)
                                        {
                                            if (success) errorInfo = "GetDetails Success: " + _LastResponse;
                                            else errorInfo = "GetDetails Failed: " + _LastResponse;
                                            timeout = false;
                                            break;
                                        }
                                        else _LastResponse = null;
                                    }
                                }
                                if (timeout) errorInfo = "Timeout receiving response";
                            }
                            // A signed call counts as send whatever the result code. Otherwise
                            // Aborted, Gone and SignOk map to aborted, gone and send. Ok gives
                            // done only when Done is "1". Any other code gives error. For example,
                            // IsSigned 0, ResultCode Ok and Done 0 leave the state unkown.
                            if (detailCall)
                            {
                                if (signed) state = MessageStates.send;
                                else
                                {
                                    switch (resultCode)
                                    {
                                        case ResultCodes.RESULT_Aborted: state = MessageStates.aborted; break;
                                        case ResultCodes.RESULT_Gone: state = MessageStates.gone; break;
                                        case ResultCodes.RESULT_SignOk: state = MessageStates.send; break;
                                        case ResultCodes.RESULT_Ok: if (done) state = MessageStates.done; break;
                                        default:
                                            state = MessageStates.error;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else errorInfo = "CallID not given";
                }
                catch (Exception) { }
            }
            return state;
        }

        /// <summary>
        /// Sends Abort for callId. With waitForResponse it returns true only when a PageResult
        /// named Abort arrives whose first child node's Value is "1". Without it, it returns
        /// whether the write succeeded.
        /// </summary>
        public bool MessageAbort(string callId, out string errorInfo, long clientId = -1, bool waitForResponse = true)
        {
            bool success = false;
            errorInfo = "";
            lock (SendLock)
            {
                try
                {
                    if (callId != "")
                    {
                        // generate command
                        XmlDocument cmdDoc = new XmlDocument();
                        XmlElement root = (XmlElement)cmdDoc.AppendChild(cmdDoc.CreateElement("PageCmd"));

                        root.SetAttribute("Name", "Abort");
                        root.AppendChild(cmdDoc.CreateElement("CallId")).InnerText = callId;

                        if (clientId != -1)
                        {
                            root.AppendChild(cmdDoc.CreateElement("ClientId")).InnerText = clientId.ToString();
                        }
                        if (waitForResponse && !_ReadThreadRunning) _NetStream.Flush();
                        _LastResponse = null;
                        success = SendString(cmdDoc.OuterXml, out errorInfo);
                        if (success && waitForResponse)
                        {
                            string response = "";
                            if (!_ReadThreadRunning)
                            {
                                response = _Reader.ReadLine();
                                // If this line is not the Abort result, ProcessAbortGoneResponse
                                // leaves success false, and the line still ends up in errorInfo.
                                ProcessAbortGoneResponse(response, "Abort", clientId.ToString(), out success);
                                errorInfo = response;
                            }
                            else
                            {
                                int tss = System.Environment.TickCount;
                                bool timeout = true;
                                // receiving response in read thread, step through result
                                while (!TimeFunctions.IsTimeoutEllapsed(tss, _Timeout))
                                {
                                    if (!string.IsNullOrEmpty(_LastResponse))
                                    {
                                        // A true return only means the line was the Abort result.
                                        // Whether the abort succeeded comes back separately in
                                        // success.
                                        if (ProcessAbortGoneResponse(_LastResponse, "Abort", clientId.ToString(), out success))
                                        {
                                            if (success)
                                                errorInfo = "Abort Success: " + _LastResponse;
                                            else errorInfo = "Abort Failed: " + _LastResponse;
                                            timeout = false;
                                            break;
                                        }
                                        else _LastResponse = null;
                                    }
                                }
                                // Without this, success would keep the true from SendString even
                                // though no answer was seen.
                                if (timeout) { errorInfo = "Timeout receiving response"; success = false; }
                            }
                        }
                    }
                    else errorInfo = "CallID not given";
                }
                catch (Exception) { }
            }
            return success;
        }

        /// <summary>
        /// Same exchange as MessageAbort, using the command name Gone for both the request and the
        /// matching PageResult.
        /// </summary>
        public bool MessageGone(string callId, out string errorInfo, long clientId = -1, bool waitForResponse = true)
        {
            bool success = false;
            errorInfo = "";
            lock (SendLock)
            {
                try
                {
                    if (callId != "")
                    {
                        // generate command
                        XmlDocument cmdDoc = new XmlDocument();
                        XmlElement root = (XmlElement)cmdDoc.AppendChild(cmdDoc.CreateElement("PageCmd"));

                        root.SetAttribute("Name", "Gone");
                        root.AppendChild(cmdDoc.CreateElement("CallId")).InnerText = callId;

                        if (clientId != -1)
                        {
                            root.AppendChild(cmdDoc.CreateElement("ClientId")).InnerText = clientId.ToString();
                        }
                        if (waitForResponse && !_ReadThreadRunning) _NetStream.Flush();
                        _LastResponse = null;
                        success = SendString(cmdDoc.OuterXml, out errorInfo);
                        if (success && waitForResponse)
                        {
                            string response = "";
                            if (!_ReadThreadRunning)
                            {
                                response = _Reader.ReadLine();

                                // success is overwritten here, so a sent command with a missing or
                                // different answer returns false.
                                ProcessAbortGoneResponse(response, "Gone", clientId.ToString(), out success);
                                errorInfo = response;
                            }
                            else
                            {
                                int tss = System.Environment.TickCount;
                                bool timeout = true;
                                // receiving response in read thread, step through result
                                while (!TimeFunctions.IsTimeoutEllapsed(tss, _Timeout))
                                {
                                    if (!string.IsNullOrEmpty(_LastResponse))
                                    {
                                        if (ProcessAbortGoneResponse(_LastResponse, "Gone", clientId.ToString(), out success))
                                        {
                                            if (success)
                                                errorInfo = "Gone Success: " + _LastResponse;
                                            else errorInfo = "Gone Failed: " + _LastResponse;
                                            timeout = false;
                                            break;
                                        }
                                        else _LastResponse = null;
                                    }
                                }
                                // Forces false so a command that was written but never answered is
                                // not reported as a success.
                                if (timeout) { errorInfo = "Timeout receiving response"; success = false; }
                            }
                        }
                    }
                    else errorInfo = "CallID not given";
                }
                catch (Exception) { }
            }
            return success;
        }

        /// <summary>
        /// Builds a Send command from the target, the text, an optional numeric, the new client id
        /// and an optional priority (sent as the enum's int value). Returns true when a PageResult
        /// named Send arrives, and callId gets the text of its first child. clientId is set even on
        /// failure; ParseResponse copies the ClientId of later call events into messageId, which
        /// lets callers match those events to this send.
        /// </summary>
        public bool MessageSend(string target, string message, out string errorInfo, out string callId, out long clientId, redOneNotificationPriority priority = redOneNotificationPriority.unknown, bool waitForResponse = true, int messageNumeric = -1)
        {
            bool success = false;
            errorInfo = "";
            callId = "";
            // Incremented before validation, so a rejected call still uses up an id.
            clientId = ++_LastClientId;

            lock (SendLock)
            {
                try
                {
                    // Both target and message must be non-empty; otherwise nothing is sent and
                    // errorInfo explains why.
                    if (target != "" && (message != ""))
                    {
                        // generate command
                        XmlDocument cmdDoc = new XmlDocument();
                        XmlElement root = (XmlElement)cmdDoc.AppendChild(cmdDoc.CreateElement("PageCmd"));

                        root.SetAttribute("Name", "Send");
                        if (_SourceName != "") root.AppendChild(cmdDoc.CreateElement("Source")).InnerText = _SourceName;
                        root.AppendChild(cmdDoc.CreateElement("Target")).InnerText = target;

                        if (message != "") root.AppendChild(cmdDoc.CreateElement("MessageText")).InnerText = message;
                        // -1 means the MessageNumeric element is left out.
                        if (messageNumeric != -1) root.AppendChild(cmdDoc.CreateElement("MessageNumeric")).InnerText = messageNumeric.ToString();
                        root.AppendChild(cmdDoc.CreateElement("ClientId")).InnerText = clientId.ToString();
                        // The unknown priority leaves the Priority element out.
                        if (priority != redOneNotificationPriority.unknown)
                        {
                            root.AppendChild(cmdDoc.CreateElement("Priority")).InnerText = ((int)priority).ToString();
                        }
                        if (waitForResponse && !_ReadThreadRunning && (_NetStream != null)) _NetStream.Flush();
                        _LastResponse = null;
                        success = SendString(cmdDoc.OuterXml, out errorInfo);
                        if (success && waitForResponse)
                        {
                            string response = "";
                            if (!_ReadThreadRunning)
                            {
                                response = _Reader.ReadLine();
                                // Any Send PageResult counts as success, even one with no child,
                                // which leaves callId empty.
                                success = ProcessSendResponse(response, out callId);
                                errorInfo = response;
                            }
                            else
                            {
                                int tss = System.Environment.TickCount;
                                bool timeout = true;
                                // receiving response in read thread, step through result
                                while (!TimeFunctions.IsTimeoutEllapsed(tss, _Timeout))
                                {
                                    if (!string.IsNullOrEmpty(_LastResponse))
                                    {
                                        // A non-matching line also resets callId to "", because it
                                        // is an out parameter that ProcessSendResponse always
                                        // sets.
                                        success = ProcessSendResponse(_LastResponse, out callId);
                                        if (success)
                                        {
                                            errorInfo = "Send successfull: " + _LastResponse;
                                            timeout = false;
                                            break;
                                        }
                                        else _LastResponse = null;
                                    }
                                    // Unlike the MessageGetState, MessageAbort and MessageGone
                                    // loops, this one pauses 100 ms between checks.
                                    Thread.Sleep(100);
                                }
                                if (timeout) { errorInfo = "Timeout receiving response"; success = false; }
                            }
                        }
                    }
                    else errorInfo = "Message or recipient missing";
                }
                catch (Exception ex) { errorInfo = ex.Message; }
            }
            return success;
        }
        #endregion public methods

        #region private methods
        /// <summary>
        /// Writes the command as one line. The newline from WriteLine marks where the command ends,
        /// just as ReadLine splits answers. Returns "Not Connected" when there is no client or it
        /// reports not connected. "Message sent" only means the write did not throw, not that the
        /// server received it.
        /// </summary>
        private bool SendString(string message, out string errorInfo)
        {
            errorInfo = "";
            bool success = false;

            // Escaping runs on the serialized XML. XmlDocument has already escaped &, < and >, so
            // the references added here are not escaped twice, and an XML parser on the other side
            // reads them back as the original characters. Example: "Tür" becomes "T&#252;r".
            string mess = _UseEscapeSequences ? EncodeSpecialChars(message) : message;
            if (_Client != null && _Client.Connected)
            {
                try
                {
                    if (_Writer != null)
                    {
                        _Writer.WriteLine(mess);
                        errorInfo = "Message sent";
                        success = true;
                    }
                    else errorInfo = "Send Error";
                }
                catch (Exception e) { errorInfo = e.Message; }
            }
            else errorInfo = "Not Connected";

            return success;
        }

        /// <summary>
        /// Maps exactly seven characters (Ä Ö Ü ä ö ü ß) to decimal character references and copies
        /// every other character unchanged. Empty input gives "".
        /// </summary>
        private string EncodeSpecialChars(string message)
        {
            string ret = "";

            string mess = message;
            for (int i = 0; i < mess.Length; i++)
            {
                char c = mess[i];
                switch (c)
                {
                    case 'Ä': ret += "&#196;"; break;
                    case 'Ö': ret += "&#214;"; break;
                    case 'Ü': ret += "&#220;"; break;
                    case 'ä': ret += "&#228;"; break;
                    case 'ö': ret += "&#246;"; break;
                    case 'ü': ret += "&#252;"; break;
                    case 'ß': ret += "&#223;"; break;
                    default: ret += c.ToString(); break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Loops until _Client is null or Close sets _StopRequested. A null from ReadLine at end of
        /// stream is skipped and the loop keeps going at its 100 ms pace. Exceptions from reading
        /// or from event handlers are logged and the loop continues. Clearing _ReadThreadRunning on
        /// exit sends command methods back to direct ReadLine and ends the wait in Close.
        /// </summary>
        public void ReadDataThread()
        {
            try
            {
                _ReadThreadRunning = true;
                while (_Client != null && !_StopRequested)
                {
                    try
                    {
                        string resp = _Reader.ReadLine();
                        if (!string.IsNullOrEmpty(resp))
                        {
                            // Only an empty slot is filled, so a line that has not been taken yet
                            // is never overwritten by a later one.
                            if (_LastResponse == null) _LastResponse = resp;
                            if (OnMessageReceived != null)
                            {
                                // Answers to commands are raised too; ParseResponse marks them as
                                // CommandAnswer.
                                RedOneMessageReceivedEventArgs mres = ParseResponse(resp);
                                OnMessageReceived(mres);
                            }
                        }
                        // Together with the sleep after the catch, each pass pauses about 100 ms,
                        // and a read that keeps failing is logged at that rate too.
                        Thread.Sleep(50);
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error("RedOne - ReadThread Exception: " + e.Message);
                    }
                    Thread.Sleep(50);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("RedOne - ReadThread Exception: " + e.Message);
            }
            _ReadThreadRunning = false;
        }

        /// <summary>
        /// parses a Response String from redOne
        /// </summary>
        /// <param name="message">the redOne response string</param>
        /// <returns>MessageReceivedEventArgs with parsed results</returns>
        private RedOneMessageReceivedEventArgs ParseResponse(string message)
        {
            RedOneMessageReceivedEventArgs result = new RedOneMessageReceivedEventArgs(); // if parse error, returns new object with default MessageType
            result.ReceivedString = message;
            try
            {
                // load message as xml document
                XmlDocument notification = new XmlDocument();
                // Text that is not XML throws here, and the result keeps only ReceivedString.
                notification.LoadXml(message);

                // The type is chosen by searching the raw text for a substring, so any line
                // containing "PageResult" counts as an answer. The event branch also requires the
                // root element to be PageEvent.
                if (message.Contains("PageResult"))
                {
                    result.MessageType = MessageType.CommandAnswer;
                }
                else if (message.Contains("PageEvent"))
                {
                    XmlElement ev = notification.DocumentElement;
                    if (ev.Name == "PageEvent" && ev.HasAttribute("Type"))
                    {
                        string evType = ev.GetAttribute("Type");
                        bool parseChildNodes = false;

                        // Any other Type value leaves MessageDetails null and the MessageType at
                        // its default.
                        if (evType == "CallStart")
                        {
                            parseChildNodes = true;
                            result.MessageType = MessageType.EventCallStarted;
                            result.MessageDetails = new MessageDetailCallEvent();
                        }
                        else if (evType == "CallDone")
                        {
                            parseChildNodes = true;
                            result.MessageType = MessageType.EventCallDone;
                            result.MessageDetails = new MessageDetailCallEvent();
                        }
                        else if (evType == "CallRejected")
                        {
                            parseChildNodes = true;
                            result.MessageType = MessageType.EventCallRejected;
                            result.MessageDetails = new MessageDetailCallEvent();
                        }
                        else if (evType == "CallSigned")
                        {
                            parseChildNodes = true;
                            result.MessageType = MessageType.EventCallConfirmed;
                            result.MessageDetails = new MessageDetailCallEvent();
                        }
                        // Child names must match exactly, case included. Unknown children are
                        // skipped, and a later duplicate overwrites an earlier one.
                        if (parseChildNodes && ev.HasChildNodes)
                        {
                            foreach (XmlNode child in ev.ChildNodes)
                            {
                                if (child.Name == "CallId") ((MessageDetailCallEvent)result.MessageDetails).CallId = child.InnerText;
                                else if (child.Name == "CallSubId") ((MessageDetailCallEvent)result.MessageDetails).CallSubId = child.InnerText;
                                else if (child.Name == "ClientId")
                                {
                                    // Parsed as an int, so a value outside the int range leaves
                                    // both ClinetId and messageId at -1.
                                    int cid;
                                    if (int.TryParse(child.InnerText, out cid))
                                    {
                                        ((MessageDetailCallEvent)result.MessageDetails).ClinetId = cid;
                                        result.messageId = cid;
                                    }
                                }
                                else if (child.Name == "CurrentState") int.TryParse(child.InnerText, out ((MessageDetailCallEvent)result.MessageDetails).CurrentState);
                                else if (child.Name == "Receiver") ((MessageDetailCallEvent)result.MessageDetails).Receiver = child.InnerText;
                                else if (child.Name == "ResultCode")
                                {
                                    int resultCode;
                                    // Casting an int to an enum does not check the value, so a
                                    // code with no named member is kept as a plain number.
                                    if (int.TryParse(child.InnerText, out resultCode))
                                    {
                                        try
                                        {
                                            ((MessageDetailCallEvent)result.MessageDetails).ResultCode = (ResultCodes)resultCode;
                                        }
                                        catch { }
                                    }
                                }
                                else if (child.Name == "SignCode") ((MessageDetailCallEvent)result.MessageDetails).SignCode = child.InnerText;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// The return value tells whether the line is the PageResult for cmdString; success comes
        /// back separately. The first child node's Value is the text of a text node but null for an
        /// element. So &lt;PageResult Name="Abort"&gt;1&lt;/PageResult&gt; gives success, and
        /// &lt;PageResult Name="Abort"&gt;&lt;R&gt;1&lt;/R&gt;&lt;/PageResult&gt; does not.
        /// </summary>
        private bool ProcessAbortGoneResponse(string message, string cmdString, string clientId, out bool success)
        {
            bool wasCmdResult = false;
            success = false;

            // load message as xml document
            XmlDocument notification = new XmlDocument();

            try
            {
                notification.LoadXml(message);

                XmlElement cmd = notification.DocumentElement;
                if (cmd.Name == "PageResult" && cmd.HasAttribute("Name") && cmd.GetAttribute("Name") == cmdString)
                {
                    wasCmdResult = true;

                    if (cmd.HasChildNodes && cmd.ChildNodes[0].Value == "1") success = true;
                }
            }
            catch (Exception) { }

            return wasCmdResult;
        }

        /// <summary>
        /// Returns true for any PageResult named CallDetails and reads its IsSigned, Done and
        /// ResultCode children. Only the exact text "1" sets signed or done. Malformed XML returns
        /// false with all outputs at their defaults.
        /// </summary>
        private bool ProcessGetDetailsResponse(string message, string callId, out bool done, out bool signed, out ResultCodes resultCode)
        {
            signed = false;
            done = false;
            bool wasCmdResult = false;
            resultCode = ResultCodes.RESULT_Ok;

            // load message as xml document
            XmlDocument notification = new XmlDocument();

            try
            {
                notification.LoadXml(message);

                XmlElement cmd = notification.DocumentElement;
                if (cmd.Name == "PageResult" && cmd.HasAttribute("Name") && cmd.GetAttribute("Name") == "CallDetails")
                {
                    wasCmdResult = true;
                    if (cmd.HasChildNodes)
                    {
                        foreach (XmlNode child in cmd.ChildNodes)
                        {
                            if (child.Name == "IsSigned")
                            {
                                if (child.InnerText == "1") signed = true;
                            }
                            else if (child.Name == "Done")
                            {
                                if (child.InnerText == "1") done = true;
                            }
                            else if (child.Name == "ResultCode")
                            {
                                try
                                {
                                    // A non-numeric ResultCode is logged, and resultCode keeps
                                    // RESULT_Ok.
                                    resultCode = (ResultCodes)int.Parse(child.InnerText);
                                }
                                catch (Exception)
                                {
                                    SimpleTrace.Error("redOne Error parsing call details - ResultCode: " + child.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            return wasCmdResult;
        }

        /// <summary>
        /// callId is the Value of the first child node. &lt;PageResult
        /// Name="Send"&gt;A17&lt;/PageResult&gt; gives true and "A17". If the first child is an
        /// element, callId becomes null, but the method still returns true.
        /// </summary>
        private bool ProcessSendResponse(string message, out string callId)
        {
            bool wasCmdResult = false;
            callId = "";

            XmlDocument notification = new XmlDocument();

            try
            {
                notification.LoadXml(message);

                XmlElement cmd = notification.DocumentElement;
                if (cmd.Name == "PageResult" && cmd.HasAttribute("Name") && cmd.GetAttribute("Name") == "Send")
                {
                    if (cmd.HasChildNodes)
                    {
                        XmlNode cNode = cmd.ChildNodes[0];
                        callId = cNode.Value;
                    }
                    wasCmdResult = true;
                }
            }
            catch (Exception) { }

            return wasCmdResult;
        }

        /// <summary>
        /// Returns whether the Check result reports Active as "1", and wasCheckResponse tells
        /// whether the line was a Check result at all. Malformed XML gives false for both.
        /// </summary>
        private bool IsServiceActive(string checkResponse, out bool wasCheckResponse)
        {
            bool active = false;
            wasCheckResponse = false;
            // load message as xml document
            XmlDocument notification = new XmlDocument();

            try
            {
                notification.LoadXml(checkResponse);

                XmlElement cmd = notification.DocumentElement;
                if (cmd.Name == "PageResult" && cmd.HasAttribute("Name") && cmd.GetAttribute("Name") == "Check")
                {
                    wasCheckResponse = true;
                    if (cmd.HasChildNodes)
                    {
                        foreach (XmlNode child in cmd.ChildNodes)
                        {
                            if (child.Name == "Active")
                            {
                                if (child.InnerText == "1") active = true;
                                // Stops at the first Active child, so a later duplicate is
                                // ignored.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            return active;
        }
        #endregion private methods
    }
}
