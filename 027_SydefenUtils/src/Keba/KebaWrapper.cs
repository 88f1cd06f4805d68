/*
 * Talks to a device over UDP. A UdpClient bound to LocalIp and connected to RemoteIp sends short
 * ASCII commands, and a UdpReceiver on LocalPort delivers the replies to
 * UdpReceiver_OnMessageReceived. SendMessage blocks, polling the volatile
 * GenericConfirmationOrReportReceived flag that the receive handler sets, so each command waits
 * for an answer or for the response timeout. Init must run first: it sends i and the three report
 * requests, starts a one-second System.Timers.Timer that requests reports on their own intervals
 * and probes the link with i, and registers a CyclicTimerProvider callback that re-acquires the
 * receiver when it stops listening. Parsed reports go out through typed events and link state
 * through OnConnection, and Close stops both timers, detaches from the receiver and closes the
 * send socket.
 */
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils.TimeTools;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Timers;

namespace Sydefen.Utils.Keba
{
    /// <summary>
    /// Each delegate and args pair below carries one kind of notification out of KebaWrapper; the
    /// args are plain public fields filled just before the event is raised.
    /// </summary>
    public delegate void KebaDebugMessageReceivedDelegate(KebaDebugMessageReceivedEventArgs Args);
    public class KebaDebugMessageReceivedEventArgs : EventArgs
    {
        public string message;
    }

