/*
 * Polls a charger over UDP with short ASCII commands and tracks whether it answers. Messages go
 * out through a connected UdpClient, and each datagram from the charger comes back through a
 * UdpReceiver subscription. SendMessage clears a shared volatile flag, sends, and then polls every
 * 100 ms until the receive handler sets the flag or the response timeout passes. Connect sends "i"
 * and the three report requests, then starts a one-second timer. On each tick the timer requests
 * "report 1" at the status interval and re-sends "i" once the connection check interval has
 * passed, raising OnConnection when the result changes.
 */
namespace Sydefen.ComponentUtils.AbbTerra {
    using Sydefen.Utils;
    using Sydefen.Utils.NetworkAndWebClasses;
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Timers;
    using System.Xml.Serialization;

    /// <summary>
    /// receiverRunning mirrors the receiver's last listening state, and deviceConnected mirrors
    /// IsConnected at the moment the event is raised.
    /// </summary>
    public class AbbTerraConnectionStateReceivedEventArgs : EventArgs {
        public bool receiverRunning;
        public bool deviceConnected;
    }

    public class AbbTerraDebugMessageReceivedEventArgs : EventArgs {
        public string message;
    }

    public class AbbTerraStatusReceivedEventArgs : EventArgs {
        
    }

    public class AbbTerraMessageReceivedEventArgs : EventArgs {
        public string message;
    }

    public delegate void AbbTerraConnectionStateReceivedDelegate(AbbTerraConnectionStateReceivedEventArgs Args);
    public delegate void AbbTerraDebugMessageReceivedDelegate(AbbTerraDebugMessageReceivedEventArgs Args);
    public delegate void AbbTerraMessageReceivedDelegate(AbbTerraMessageReceivedEventArgs Args);
    public delegate void AbbTerraStatusReceivedDelegate(AbbTerraStatusReceivedEventArgs Args);

    /// <summary>
    /// Polls a charger over UDP. Messages go out through a UdpClient connected to the charger;
    /// replies come back through a shared UdpReceiver on the charger's port at this machine's
    /// address towards the charger. Each datagram from the charger confirms the wait of
    /// SendMessage and is raised as OnMessageReceived.
    /// </summary>
    public class AbbTerraWrapper {
        #region Events
        public event AbbTerraDebugMessageReceivedDelegate OnDebugMessage;
        public event AbbTerraConnectionStateReceivedDelegate OnConnection;
        public event AbbTerraMessageReceivedDelegate OnMessageReceived;
        public event AbbTerraStatusReceivedDelegate OnStatusReceived;
        #endregion
        #region Constructor
        /// <summary>
        /// Held in milliseconds, because the constructor multiplies its seconds argument by 1000:
        /// 10 becomes 10000.
        /// </summary>
        int ConnectioncheckIntervall = 10000;
        int _ReportUpdateInterval = 0;
        /// <summary>
        /// Stays in seconds and is scaled in SendMessage. A value of 0 makes SendMessage report
        /// success even when no reply arrives.
        /// </summary>
        int _ResponseTimeout = 0;
        Timer _ReportUpdateTimer;
        UdpClient _sendClient = null;
        UdpReceiver _receiver;
        /// <summary>
        /// Set from the receiver's listening-state event and copied into every OnConnection event
        /// this class raises.
        /// </summary>
        bool ReceiverRunning = false;
        /// <summary>
        /// Close sets it and Connect clears it. The timer handler re-arms the timer only while it
        /// is false.
        /// </summary>
        bool _StopRequested;
        /// <summary>
        /// Identifies this wrapper's subscription, so ReleaseReceiver can unsubscribe exactly that
        /// one.
        /// </summary>
        Guid receiverGuid;

        /// <summary>
        /// updateInterval and connectionCheckIntervall are given in seconds and converted to
        /// milliseconds. responseTimeout is kept in seconds.
        /// </summary>
        public AbbTerraWrapper(string remoteIp, int remotePort, int updateInterval, int responseTimeout, int connectionCheckIntervall) {
            this.RemoteIp = remoteIp;
            this.RemotePort = remotePort;
           
            this._ResponseTimeout = responseTimeout;
            this.ConnectioncheckIntervall = connectionCheckIntervall * 1000;
            this.IntervallStatus = updateInterval * 1000;
            // The send client must exist before GetReceiver, because GetReceiver connects it to
            // learn the local address used towards the charger.
            this._sendClient = new UdpClient();
            this.GetReceiver();
        }

