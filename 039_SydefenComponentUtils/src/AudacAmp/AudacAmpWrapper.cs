/*
 * Controls an amplifier over TCP using pipe-separated text frames of the form
 * "#|device|local|command|args|U|". Connect opens the socket, starts a low-priority read thread,
 * asks for the software version and, unless told not to, starts a cyclic check timer. Every
 * command goes through SendCommand. When a reply is expected, SendCommand registers the reply's
 * command name in a concurrent dictionary and waits until the read thread stores the reply value
 * there. The read thread also turns status frames into OnStatus and other accepted lines into
 * OnPacket. Close stops the timer and the loop, closes the socket and joins the thread.
 */
namespace Sydefen.ComponentUtils.AudacAmp {
    using Sydefen.Utils;
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Timers;
    using Sydefen.Definitions.AudacAmp;

    /// <summary>
    /// Dispose only calls Close, so disposing and closing have the same effect.
    /// </summary>
    public class AudacAmpWrapper : IDisposable {
        #region Constructur/Destructor, handling method
        /// <summary>
        /// Nothing is connected here. cyclicStatusCheckInterval is in seconds, and zero or less
        /// means 10 s. localAddress is sent as the source field and is also the destination that
        /// incoming lines must carry.
        /// </summary>
        public AudacAmpWrapper(string remoteIp, int remotePort, string deviceAddress, string localAddress, int cyclicStatusCheckInterval) {
            this._cyclicStatusCheckInterval = cyclicStatusCheckInterval;
            this._ipRemote = remoteIp;
            this._portRemote = remotePort;
            this._deviceAddress = deviceAddress;
            this._localAddress = localAddress;

            // If creating the client throws, _tcpClient stays null and Connect fails with "tcp
            // client not created."
            try {
                this._tcpClient = new TcpClient();
            }
            catch { }
        }

        public void Dispose() {
            this.Close();
        }
        #endregion
        #region Private Members
        private System.Timers.Timer _cyclicTimer;
        /// <summary>
        /// TickCount of the last line the read thread read, whatever its content; 0 until the first
        /// line arrives.
        /// </summary>
        private int _lastReplyTimestamp = 0;

        private int _cyclicStatusCheckInterval = 0;

        #endregion

        #region Public Members
        /// <summary>
        /// After a Close, a fresh TcpClient is created, because a closed one cannot reconnect. The
        /// read thread starts only when none exists. The result is whether the "GSV" request got a
        /// reply, and OnConnection is raised with that result on every call.
        /// </summary>
        public bool Connect(out string swVersion, out string error, bool disableCyclicCheck = false) {
            error = swVersion = "";
            if (this._stopRequested) {
                this._tcpClient = new TcpClient();
            }
            this._stopRequested = false;
            if (this._tcpClient == null) {
                error = "tcp client not created.";
                return false;
            }
            bool ret = false;
            try {
                this._tcpClient.Connect(this._ipRemote, this._portRemote);
                if (this._readThread == null) {
                    this._stopRequested = false;
                    this._readThread = new Thread(ReadThreadFunction);
                    this._readThread.Priority = ThreadPriority.Lowest;//only read for outside stimulus, no need to waste much performance here
                    this._readThread.Start();
                }
                // The version request doubles as the first liveness check.
                ret = this.GetSoftwareVersion(out swVersion, out error);
                if (!disableCyclicCheck) {
                    this._cyclicTimer = new System.Timers.Timer();
                    // Example: 5 gives 5000 ms, while 0 or a negative value falls back to 10000
                    // ms.
                    if (this._cyclicStatusCheckInterval > 0) {
                        this._cyclicTimer.Interval = this._cyclicStatusCheckInterval * 1000;
                    }
                    else {
                        this._cyclicTimer.Interval = 10000;
                    }
                    this._cyclicTimer.Elapsed += new System.Timers.ElapsedEventHandler(this._cyclicTimer_Elapsed);
                    this._cyclicTimer.Start();
                }
            }
            catch (Exception ex) {
                error = "AUDAC AMP Connect() Exception: " + ex.Message;
            }
            _isConnected = ret;
            this.OnConnection?.Invoke(new ConnectionStateReceivedEventArgs { Connected = this._isConnected });
            return ret;
        }
        /// <summary>
        /// A version request is sent only when no line at all has been read for more than twice the
        /// interval. Otherwise recent traffic counts as connected. The timer is stopped during the
        /// handler, because the request can block for up to 2 s.
        /// </summary>
        private void _cyclicTimer_Elapsed(object sender, ElapsedEventArgs e) {
            this._cyclicTimer.Stop();
            bool newConState = false;
            bool doConnect = false;
            // The unsigned difference stays correct across TickCount wrapping. For last =
            // 2147483000 and now = -2147483000, the int subtraction wraps to 1296 ms. With a 10000
            // ms interval, the request is sent only after more than 20000 ms of silence.
            if (unchecked((uint)(System.Environment.TickCount - this._lastReplyTimestamp)) > (2 * this._cyclicTimer.Interval)) {
                newConState = this.GetSoftwareVersion(out string version, out string error);
            }
            else {
                newConState = true;
            }

            if ((newConState != this._isConnected) | doConnect) {
                this.OnConnection?.Invoke(new ConnectionStateReceivedEventArgs { Connected = newConState });
            }
            this._isConnected = newConState;
            if (!this._stopRequested) {
                this._cyclicTimer.Start();
            }
        }