    public delegate void KebaConnectionStateReceivedDelegate(KebaConnectionStateReceivedEventArgs Args);
    public class KebaConnectionStateReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// receiverRunning mirrors the receiver's last listening state and deviceConnected mirrors
        /// IsConnected at the moment the event is raised.
        /// </summary>
        public bool receiverRunning;
        public bool deviceConnected;
    }

    public delegate void KebaMessageReceivedDelegate(KebaMessageReceivedEventArgs Args);
    public class KebaMessageReceivedEventArgs : EventArgs
    {
        public string message;
    }

    public delegate void KebaReport1ReceivedDelegate(KebaReport1ReceivedEventArgs Args);
    public class KebaReport1ReceivedEventArgs : EventArgs
    {
        public Report1Response report;
    }

    public delegate void KebaReport2ReceivedDelegate(KebaReport2ReceivedEventArgs Args);
    public class KebaReport2ReceivedEventArgs : EventArgs
    {
        public Report2Response report;
    }

    public delegate void KebaReport3ReceivedDelegate(KebaReport3ReceivedEventArgs Args);
    public class KebaReport3ReceivedEventArgs : EventArgs
    {
        public Report3Response report;
    }

    public delegate void KebaReportHistoryReceivedDelegate(KebaReportHistoryReceivedEventArgs Args);
    public class KebaReportHistoryReceivedEventArgs : EventArgs
    {
        public ReportHistoryResponse report;
    }

    public class KebaWrapper
    {
        private int _ReportUpdateInterval;
        /// <summary>
        /// Held in seconds; SendMessage multiplies it by 1000. With 0, every send counts as
        /// successful whether or not a reply came.
        /// </summary>
        private int _ResponseTimeout;

        private System.Timers.Timer _ReportUpdateTimer;

        private UdpClient _sendClient;
        private UdpReceiver _receiver;
        /// <summary>
        /// Set only from the receiver's listening event; the cyclic callback re-creates the
        /// receiver whenever this is false.
        /// </summary>
        private bool ReceiverRunning;
        /// <summary>
        /// Set by Close, so an Elapsed handler that is already running does not restart the timer.
        /// </summary>
        private bool _StopRequested;

        private Guid receiverGuid;

        /// <summary>
        /// Becomes true when any recognized reply arrives or a probe succeeds, and false only when
        /// the periodic i probe fails. Report requests are sent only while it is true.
        /// </summary>
        public bool IsConnected;

        /// <summary>
        /// TickCount of the last successful connection probe. It starts at 0 and only the Elapsed
        /// handler writes it.
        /// </summary>
        private int LastResponseTimestamp;
        /// <summary>
        /// Milliseconds between connection probes; the constructor always overwrites this default.
        /// </summary>
        private int ConnectioncheckIntervall = 10000;
        private string RemoteIp;
        private int RemotePort;
        private string LocalIp;
        private int LocalPort;

        /// <summary>
        /// Derived from report 2: State 3 or 4 counts as charging.
        /// </summary>
        private bool IsCharging;
        /// <summary>
        /// False at start and again after each change from charging to not charging in report 2, so
        /// that one more report 3 is requested. The next successful report 3 send sets it true and
        /// stops further requests until charging resumes.
        /// </summary>
        private bool GotReport3AtLeastOnceAfterChargingStoped;

        /// <summary>
        /// Report intervals in milliseconds; 0 disables the periodic request for that report. The
        /// LastTimestamp fields hold the TickCount of the last request that got an answer.
        /// </summary>
        private int IntervallReport1 = 0;
        private int IntervallReport2 = 0;
        private int IntervallReport3 = 0;
        private int LastTimestampReport1;
        private int LastTimestampReport2;
        private int LastTimestampReport3;

        public event KebaDebugMessageReceivedDelegate OnDebugMessage;
        public event KebaConnectionStateReceivedDelegate OnConnection;
        public event KebaMessageReceivedDelegate OnMessageReceived;
        public event KebaReport1ReceivedDelegate OnReport1Received;
        public event KebaReport2ReceivedDelegate OnReport2Received;
        public event KebaReport3ReceivedDelegate OnReport3Received;
        public event KebaReportHistoryReceivedDelegate OnReportHistoryReceived;

        /// <summary>
        /// Cleared by SendMessage before each send and set by the receive handler on any recognized
        /// reply. It is volatile because the sender and the receive handler run on different
        /// threads.
        /// </summary>
        private volatile bool GenericConfirmationOrReportReceived;

        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _connectionCheckTimerGuid;

        /// <summary>
        /// Intervals are passed in seconds and stored in milliseconds, so updateIntervalReport2 = 5
        /// gives 5000, while responseTimeout stays in seconds. Nothing is opened here; Init does
        /// that.
        /// </summary>
        public KebaWrapper(
            string localIp,
            int localReceiverPort,
            string remoteIp,
            int remotePort,
            int updateIntervalReport1,
            int updateIntervalReport2,
            int updateIntervalReport3,
            int responseTimeout,
            int connectionCheckIntervall)
        {
            RemoteIp = remoteIp;
            RemotePort = remotePort;
            LocalIp = localIp;
            LocalPort = localReceiverPort;
            _ResponseTimeout = responseTimeout;
            ConnectioncheckIntervall = connectionCheckIntervall * 1000; //to ms
            IntervallReport1 = updateIntervalReport1 * 1000; //to ms
            IntervallReport2 = updateIntervalReport2 * 1000; //to ms
            IntervallReport3 = updateIntervalReport3 * 1000; //to ms
        }

        /// <summary>
        /// Only replaces the interval values. The running one-second timer picks them up on its
        /// next tick, and 0 turns a report off.
        /// </summary>
        public void SetReportUpdateTimer(int updateIntervalReport1, int updateIntervalReport2, int updateIntervalReport3)
        {
            IntervallReport1 = updateIntervalReport1 * 1000; //to ms
            IntervallReport2 = updateIntervalReport2 * 1000; //to ms
            IntervallReport3 = updateIntervalReport3 * 1000; //to ms
        }

        /// <summary>
        /// Before asking for a new receiver, this detaches all three handlers and the old Guid from
        /// the previous one, so events are not delivered twice after a re-acquire. Each call
        /// subscribes under a fresh Guid, starts the receiver only if one was returned, and returns
        /// whether one was.
        /// </summary>
        private bool GetReceiver(out string error)
        {
            if (_receiver != null)
            {
                _receiver.Unsubscribe(receiverGuid);
                _receiver.OnListeningState -= UdpReceiver_OnConnection;
                _receiver.OnDebugMessage -= _receiver_OnDebugMessage;
                _receiver.OnMessageReceived -= UdpReceiver_OnMessageReceived;
            }

            receiverGuid = Guid.NewGuid();
            _receiver = UdpReceiver.GetReceiver(LocalIp, LocalPort, receiverGuid, out error);
            if (_receiver != null)
            {
                _receiver.OnListeningState += UdpReceiver_OnConnection;
                _receiver.OnDebugMessage += _receiver_OnDebugMessage;
                _receiver.OnMessageReceived += UdpReceiver_OnMessageReceived;
                _receiver.Start();
            }

            return _receiver != null;
        }

        private void _receiver_OnDebugMessage(UdpReceiverDebugMessageReceivedEventArgs Args)
        {
            OnDebugMessage?.Invoke(new KebaDebugMessageReceivedEventArgs() { message = Args.message });
        }

        /// <summary>
        /// Resets _StopRequested so a wrapper that was closed can be initialized again. Any
        /// exception, for example from IPAddress.Parse on a malformed LocalIp, becomes the error
        /// text and a false result.
        /// </summary>
        public bool Init(ref string error)
        {
            error = "";
            _StopRequested = false;
            bool initOk = false;

            try
            {
                initOk = GetReceiver(out error);

                if (initOk)
                {
                    IPAddress address = IPAddress.Parse(LocalIp);
                    // Port 0 lets the operating system choose the sending port; replies are read
                    // by the UdpReceiver, not by this client.
                    IPEndPoint ipLocalEndPoint = new IPEndPoint(address, 0);
                    _sendClient = new UdpClient(ipLocalEndPoint);

                    //use "connected" udpClient.Send() 
                    _sendClient.Connect(RemoteIp, RemotePort);

                    //Get prductname, serial, firmware

                    initOk = SendMessage("i", out error);
                    if (initOk)
                    {
                        //set initial reports
                        SendMessage("report 1", out error);
                        // The results of the three report requests are ignored; each answer is
                        // handled by the receive handler.
                        SendMessage("report 2", out error);
                        SendMessage("report 3", out error);
                    }

                    // The timers start even when the first i got no answer, so the connection
                    // probe keeps retrying; a false return only reflects that first attempt.
                    _cyclicTimerProvider = new CyclicTimerProvider();

                    _connectionCheckTimerGuid = _cyclicTimerProvider.RegisterTimer(10, _connectionCheckTimerCallback);

                    // A 1000 ms tick, so each per-report interval is honored only to within about
                    // one second plus the time spent in blocking sends.
                    StartReportUpdateTimer(1000);
                }
            }
            catch (Exception ex)
            {
                error = "KebaWrapper Connect() Exception: " + ex.Message;
                initOk = false;
            }

            return initOk;
        }

        /// <summary>
        /// Runs on the CyclicTimerProvider schedule. It re-acquires the receiver only when the last
        /// listening event reported it stopped, reports failures through OnDebugMessage and tries
        /// again on the next call.
        /// </summary>
        private void _connectionCheckTimerCallback(string obj)
        {
            if (!ReceiverRunning)
            {
                if (!GetReceiver(out string receiverError))
                    OnDebugMessage?.Invoke(new KebaDebugMessageReceivedEventArgs() { message = "_connectionCheckTimerCallback error: " + receiverError });
            }
        }
        /// <summary>
        /// A non-positive interval stops any existing timer and leaves none running.
        /// </summary>
        private void StartReportUpdateTimer(int interval)
        {
            if (_ReportUpdateTimer != null)
            {
                StopReportUpdateTimer();
            }

            if (interval > 0)
            {
                _ReportUpdateTimer = new System.Timers.Timer();
                _ReportUpdateTimer.Interval = interval;
                _ReportUpdateTimer.Elapsed += _ReportUpdateTimer_Elapsed;
                _ReportUpdateTimer.Start();
            }
        }

        private void StopReportUpdateTimer()
        {
            if (_ReportUpdateTimer != null)
            {
                _ReportUpdateTimer.Elapsed -= _ReportUpdateTimer_Elapsed;
                _ReportUpdateTimer.Stop();
                _ReportUpdateTimer.Dispose();
                _ReportUpdateTimer = null;
            }
        }

        private void _ReportUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first because each SendMessage below can block for up to the response
            // timeout; it is restarted at the end, so runs of this handler never overlap.
            _ReportUpdateTimer.Stop();

            string error;
            int nowTimestamp = Environment.TickCount;

            //periodic report sdending if connected

            if (IsConnected)
            {
                if (IntervallReport1 > 0)
                {
                    // The timestamp moves only when the request got an answer, so a failed request
                    // is retried on the next tick. With IntervallReport1 = 10000 and a success at
                    // tick 50000, the next request waits until IsTimeoutEllapsed reports that
                    // 10000 ms have passed since 50000.
                    if (TimeFunctions.IsTimeoutEllapsed(LastTimestampReport1, IntervallReport1, nowTimestamp))
                    {
                        if (SendMessage("report 1", out error))
                            LastTimestampReport1 = nowTimestamp;
                    }
                }

                if (IntervallReport2 > 0)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(LastTimestampReport2, IntervallReport2, nowTimestamp))
                    {
                        if (SendMessage("report 2", out error))
                            LastTimestampReport2 = nowTimestamp;
                    }
                }

                if (IntervallReport3 > 0)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(LastTimestampReport3, IntervallReport3, nowTimestamp))
                    {
                        //request repot3 only if charging or if "final" report not yet received
                        if (IsCharging || !GotReport3AtLeastOnceAfterChargingStoped)
                        {
                            // The flag is set when the send gets an answer, not when report 3 is
                            // parsed, so the one extra request after charging stops ends even if
                            // that reply fails to deserialize.
                            if (SendMessage("report 3", out error))
                            {
                                LastTimestampReport3 = nowTimestamp;
                                GotReport3AtLeastOnceAfterChargingStoped = true;
                            }
                        }
                    }
                }
            }


            // Runs whether or not IsConnected is true, so this probe is what brings a disconnected
            // wrapper back to connected.
            bool checkConnetion = TimeFunctions.IsTimeoutEllapsed(LastResponseTimestamp, ConnectioncheckIntervall, nowTimestamp);
            if (checkConnetion)
            {
                //no messages received?
                //use a non parameterized command for connection test (e.g. i)
                bool newConnectionState = SendMessage("i", out error);

                // OnConnection is raised only when the state changes, not on every probe.
                if (!newConnectionState && IsConnected)
                {
                    IsConnected = false;
                    OnConnection?.Invoke(new KebaConnectionStateReceivedEventArgs() { deviceConnected = false, receiverRunning = ReceiverRunning });
                }
                else if (newConnectionState && !IsConnected)
                {
                    IsConnected = true;
                    OnConnection?.Invoke(new KebaConnectionStateReceivedEventArgs() { deviceConnected = true, receiverRunning = ReceiverRunning });
                }

                if (newConnectionState)
                {
                    LastResponseTimestamp = nowTimestamp;
                }
            }

            // Close sets _StopRequested before it disposes the timer, so this guard keeps a late
            // handler from restarting it.
            if (!_StopRequested)
            {
                _ReportUpdateTimer.Start();
            }
        }

        /// <summary>
        /// Order matters: the stop flag is set first so that a running Elapsed handler stops
        /// rescheduling itself before the timer is disposed.
        /// </summary>
        public void Close()
        {
            _StopRequested = true;

            _cyclicTimerProvider?.UnregisterRegisterTimer(_connectionCheckTimerGuid);

            StopReportUpdateTimer();

            if (_receiver != null)
            {
                _receiver.OnListeningState -= UdpReceiver_OnConnection;
                _receiver.OnDebugMessage -= _receiver_OnDebugMessage;
                _receiver.OnMessageReceived -= UdpReceiver_OnMessageReceived;
                _receiver.Unsubscribe(receiverGuid);
            }

            if (_sendClient != null)
            {
                _sendClient.Close();
            }
        }

        /// <summary>
        /// Public, so it can send any ASCII command. It sleeps 100 ms, clears the reply flag,
        /// sends, then polls every 100 ms until the receive handler sets the flag or
        /// _ResponseTimeout seconds pass. The flag is shared, so any recognized reply ends the
        /// wait, not only the answer to this command. With _ResponseTimeout = 0 the result is true
        /// even when error holds the timeout text.
        /// </summary>
        public bool SendMessage(string message, out string error)
        {

            error = "";
            bool ok = false;

            System.Threading.Thread.Sleep(100);

            if (_sendClient != null)
            {
                try
                {
                    byte[] sendBytes = System.Text.Encoding.ASCII.GetBytes(message);
                    // Cleared before Send rather than after, so a reply that arrives while Send is
                    // returning still counts and a reply from an earlier command does not.
                    GenericConfirmationOrReportReceived = false;
                    _sendClient.Send(sendBytes, sendBytes.Length);

                    int start = System.Environment.TickCount;

                    while (!GenericConfirmationOrReportReceived)
                    {
                        if (TimeFunctions.IsTimeoutEllapsed(start, _ResponseTimeout * 1000))
                            break;

                        Thread.Sleep(100);
                    }

                    if (!GenericConfirmationOrReportReceived)
                    {
                        error = "Timeout reciving answer";
                    }

                    ok = GenericConfirmationOrReportReceived || _ResponseTimeout == 0;
                }
                catch (Exception ex)
                {
                    error = "KebaWrapper SendMessage() Exception: " + ex.Message;
                }
            }
            else
            {
                error = "KebaWrapper SendMessage() Error: Client not initialized";

            }

            return ok;
        }

        /// <summary>
        /// Runs on the receiver's thread and drops datagrams from any address whose text differs
        /// from RemoteIp. The text, with CR and LF removed, goes to OnMessageReceived before it is
        /// classified. A TCH-OK confirmation, the firmware line that answers i, and JSON with ID 1,
        /// 2, 3 or 100 to 130 set the reply flag, and any of these marks the device connected.
        /// </summary>
        private void UdpReceiver_OnMessageReceived(UdpReceiverMessageReceivedEventArgs Args)
        {
            if (!Args.remoteEndpoint.Address.ToString().Equals(RemoteIp))
                return;

            string answer = System.Text.Encoding.ASCII.GetString(Args.data);
            answer = answer.Replace("\r", "").Replace("\n", "");
            if (OnMessageReceived != null)
            {
                OnMessageReceived(new KebaMessageReceivedEventArgs() { message = answer });
            }

            if (answer.ToUpper().Contains("TCH-OK"))
            {
                GenericConfirmationOrReportReceived = true;
            }
            else if (answer.ToLower().StartsWith("\"firmware\""))
            {
                GenericConfirmationOrReportReceived = true;
            }
            else if (answer.StartsWith("{") && answer.EndsWith("}"))
            {
                // Braces and quotes are stripped only to read the first key; the original answer
                // is what gets deserialized. Example: {"ID": "2", "State": 3} becomes ID: 2,
                // State: 3, whose first part normalizes to id:2.
                string jsonString = answer.Replace("{", "").Replace("}", "").Replace("\"", "");
                string[] splitted = jsonString.Split(new char[] { ',' });
                if (splitted.Length >= 1)
                {
                    if (splitted[0].ToLower().Replace(" ", "").Equals("id:1"))
                    {
                        // The flag is set before parsing, so a report that fails to deserialize
                        // still ends the SendMessage wait.
                        GenericConfirmationOrReportReceived = true;

                        Report1Response report1 = (Report1Response)GetResponseObject(typeof(Report1Response), answer);
                        if (report1 != null)
                        {
                            OnReport1Received?.Invoke(new KebaReport1ReceivedEventArgs() { report = report1 });
                        }
                    }
                    else if (splitted[0].ToLower().Replace(" ", "").Equals("id:2"))
                    {
                        GenericConfirmationOrReportReceived = true;

                        Report2Response report2 = (Report2Response)GetResponseObject(typeof(Report2Response), answer);
                        if (report2 != null)
                        {
                            OnReport2Received?.Invoke(new KebaReport2ReceivedEventArgs() { report = report2 });

                            bool wasCharging = IsCharging;
                            // Only a change from charging to not charging re-arms the extra report
                            // 3 request.
                            IsCharging = report2.State == 3 || report2.State == 4;

                            if (wasCharging && !IsCharging)
                                GotReport3AtLeastOnceAfterChargingStoped = false;
                        }
                    }
                    else if (splitted[0].ToLower().Replace(" ", "").Equals("id:3"))
                    {
                        GenericConfirmationOrReportReceived = true;

                        Report3Response report3 = (Report3Response)GetResponseObject(typeof(Report3Response), answer);
                        if (report3 != null)
                        {
                            OnReport3Received?.Invoke(new KebaReport3ReceivedEventArgs() { report = report3 });
                        }
                    }
                    else if (splitted[0].ToLower().Replace(" ", "").Contains("id:"))
                    {
                        //history (= "id:<100...130")

                        string[] splittedId = splitted[0].Split(new char[] { ':' });
                        // splittedId[1] keeps its leading space, which int.TryParse accepts. An ID
                        // outside 100 to 130 is ignored and does not set the reply flag.
                        int historyId = -1;
                        if (int.TryParse(splittedId[1], out historyId) && historyId >= 100 && historyId <= 130)
                        {
                            GenericConfirmationOrReportReceived = true;

                            ReportHistoryResponse reportHistory = (ReportHistoryResponse)GetResponseObject(typeof(ReportHistoryResponse), answer);
                            if (reportHistory != null)
                            {
                                OnReportHistoryReceived?.Invoke(new KebaReportHistoryReceivedEventArgs() { report = reportHistory });
                            }
                        }
                    }
                }
            }

            // IsConnected is set true here, but only the probe in the Elapsed handler ever sets it
            // false.
            if (GenericConfirmationOrReportReceived && !IsConnected)
            {
                IsConnected = true;
                OnConnection?.Invoke(new KebaConnectionStateReceivedEventArgs() { deviceConnected = true, receiverRunning = ReceiverRunning });
            }
        }

        /// <summary>
        /// Stores the listening flag that the cyclic callback checks, and forwards it together with
        /// the current IsConnected.
        /// </summary>
        private void UdpReceiver_OnConnection(UdpReceiverListeningStateReceivedEventArgs Args)
        {
            ReceiverRunning = Args.listening;
            OnConnection?.Invoke(new KebaConnectionStateReceivedEventArgs() { deviceConnected = IsConnected, receiverRunning = Args.listening });
        }

        /// <summary>
        /// Converts the string with Encoding.Unicode; the JSON reader detects UTF-16 from the
        /// bytes. Any exception, such as a value too large or of the wrong type for its member, is
        /// swallowed and gives null, which the receive handler checks before raising an event.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(responseobjectType);
            Object responseObject = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    responseObject = ser.ReadObject(ms);
                }
            }
            catch (Exception)
            {
            }

            return responseObject;
        }
    }
}