        /// <summary>
        /// Leaves the receiver had before, then subscribes under a new guid to the receiver of
        /// LocalIp/LocalPort: the address the send client takes towards the charger and the
        /// charger's port.
        /// </summary>
        private void GetReceiver() {
            this.ReleaseReceiver();
            string error = "";
            try {
                // On UDP, Connect only fixes the default remote endpoint. That binds the socket,
                // so LocalEndPoint on the next line holds the local address chosen for reaching
                // the charger.
                this._sendClient.Connect(this.RemoteIp, this.RemotePort);
                this.LocalIp = ((IPEndPoint)this._sendClient.Client.LocalEndPoint).Address.ToString();
                this.LocalPort = this.RemotePort;
                this.receiverGuid = Guid.NewGuid();
                this._receiver = UdpReceiver.GetReceiver(this.LocalIp, this.LocalPort, this.receiverGuid, out error);
            }
            catch (Exception ex) {
                // An exception here leaves _receiver null, since ReleaseReceiver cleared it, so
                // the else branch below reports the error.
                error = ex.Message;
            }
            // The handlers are attached before Start so that the first listening-state change and
            // the first datagrams reach this wrapper.
            if (this._receiver != null) {
                this._receiver.OnListeningState += this.UdpReceiver_OnConnection;
                this._receiver.OnDebugMessage += this._receiver_OnDebugMessage;
                this._receiver.OnMessageReceived += this.UdpReceiver_OnMessageReceived;
                this._receiver.Start();
            }
            else {
                // Without a receiver nothing sets the confirmation flag, so SendMessage times out
                // unless _ResponseTimeout is 0.
                this.OnDebugMessage?.Invoke(new AbbTerraDebugMessageReceivedEventArgs { message = "AbbTerraWrapper GetReceiver() Error: " + error });
            }
        }

        /// <summary>
        /// Does nothing when no receiver is held. Otherwise it detaches the three handlers before
        /// unsubscribing the guid, and drops the reference so GetReceiver can take a new one.
        /// </summary>
        private void ReleaseReceiver() {
            if (this._receiver != null) {
                this._receiver.OnListeningState -= this.UdpReceiver_OnConnection;
                this._receiver.OnDebugMessage -= this._receiver_OnDebugMessage;
                this._receiver.OnMessageReceived -= this.UdpReceiver_OnMessageReceived;
                this._receiver.Unsubscribe(this.receiverGuid);
                this._receiver = null;
            }
        }

        /// <summary>
        /// Runs on the receiver's thread; datagrams of other hosts (the receiver may be shared)
        /// are left out.
        /// </summary>
        private void UdpReceiver_OnMessageReceived(UdpReceiverMessageReceivedEventArgs Args) {
            // Only the address is compared; the sender's port is not checked.
            IPEndPoint charger = this._sendClient.Client.RemoteEndPoint as IPEndPoint;
            if (charger == null || !charger.Address.Equals(Args.remoteEndpoint.Address)) {
                return;
            }
            // Any datagram from the charger counts as confirmation, whichever command it answers.
            // The flag is set before the event is raised, so a waiting SendMessage sees it even
            // while subscribers run.
            this.GenericConfirmationOrReportReceived = true;
            this.OnMessageReceived?.Invoke(new AbbTerraMessageReceivedEventArgs { message = Encoding.ASCII.GetString(Args.data) });
        }

        private void _receiver_OnDebugMessage(UdpReceiverDebugMessageReceivedEventArgs Args) {
            this.OnDebugMessage?.Invoke(new AbbTerraDebugMessageReceivedEventArgs { message = Args.message });
        }
        #endregion
        #region Public Members
        /// <summary>
        /// Within this class only the timer handler changes it, so the periodic "report 1" stays
        /// off until the first connection check succeeds.
        /// </summary>
        public bool IsConnected = false;
        /// <summary>
        /// TickCount of the last successful "i" check. Replies to other commands do not update it.
        /// </summary>
        int LastResponseTimestamp = 0; 
        string RemoteIp;
        int RemotePort;
        string LocalIp;
        int LocalPort;
        bool IsCharging = false;
        bool GotReport3AtLeastOnceAfterChargingStoped = false;
        /// <summary>
        /// Status report period in milliseconds; 0 turns off the periodic "report 1".
        /// </summary>
        int IntervallStatus;
        int LastTimestampStatus;
        /// <summary>
        /// Volatile because the receiver's thread writes it while SendMessage polls it on the
        /// caller's or the timer's thread.
        /// </summary>
        volatile bool GenericConfirmationOrReportReceived = false;
        /// <summary>
        /// Returns the result of the "i" request only. The report requests can still overwrite
        /// error with their own outcome. The timer starts even when "i" fails, so the connection
        /// check keeps retrying.
        /// </summary>
        public bool Connect(out string error) {
            error = "";
            this._StopRequested = false;

            bool ret = false;
            try {
                this._sendClient.Connect(this.RemoteIp, this.RemotePort);
                ret = this.SendMessage("i", out error);
                if (ret) {
                    this.SendMessage("report 1", out error);
                    this.SendMessage("report 2", out error);
                    this.SendMessage("report 3", out error);
                }
                // A fixed 1000 ms tick; the handler decides on each tick which requests are due.
                this.StartReportUpdateTimer(1000);
            }
            catch (Exception ex) {
                error = "AbbTerraWrapper Connect() Exception: " + ex.Message;
            }
            return ret;
        }
        private void StartReportUpdateTimer(int interval) {
            if (this._ReportUpdateTimer != null) {
                this.StopReportUpdateTimer();
            }
            // An interval of zero or less leaves no timer running.
            if (interval > 0) {
                this._ReportUpdateTimer = new System.Timers.Timer();
                this._ReportUpdateTimer.Interval = interval;
                this._ReportUpdateTimer.Elapsed += this._ReportUpdateTimer_Elapsed;
                this._ReportUpdateTimer.Start();
            }
        }
        private void StopReportUpdateTimer() {
            if (this._ReportUpdateTimer != null) {
                this._ReportUpdateTimer.Elapsed -= this._ReportUpdateTimer_Elapsed;
                this._ReportUpdateTimer.Stop();
                this._ReportUpdateTimer.Dispose();
                this._ReportUpdateTimer = null;
            }
        }