        /// <summary>
        /// The stop flag ends both the read loop and the timer re-arm. The join is skipped when
        /// Close runs on the read thread itself, since joining its own thread would never return.
        /// </summary>
        public void Close() {
            this._stopRequested = true;
            if (this._cyclicTimer != null) {
                this._cyclicTimer.Stop();
            }
            if (this._tcpClient != null) {
                // Closing the client can end a blocked read with an exception. The loop's catch
                // swallows it, and the loop then exits on the stop flag.
                this._tcpClient.Close();
            }
            if (this._readThread != null && this._readThread != Thread.CurrentThread) {
                this._readThread.Join();
            }
            this._readThread = null;
        }
        /// <summary>
        /// The output number is padded to two digits. Output 3 with bass 5 sends command "SB03"
        /// with argument "5" and waits up to 2000 ms for a reply named "SB03". On failure the fixed
        /// text replaces the underlying error.
        /// </summary>
        public bool SetBassForOutput(int outputNumber, int bass, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SB" + outputNumber.ToString("D2"), bass.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SBxx Response.";
            }
            return ret;
        }
        public bool SetTrebbleForOutput(int outputNumber, int trebble, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("ST" + outputNumber.ToString("D2"), trebble.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving STxx Response.";
            }
            return ret;
        }
        public bool SetVolumeForInputWLI(int volume, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SVL", volume.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SVLxx Response.";
            }
            return ret;
        }
        public bool SetVolumeForInputWMI(int volume, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SVM", volume.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SVMxx Response.";
            }
            return ret;
        }
        public bool SetVolumeForOutput(int outputNumber, int volume, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SV" + outputNumber.ToString("D2"), volume.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SVxx Response.";
            }
            return ret;
        }
        /// <summary>
        /// Step commands carry a placeholder argument "0".
        /// </summary>
        public bool SetVolumeUpForOutput(int outputNumber, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SVU" + outputNumber.ToString("D2"), "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving SVUxx Response.";
            }
            return ret;
        }

        public bool SetVolumeDownForOutput(int outputNumber, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SVD" + outputNumber.ToString("D2"), "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving SVDxx Response.";
            }
            return ret;
        }


        /// <summary>
        /// The mute flag is sent as "1" or "0".
        /// </summary>
        public bool SetMuteForOutput(int outputNumber, bool mute, out string error) {
            error = "";
            string arg = "0";
            if (mute) {
                arg = "1";
            }
            string response;
            bool ret = this.SendCommand("SM" + outputNumber.ToString("D2"), arg, out response, out error, true);
            if (!ret) {
                error = "Error reciving SVDxx Response.";
            }
            return ret;
        }
        public bool SelectInputForOutput(int outputNumber, int inputNumber, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SR" + outputNumber.ToString("D2"), inputNumber.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SRxx Response.";
            }
            return ret;
        }
        public bool NextInputForOutput(int outputNumber, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SRU" + outputNumber.ToString("D2"), "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving SRUxx Response.";
            }
            return ret;
        }

        public bool PreviousInputForOutput(int outputNumber, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SRD" + outputNumber.ToString("D2"), "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving SRDxx Response.";
            }
            return ret;
        }
        /// <summary>
        /// The reply to "GSV" is awaited under the name "SV", and its value field becomes
        /// swVersion. On timeout the response is empty.
        /// </summary>
        public bool GetSoftwareVersion(out string swVersion, out string error) {
            swVersion = error = "";
            string response;
            bool ret = this.SendCommand("GSV", "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving GSV Response.";
            }
            swVersion = response;
            return ret;
        }

        public bool SetVolumeForAll(int volume, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SVALL", volume.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SVALL Response.";
            }
            return ret;
        }
        public bool SetMuteForAll(bool mute, out string error) {
            error = "";
            string response;
            string arg = "0";
            if (mute) {
                arg = "1";
            }
            bool ret = this.SendCommand("SMALL", arg, out response, out error, true);
            if (!ret) {
                error = "Error reciving SMALL Response.";
            }
            return ret;
        }
        public bool SetInputAll(int input, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SRALL", input.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SRALL Response.";
            }
            return ret;
        }
        public bool SetLine(int line, out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SLINE", line.ToString(), out response, out error, true);
            if (!ret) {
                error = "Error reciving SLINE Response.";
            }
            return ret;
        }
        /// <summary>
        /// The reply is awaited under "SA". The read thread also raises OnStatus with
        /// MainScreenInfo for "SA" lines that have more than five fields.
        /// </summary>
        public bool GetWebsiteMainScreen(out string mainScreenSettings, out string error) {
            mainScreenSettings = error = "";
            string response;
            bool ret = this.SendCommand("GSA", "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving GSA Response.";
            }
            mainScreenSettings = response;
            return ret;
        }

        public bool Save(out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("SAVE", "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving SAVE Response.";
            }
            return ret;
        }


        public bool Default(out string error) {
            error = "";
            string response;
            bool ret = this.SendCommand("DEF", "0", out response, out error, true);
            if (!ret) {
                error = "Error reciving DEF Response.";
            }
            return ret;
        }

        /// <summary>
        /// command must already be a whole frame, such as "#|D|L|GSV|0|U|". Field 3 is read as the
        /// command name before any exception handling, so a frame with fewer than four fields
        /// throws. CRLF is appended here.
        /// </summary>
        public bool SendCustomCommand(string command, out string response, out string error) {
            error = "";
            bool ret = this.SendCommand(command + "\r\n", out response, out error, true);
            if (!ret) {
                error = "Error reciving custom response.";
            }
            return ret;
        }

        #endregion
        #region Private Members
        private string _ipRemote = "";
        private int _portRemote = 5001;
        /// <summary>
        /// Lines are accepted only when field 1 equals this value or "ALL".
        /// </summary>
        string _localAddress = "";
        string _deviceAddress = "";
        private TcpClient _tcpClient;
        public class DebugMessageReceivedEventArgs : EventArgs {
            public string message;
        };
        public event DebugMessageReceivedDelegate OnDebugMessage;
        public delegate void DebugMessageReceivedDelegate(DebugMessageReceivedEventArgs Args);

        public class ConnectionStateReceivedEventArgs : EventArgs {
            public bool Connected;
        };
        public event ConnectionStateReceivedDelegate OnConnection;
        public delegate void ConnectionStateReceivedDelegate(ConnectionStateReceivedEventArgs Args);

        public class PacketReceivedEventArgs : EventArgs {
            public string message;
        };
        public event PacketReceivedDelegate OnPacket;
        public delegate void PacketReceivedDelegate(PacketReceivedEventArgs Args);

        public class StatusReceivedEventArgs : EventArgs {
            /// <summary>
            /// value holds an int for volume, bass, treble and input, a bool? for mute (null when
            /// the argument is neither "0" nor "1") and a string for the main screen info.
            /// </summary>
            public StatusValues stautsType;
            public int outputNumber;
            public object value;
        };
        public event StatusReceivedDelegate OnStatus;
        public delegate void StatusReceivedDelegate(StatusReceivedEventArgs Args);
        private Thread _readThread = null;
        /// <summary>
        /// Key is the expected reply command and value the reply's field 4, where "" means still
        /// waiting. SendCommand adds and removes entries on the calling thread, while the read
        /// thread fills them.
        /// </summary>
        private ConcurrentDictionary<string, string> _messagesWaitingForResponse = new ConcurrentDictionary<string, string>();
        private bool _isConnected = false;
        /// <summary>
        /// Volatile because the caller's, the timer's and the read thread all read it.
        /// </summary>
        private volatile bool _stopRequested;
        #endregion

        #region Private Methods
        /// <summary>
        /// Splits each line on '|', using field 1 as destination, field 3 as command and field 4 as
        /// value. Lines addressed to "web" are dropped. A reply is stored only when a sender is
        /// waiting on that command name. Exceptions such as those from short lines are swallowed
        /// and the loop continues.
        /// </summary>
        public void ReadThreadFunction() {
            // The reader wraps the connected client's stream, so this must run after the TCP
            // connect succeeds.
            StreamReader reader = new StreamReader(_tcpClient.GetStream(), Encoding.ASCII);
            while (!this._stopRequested) {
                try {
                    // The loop polls every 100 ms and only reads when data is waiting in the socket
                    // or the reader's buffer, so ReadLine seldom blocks.
                    if (this._tcpClient.Available > 0 || reader.Peek() >= 0) {
                        string readData = reader.ReadLine();
                        // Stamped before any filtering, so even dropped lines keep the cyclic
                        // check from sending a request.
                        this._lastReplyTimestamp = System.Environment.TickCount;
                        // Example: "#|L|D|V03|12|U|" splits into 7 fields, with the trailing '|'
                        // giving an empty last field, so it also passes the status test below.
                        string[] messageElements = readData.Split('|');
                        bool isStatus = false;
                        if (messageElements[1] == "web") {
                            continue;
                        }
                        if ((messageElements[1] == this._localAddress) || (messageElements[1] == "ALL")) {
                            if (this._messagesWaitingForResponse.ContainsKey(messageElements[3])) {
                                // A reply whose field 4 is empty leaves the entry looking
                                // unanswered, so the waiting SendCommand times out.
                                this._messagesWaitingForResponse[messageElements[3]] = messageElements[4];
                            }
                            if (messageElements.Length > 5) {//Status, parse and pass
                                isStatus = this.ProcessStatus(messageElements[3], messageElements[4]);
                            }
                            // Lines not recognised as status, such as the "SV" version reply, are
                            // passed on raw.
                            if (!isStatus) {
                                this.OnPacket?.Invoke(new PacketReceivedEventArgs { message = readData });
                            }
                        }

                    }
                    Thread.Sleep(100);
                }
                catch { }
            }

        }


        /// <summary>
        /// Handles three-character commands V, B, T, M and R followed by a two-digit output, plus
        /// "SA". It returns true only when OnStatus was raised. "V03" with "12" gives output 3 and
        /// volume -12. An unparsable output number becomes 0.
        /// </summary>
        private bool ProcessStatus(string cmd, string args) {
            bool ret = false;
            if ((cmd.Length == 3) && cmd.StartsWith("V")) {//Volume
                int.TryParse(cmd.Substring(1, 2), out int outputNumber);
                if (int.TryParse(args, out int volume)) {
                    volume *= -1;
                    ret = true;
                    this.OnStatus?.Invoke(new StatusReceivedEventArgs { stautsType = StatusValues.VolumeValue, outputNumber = outputNumber, value = volume });
                }
            }
            else if ((cmd.Length == 3) && cmd.StartsWith("B")) {//Bass
                int.TryParse(cmd.Substring(1, 2), out int outputNumber);
                if (int.TryParse(args, out int bass)) {
                    ret = true;
                    this.OnStatus?.Invoke(new StatusReceivedEventArgs { stautsType = StatusValues.BassValue, outputNumber = outputNumber, value = bass });
                }
            }
            else if ((cmd.Length == 3) && cmd.StartsWith("T")) {//Treble
                int.TryParse(cmd.Substring(1, 2), out int outputNumber);
                if (int.TryParse(args, out int treble)) {
                    ret = true;
                    this.OnStatus?.Invoke(new StatusReceivedEventArgs { stautsType = StatusValues.TrebleValue, outputNumber = outputNumber, value = treble });
                }
            }
            else if ((cmd.Length == 3) && cmd.StartsWith("M")) {//Mute
                int.TryParse(cmd.Substring(1, 2), out int outputNumber);
                // Mute is raised and counted as status even when the argument is neither "0" nor
                // "1", with a null value.
                bool? isMuted = null;
                if (args == "0") {
                    isMuted = false;
                }
                if (args == "1") {
                    isMuted = true;
                }

                this.OnStatus?.Invoke(new StatusReceivedEventArgs { stautsType = StatusValues.MuteState, outputNumber = outputNumber, value = isMuted });
                ret = true;
            }
            else if ((cmd.Length == 3) && cmd.StartsWith("R")) {//Input select
                int.TryParse(cmd.Substring(1, 2), out int outputNumber);
                // The initial 1 is always overwritten, because TryParse sets 0 on failure and the
                // event is then skipped.
                int inputNumber = 1;
                if (int.TryParse(args, out inputNumber)) {
                    ret = true;
                    this.OnStatus?.Invoke(new StatusReceivedEventArgs { stautsType = StatusValues.SelectedInputValue, outputNumber = outputNumber, value = inputNumber });
                }
            }
            else if (cmd.Equals("SA")) {
                ret = true;
                this.OnStatus?.Invoke(new StatusReceivedEventArgs { stautsType = StatusValues.MainScreenInfo, value = args });
            }

            return ret;
        }

        /// <summary>
        /// Sends the frame as ASCII. Without waitForReply, success means only that the send did not
        /// throw. With it, the reply name is derived, registered with an empty value and polled
        /// until the read thread fills it or waitTimeout milliseconds pass.
        /// </summary>
        private bool SendCommand(string fullCommand, out string response, out string error, bool waitForReply = false, int waitTimeout = 2000) {
            bool ret = false;
            string[] commandPackage = fullCommand.Split('|');

            string cmd = commandPackage[3];
            error = "";
            response = "";
            try {
                if (this._tcpClient == null) {
                    return false;
                }
                byte[] sendData = Encoding.ASCII.GetBytes(fullCommand);
                this._tcpClient.Client.Send(sendData);
                ret = true;
                if (waitForReply) {
                    // Only get commands are renamed, so set commands are awaited under their own
                    // name. Replace swaps every "GV" pair, so "GV03" becomes "V03".
                    string expectedCommand = cmd;
                    if (cmd == "GSV") {
                        expectedCommand = "SV";
                    }
                    else if (cmd == "GSA") {
                        expectedCommand = "SA";
                    }
                    else if (cmd == "GL") {
                        expectedCommand = "L";
                    }
                    else if (cmd == "GLINE") {
                        expectedCommand = "LINE";
                    }
                    else if (cmd == "GVALL") {
                        expectedCommand = "VALL";
                    }
                    else if (cmd == "GRALL") {
                        expectedCommand = "RALL";
                    }
                    else if (cmd == "GMALL") {
                        expectedCommand = "MALL";
                    }
                    else if (cmd.StartsWith("GV")) {
                        expectedCommand = cmd.Replace("GV", "V");
                    }
                    else if (cmd.StartsWith("GR")) {
                        expectedCommand = cmd.Replace("GR", "R");
                    }
                    else if (cmd.StartsWith("GB")) {
                        expectedCommand = cmd.Replace("GB", "B");
                    }
                    else if (cmd.StartsWith("GT")) {
                        expectedCommand = cmd.Replace("GT", "T");
                    }
                    else if (cmd.StartsWith("GM")) {
                        expectedCommand = cmd.Replace("GM", "M");
                    }

                    if (!this._messagesWaitingForResponse.ContainsKey(expectedCommand)) {
                        this._messagesWaitingForResponse.TryAdd(expectedCommand, "");
                    }

                    int startTime = System.Environment.TickCount;
                    ret = false;
                    error = "Timeout receiving answer.";
                    do {
                        if (this._messagesWaitingForResponse[expectedCommand] != "") {
                            ret = this._messagesWaitingForResponse.TryRemove(expectedCommand, out response);
                            error = "";
                            break;
                        }
                    } while (!TimeFunctions.IsTimeoutEllapsed(startTime, waitTimeout));
                    // Removing the entry afterwards means a reply that arrives late is no longer
                    // stored, since the read thread only fills existing keys.
                    this._messagesWaitingForResponse.TryRemove(expectedCommand, out string temp);
                }
            }
            catch (Exception ex) {
                error = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Builds the frame with fixed trailing field "U". Device "D1", local "L1", "SV03" and "20"
        /// give "#|D1|L1|SV03|20|U|\r\n", where field 3 is "SV03".
        /// </summary>
        private bool SendCommand(string command, string args, out string response, out string error, bool waitForReply = false, int waitTimeout = 2000) {
            string address = "U";
            string fullCommand = "#|" + this._deviceAddress + "|" + this._localAddress + "|" + command + "|" + args + "|" + address + "|\r\n";
            return this.SendCommand(fullCommand, out response, out error, waitForReply, waitTimeout);
        }
        #endregion
    }
}