        /// <summary>
        /// The timer is stopped for the whole handler because each tick can block in up to two
        /// SendMessage waits, and overlapping ticks would clear each other's confirmation flag.
        /// </summary>
        private void _ReportUpdateTimer_Elapsed(object sender, ElapsedEventArgs e) {
            this._ReportUpdateTimer.Stop();
            string error;
            int timestamp = System.Environment.TickCount;
            if (this.IsConnected && (this.IntervallStatus > 0) && TimeFunctions.IsTimeoutEllapsed(this.LastTimestampStatus, this.IntervallStatus, timestamp)) {
                if (this.SendMessage("report 1", out error)) {
                    this.LastTimestampStatus = timestamp;
                }
            }

            // The liveness check runs only after ConnectioncheckIntervall has passed since the
            // last successful "i". OnConnection is raised only when the state flips.
            if (TimeFunctions.IsTimeoutEllapsed(this.LastResponseTimestamp, this.ConnectioncheckIntervall, timestamp)) {
                bool ret = this.SendMessage("i", out error);
                if (!ret && this.IsConnected) {
                    this.IsConnected = false;
                    this.OnConnection?.Invoke(new AbbTerraConnectionStateReceivedEventArgs { deviceConnected = false, receiverRunning = this.ReceiverRunning });
                }
                else if (ret && !this.IsConnected) {
                    this.IsConnected = true;
                    this.OnConnection?.Invoke(new AbbTerraConnectionStateReceivedEventArgs { deviceConnected = true, receiverRunning = this.ReceiverRunning });
                }
                if (ret) {
                    this.LastResponseTimestamp = timestamp;
                }
            }     
            
            if (!this._StopRequested) {
                this._ReportUpdateTimer.Start();
            }
        }


        /// <summary>
        /// The stop flag is set first so that a tick already running does not restart the timer.
        /// Then the timer, the receiver subscription and the send client are released.
        /// </summary>
        public void Close() {
            this._StopRequested = true;
            this.StopReportUpdateTimer();
            this.ReleaseReceiver();
            this._sendClient.Close();
        }
        /// <summary>
        /// Every call first pauses 100 ms. With a 3 s timeout the wait after sending runs in 100 ms
        /// steps for up to 3000 ms. The result is true when any charger datagram arrived during the
        /// wait, or when the timeout is configured as 0.
        /// </summary>
        public bool SendMessage(string message, out string error) {
            error = "";
            bool ret = false;
            System.Threading.Thread.Sleep(100);
            if (this._sendClient != null) {
                try {
                    byte[] sendBytes = Encoding.ASCII.GetBytes(message);
                    // The flag is cleared before Send, so a reply that arrives before the polling
                    // loop starts is not lost.
                    this.GenericConfirmationOrReportReceived = false;
                    this._sendClient.Send(sendBytes, sendBytes.Length);

                    int startTime = Environment.TickCount;
                    while (!this.GenericConfirmationOrReportReceived) {
                        if (TimeFunctions.IsTimeoutEllapsed(startTime, this._ResponseTimeout * 1000)) {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                    }

                    if (!this.GenericConfirmationOrReportReceived) {
                        error = "Timeout reciving answer";
                    }
                    // With _ResponseTimeout 0, error still carries the timeout text even though
                    // the call returns true.
                    ret = this.GenericConfirmationOrReportReceived || (this._ResponseTimeout == 0);
                }
                catch (Exception e) {
                    error = "AbbTerraWrapper SendMessage() Exception: " + e.Message;
                }
            }
            else {
                error = "AbbTerraWrapper SendMessage() Error: Client not initialized";
            }

            return ret;
        }
        /// <summary>
        /// When the receiver reports that it stopped listening, GetReceiver drops it and subscribes
        /// again under a new guid.
        /// </summary>
        private void UdpReceiver_OnConnection(UdpReceiverListeningStateReceivedEventArgs Args) {
            this.ReceiverRunning = Args.listening;
            this.OnConnection?.Invoke(new AbbTerraConnectionStateReceivedEventArgs { deviceConnected = this.IsConnected, receiverRunning = Args.listening });
            if (!this.ReceiverRunning) {
                this.GetReceiver();
            }
        }
        
        /// <summary>
        /// Deserializes JSON text into the given type with DataContractJsonSerializer. The string
        /// is handed over as UTF-16 bytes, and any failure yields null.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString) {
            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(responseobjectType);
            object obj = null;
            try {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString))) {
                    obj = deserializer.ReadObject(ms);
                }
            }
            catch (Exception ) { }
            return obj;
        }
        #endregion
    }
}
