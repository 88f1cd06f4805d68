using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;
using Sydefen.Utils.NetworkAndWebClasses;


namespace Sydefen.ComponentUtils.PJLink
{
    /// <summary>
    /// Sent through OnDebug; verbose is false only for the two messages that announce closing the
    /// TCP connection, and true for all other traces.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }


    /// <summary>
    /// In GetAllStates, message is one reply line without CR, command is the text before its first
    /// '=' and data the text after it. One instance is reused for every reply of a poll, so a
    /// subscriber that keeps the reference sees it overwritten.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        public string message;
        public string command;
        public string data;
    }

    /// <summary>
    /// Both flags are null until they are first known: Reachable until Init or GetAllStates has
    /// run, StateReceiverRunning until the UDP receiver reports a listening state.
    /// </summary>
    public class ConnectionStateReceivedEventArgs : EventArgs
    {
        public bool? Reachable;
        public bool? StateReceiverRunning;
    }



    public class PJLinkWrapper
    {
        public event StateDelegate OnState;
        public event DebugDelegate OnDebug;
        public event ConnectionStateReceivedDelegate OnConnection;

        string DeviceIp = "";
        string LocalIp = "";
        /// <summary>
        /// The TCP port and the UDP listening port both default to 4352.
        /// </summary>
        int DevicePort = 4352;
        int UdpPort = 4352;
        string Password = "";
        bool Class2Device = false;
        /// <summary>
        /// When true, a one-shot 20 s timer closes the socket after the last complete reply, and
        /// the next command reconnects.
        /// </summary>
        bool CloseConnection = true;

        bool CyclicRequest = true;
        bool UseSecurity = true;
        string SecurityNumber = "";
        /// <summary>
        /// A lowercase MD5 hex string that is put in front of every command. It is empty when the
        /// device asks for no authentication, and CloseTcpClient clears it so that each new
        /// connection hashes a fresh greeting.
        /// </summary>
        string Digest = "";

        UdpReceiver UpdStatusReceiver;
        Guid UdpReceiverGuid;
        
        string LastResponse = "";
        TcpClient TcpClient;
        System.IO.StreamReader Reader;

        bool? IsReachable = null;
        bool? StateReceiverRunning = null;

        /// <summary>
        /// Serializes the public SendCommand, so user commands, cyclic polls and reconnects never
        /// interleave on the one socket.
        /// </summary>
        object TcpLock = new object();
        /// <summary>
        /// Read by the cyclic timer handler so it does not re-enable itself after Close.
        /// </summary>
        volatile bool StopRequested = false;
        volatile bool ReadThreadRunning = false;

        System.Timers.Timer CyclicTimer = null;
        System.Timers.Timer ConnectionCloseTimer = null;

        int LastReplyTimestamp = 0;

        #region Public Methodes

        /// <summary>
        /// Only stores settings; nothing touches the network until Init or a command is sent.
        /// </summary>
        public PJLinkWrapper(string deviceIp, string localeIp, string password, bool class2Device, bool closeConnection)
        {
            Class2Device = class2Device;
            Password = password;
            DeviceIp = deviceIp;
            LocalIp = localeIp;
            CloseConnection = closeConnection;
        }

        /// <summary>
        /// Clears Digest and StopRequested, starts the UDP receiver if asked, and sends a "CLSS ?"
        /// query. Because TcpClient is still null, that first send fails and goes through
        /// EstablishConnection. The query result alone decides IsReachable. cyclicCheckInterval is
        /// in seconds.
        /// </summary>
        public bool Init(bool enableUdpReceiver, out string response, out string error, bool enableCyclicCheck = false, int cyclicCheckInterval = 0)
        {
            bool result = false;
            string d1 = "";
            d1 = error = response = "";
            bool connectionError;

            Digest = "";
            StopRequested = false;
            if (enableUdpReceiver)
            {
                InitializeUdpReceiver();
            }

            try
            {
                string b1 = "", b2 = "";
                // b1 and b2 only take values that are thrown away (one variable for both would
                // clear the command before it is sent: SendCommand empties its result first).
                result = SendCommand(CommandClass.Class1, Commands.CLSS, "?", out b1, out d1, out b2, out error, out connectionError);
                // Polling is set up whether or not the CLSS query succeeded; only an exception
                // skips it.
                EnableCyclicRequest(enableCyclicCheck, cyclicCheckInterval);
            }
            catch (Exception exc)
            {
                error = "Connect() Exception: " + exc.Message;
            }

            IsReachable = result;
            OnConnection?.Invoke(new ConnectionStateReceivedEventArgs() { Reachable = IsReachable, StateReceiverRunning = StateReceiverRunning });

            return result;
        }

        /// <summary>
        /// Drops any earlier receiver first, so a restart after a lost listener does not leave two
        /// subscriptions. A new Guid is the key used later to unsubscribe. If GetReceiver returns
        /// null, nothing is wired and only the out error, which is not passed on, records why.
        /// </summary>
        private void InitializeUdpReceiver()
        {
            CloseReceiver();
            UdpReceiverGuid = Guid.NewGuid();
            string error;
            UpdStatusReceiver = UdpReceiver.GetReceiver(LocalIp, UdpPort, UdpReceiverGuid, out error);
            if (UpdStatusReceiver != null)
            {
                // Handlers are attached before Start so events raised once listening begins reach
                // this wrapper.
                UpdStatusReceiver.OnListeningState += UpdStatusReceiver_OnConnection;
                UpdStatusReceiver.OnDebugMessage += UpdStatusReceiver_OnDebugMessage;
                UpdStatusReceiver.OnMessageReceived += UpdStatusReceiver_OnMessageReceived;
                UpdStatusReceiver.Start();
            }
        }

        /// <summary>
        /// Unsubscribes with the same Guid and detaches all three handlers, so a receiver that has
        /// been replaced can no longer raise OnState or OnConnection here.
        /// </summary>
        private void CloseReceiver()
        {
            if (UpdStatusReceiver != null)
            {
                UpdStatusReceiver.Unsubscribe(UdpReceiverGuid);

                UpdStatusReceiver.OnListeningState -= UpdStatusReceiver_OnConnection;
                UpdStatusReceiver.OnDebugMessage -= UpdStatusReceiver_OnDebugMessage;
                UpdStatusReceiver.OnMessageReceived -= UpdStatusReceiver_OnMessageReceived;
                UpdStatusReceiver = null;
            }
        }

        /// <summary>
        /// Decodes the datagram as ASCII and splits it at the first '='. If that throws, it
        /// rebuilds the text by casting each byte to char, and command and data stay empty. For
        /// example "%1POWR=1\r" gives message "%1POWR=1", command "%1POWR" and data "1".
        /// </summary>
        private void UpdStatusReceiver_OnMessageReceived(UdpReceiverMessageReceivedEventArgs Args)
        {
            string message = "";
            string command = "";
            string result = "";
            try
            {
                message = new ASCIIEncoding().GetString(Args.data);
                SplitMessage(message, out command, out result);
            }
            catch
            {
                foreach (byte b in Args.data)
                {
                    char mChar = (char)b;
                    message += mChar;
                }
            }
            message = message.Replace("\r", "");
            OnState?.Invoke(new StateEventArgs() { message = message, command = command, data = result });
        }

        /// <summary>
        /// Splits at the first '='. If there is no '=' or it is the first character, both outputs
        /// stay empty. For example, in "%1INPT=31" the '=' is at index 6, so command is "%1INPT"
        /// and result is Substring(7, 2), which is "31".
        /// </summary>
        private void SplitMessage(string message, out string command, out string result)
        {
            command = "";
            result = "";
            message = message.Replace("\r", "");
            int i = message.IndexOf("=");
            if (i > 0)
            {
                command = message.Substring(0, i);
                i++;
                result = message.Substring(i, message.Length - i);
            }

        }

        private void UpdStatusReceiver_OnDebugMessage(UdpReceiverDebugMessageReceivedEventArgs Args)
        {
            OnDebug?.Invoke(new DebugEventArgs() { message = "UDP state receiver debug message: " + Args.message, verbose = true});
        }

        /// <summary>
        /// When the receiver reports that it stopped listening, it is rebuilt from inside its own
        /// event handler through InitializeUdpReceiver.
        /// </summary>
        private void UpdStatusReceiver_OnConnection(UdpReceiverListeningStateReceivedEventArgs Args)
        {
            StateReceiverRunning = Args.listening;
            OnConnection?.Invoke(new ConnectionStateReceivedEventArgs() { Reachable = IsReachable, StateReceiverRunning = StateReceiverRunning });

            if (!Args.listening)
            {
                // re-initialize receiver
                InitializeUdpReceiver();
            }
        }

        /// <summary>
        /// StopRequested is set first so that a cyclic poll already running does not re-enable its
        /// timer. Close leaves IsReachable as it is and raises no OnConnection.
        /// </summary>
        public void Close()
        {
            StopRequested = true;
            if (CyclicTimer != null)
            {
                CyclicTimer.Stop();
                CyclicTimer.Elapsed -= CyclicTimer_Elapsed;
                CyclicTimer = null;
            }
            if (ConnectionCloseTimer != null)
            {
                ConnectionCloseTimer.Stop();
                ConnectionCloseTimer.Elapsed -= ConnectionCloseTimer_Elapsed;
            }

            CloseReceiver();
            CloseTcpClient();
        }

        /// <summary>
        /// interval is in seconds, so 30 becomes a 30000 ms timer. enable false or an interval of 0
        /// or less stops the timer and drops it.
        /// </summary>
        public void EnableCyclicRequest(bool enable, int interval)
        {
            if (enable && interval > 0)
            {
                CyclicTimer = new System.Timers.Timer();
                CyclicTimer.Interval = interval * 1000;
                CyclicTimer.Elapsed += CyclicTimer_Elapsed;
                CyclicTimer.Start();
            }
            else
            {
                if (CyclicTimer != null)
                {
                    CyclicTimer.Elapsed -= CyclicTimer_Elapsed;
                    CyclicTimer.Stop();
                    CyclicTimer = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and removes BitConverter's dashes, so "AB-CD-…" becomes
        /// "abcd…". The result is 32 lowercase hex characters.
        /// </summary>
        private static string GetHash(string toHash)
        {
            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            byte[] hashedBytes = md5Provider.ComputeHash(Encoding.UTF8.GetBytes(toHash));

            return BitConverter.ToString(hashedBytes).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Spins until bytes arrive or timeout milliseconds pass, then reads the bytes available.
        /// It succeeds only if the text ends in CR, and it returns the last CR-terminated line.
        /// With no connected client it returns false and an empty error. A complete reply restarts
        /// the idle close timer; an incomplete one closes the connection.
        /// </summary>
        private bool ReadResponse(int timeout, out string message, out string error)
        {
            message = error = "";
            bool result = false;
            if (TcpClient != null)
            {
                if (TcpClient.Connected)
                {
                    int start = Environment.TickCount;
                    while (TcpClient.Available < 1)
                    {
                        if (Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(start, timeout))
                        {
                            error = "Timeout receiving answer.";
                            return false;
                        }
                    }

                    // after the first Byte waits windows 20-45ms (tested) until all received... so waiting here until the transfer is complete
                    System.Threading.Thread.Sleep(50);

                    // The count is taken after the pause, so bytes that arrive later stay in the
                    // stream; the next SendCommand drains them and reports them as unexpected
                    // data.
                    int count = TcpClient.Available;
                    int rd = 0;
                    int c = -1;

                    try
                    {
                        do
                        {
                            if (Reader == null || !Reader.BaseStream.CanRead)
                            {
                                break;
                            }
                            c = Reader.Read();
                            if (c == -1)
                            {
                                break;
                            }
                            char r1 = (char)c;
                            message += r1;
                            rd++;
                        } while (rd < count);

                        result = message.EndsWith("\r");

                        // With "A\rB\r" the parts are ["A","B",""], so only "B" is returned and
                        // earlier lines are dropped.
                        string[] parts = message.Split('\r');
                        if (parts.Length >= 2)
                        {
                            message = parts[parts.Length - 2]; // -1 is "", -2 is the answer
                        }

                        if (result)
                        {
                            // Restarting the one-shot timer makes the 20 s idle window slide from
                            // the latest complete reply.
                            if (CloseConnection && ConnectionCloseTimer != null)
                            {
                                ConnectionCloseTimer.Stop();
                                ConnectionCloseTimer.Start();
                            }
                        }
                        else
                        {
                            if (ConnectionCloseTimer != null)
                            {
                                ConnectionCloseTimer.Stop();
                            }
                            OnDebug?.Invoke(new DebugEventArgs() { message = "Close connection because of unsuccessfull response.", verbose = false });
                            // Closing also clears Digest, so the retry in the public SendCommand
                            // reconnects and reads a new greeting.
                            CloseTcpClient();
                        }
                    }
                    catch (Exception)
                    {
                    }


                }
            }
            return result;
        }

        /// <summary>
        /// Can be called when nothing is open. It resets Reader, TcpClient and Digest together, so
        /// any later send returns false and causes a reconnect.
        /// </summary>
        private void CloseTcpClient()
        {
            if (Reader != null)
            {
                Reader.Close();
            }
            Reader = null;
            if (TcpClient != null)
            {
                TcpClient.Close();
            }
            TcpClient = null;
            Digest = "";
        }

        /// <summary>
        /// The timer is disabled during the poll because Elapsed runs on a pool thread. A poll of
        /// up to seven queries with 3 s timeouts can outlast the interval. Failures go to OnDebug
        /// only.
        /// </summary>
        private void CyclicTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                CyclicTimer.Enabled = false;
                bool connectionError;
                string err;
                if (!GetAllStates(out connectionError, out err))
                {
                    string p = err;
                    if (connectionError)
                    {
                        p = "Error connectiong to the device. " + p;
                    }
                    OnDebug?.Invoke(new DebugEventArgs() { message = p, verbose = true });

                }
                if (!StopRequested)
                {
                    CyclicTimer.Enabled = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Queries POWR, INPT, AVMT, ERST and LAMP, and also IRES and FILT on class-2 devices, with
        /// 50 ms pauses between them. It returns true only if every query succeeded. After a
        /// connection error the remaining queries are skipped, but each still adds its error text.
        /// IsReachable becomes true if any query answered, and OnConnection fires only when that
        /// value changes.
        /// </summary>
        public bool GetAllStates(out bool connectionError, out string error)
        {
            error = "";
            bool result = true;
            connectionError = false;
            bool connectionEstablished = false;

            StateEventArgs s = new StateEventArgs();
            string e1, e2, e3;

            if (SendCommand(CommandClass.Class1, Commands.POWR, "?", out e1, out s.message, out e2, out e3, out connectionError))
            {
                SplitMessage(s.message, out s.command, out s.data);
                OnState?.Invoke(s);
                connectionEstablished = true;
            }
            else
            {
                error += "Error reading power state. ";
                result = false;
            }

            System.Threading.Thread.Sleep(50);

            CommandClass c;
            // Only the input query moves to class 2 on class-2 devices; power, mute, error and
            // lamp always use class 1.
            if (Class2Device)
            {
                c = CommandClass.Class2;
            }
            else
            {
                c = CommandClass.Class1;
            }

            if (!connectionError && SendCommand(c, Commands.INPT, "?", out e3, out s.message, out e2, out e1, out connectionError))
            {
                SplitMessage(s.message, out s.command, out s.data);
                OnState?.Invoke(s);
                connectionEstablished = true;
            }
            else
            {
                error += "Error reading input state. ";
                result = false;
            }

            System.Threading.Thread.Sleep(50);


            if (!connectionError && SendCommand(CommandClass.Class1, Commands.AVMT, "?", out e1, out s.message, out e2, out e3, out connectionError))
            {
                SplitMessage(s.message, out s.command, out s.data);
                OnState?.Invoke(s);
                connectionEstablished = true;
            }
            else
            {
                error += "Error reading mute state. ";
                result = false;
            }

            System.Threading.Thread.Sleep(50);

            if (!connectionError && SendCommand(CommandClass.Class1, Commands.ERST, "?", out e3, out s.message, out e2, out e1, out connectionError))
            {
                SplitMessage(s.message, out s.command, out s.data);
                OnState?.Invoke(s);
                connectionEstablished = true;
            }
            else
            {
                error += "Error reading error state. ";
                result = false;
            }

            System.Threading.Thread.Sleep(50);


            if (!connectionError && SendCommand(CommandClass.Class1, Commands.LAMP, "?", out e1, out s.message, out e2, out e3, out connectionError))
            {
                SplitMessage(s.message, out s.command, out s.data);
                OnState?.Invoke(s);
                connectionEstablished = true;
            }
            else
            {
                error += "Error reading lamp state. ";
                result = false;
            }

            if (Class2Device)
            {
                System.Threading.Thread.Sleep(50);

                if (!connectionError && SendCommand(CommandClass.Class2, Commands.IRES, "?", out e3, out s.message, out e2, out e1, out connectionError))
                {
                    SplitMessage(s.message, out s.command, out s.data);
                    OnState?.Invoke(s);
                    connectionEstablished = true;
                }
                else
                {
                    error += "Error reading resolution state. ";
                    result = false;
                }

                System.Threading.Thread.Sleep(50);

                if (!connectionError && SendCommand(CommandClass.Class2, Commands.FILT, "?", out e1, out s.message, out e2, out e3, out connectionError))
                {
                    SplitMessage(s.message, out s.command, out s.data);
                    OnState?.Invoke(s);
                    connectionEstablished = true;
                }
                else
                {
                    error += "Error reading filter state. ";
                    result = false;
                }
            }

            // Comparing with the nullable field means the first poll always reports, because null
            // differs from both true and false.
            if (IsReachable != connectionEstablished)
            {
                IsReachable = connectionEstablished;
                OnConnection?.Invoke(new ConnectionStateReceivedEventArgs() { Reachable = IsReachable, StateReceiverRunning = StateReceiverRunning });
            }

            return result;
        }


        /// <summary>
        /// Puts Digest in front of the command and adds CR; with digest "d" and "%1POWR ?" it sends
        /// "d%1POWR ?\r". It returns false at once when there is no client, so the caller can
        /// reconnect. A reply that contains "ERRA" is turned into a failure.
        /// </summary>
        private bool SendCommand(string command, out string response, out string error, bool waitForReply = false, int waitTimeout = 3000)
        {
            bool result = false;
            response = error = "";
            string suffix = Digest;

            // incl auth string if any and \r for sending to the projector
            string c = suffix + command + "\r";
            try
            {
                if (TcpClient == null)
                {
                    return false;
                }

                // Leftover bytes are drained before sending so they are not read as the reply to
                // this command.
                if (Reader != null && TcpClient != null && TcpClient.Available > 0)
                {
                    char[] p = new char[512];
                    Reader.ReadBlock(p, 0, TcpClient.Available);
                    string p1 = "";
                    foreach (char p2 in p)
                    {
                        p1 += p2;
                    }
                    OnDebug?.Invoke(new DebugEventArgs() { message = "unexpected data received before sending new command: " + p1, verbose = true });
                }

                System.Threading.Thread.Sleep(20);
                byte[] d = Encoding.ASCII.GetBytes(c);



                // write in Socket
                TcpClient.Client.Send(d);
                result = true;


                if (waitForReply)
                {
                    result = ReadResponse(waitTimeout, out response, out error);
                    if (response.Contains("ERRA"))
                    {
                        result = false;
                        error = "Authentication error";
                    }
                }
            }
            catch (Exception exc)
            {
                error = exc.Message;
            }


            return result;
        }

        /// <summary>
        /// The four-letter name of a command as sent on the wire (Commands also carries longer
        /// names of the same values, so ToString may give either).
        /// </summary>
        private static string CommandCode(Commands command)
        {
            // Picks the first enum name that is four characters long, all uppercase and has the
            // same value. If no name fits, it falls back to ToString. It runs reflection on every
            // call, twice per SendCommand.
            foreach (string name in Enum.GetNames(typeof(Commands)))
            {
                if (name.Length == 4 && name == name.ToUpperInvariant() && (Commands)Enum.Parse(typeof(Commands), name) == command)
                {
                    return name;
                }
            }
            return command.ToString();
        }

        /// <summary>
        /// The command string uses the numeric value of commandClass; if that is 1, POWR with "?"
        /// becomes "%1POWR ?". On success, result holds the text after the reply's first '='.
        /// Exceptions inside the lock are swallowed, and the success reached so far is returned.
        /// </summary>
        public bool SendCommand(CommandClass commandClass, Commands command, string parameter, out string commandString, out string response, out string result, out string error, out bool connectionError)
        {
            commandString = String.Format("%{0}{1} {2}", (int)commandClass, CommandCode(command), parameter);

            connectionError = false;
            bool success = false;
            response = error = result = "";

            lock (TcpLock)
            {
                try
                {
                    // The first try uses the existing connection. A missing socket, a timeout, an
                    // incomplete reply or ERRA leads to one reconnect and one retry.
                    success = SendCommand(commandString, out response, out error, true, 3000);
                    if (!success)
                    {
                        if (EstablishConnection(out error, out connectionError))
                        {
                            success = SendCommand(commandString, out response, out error, true, 3000);
                        }
                    }

                    if (success)
                    {
                        // The reply must echo "%<class><code>", so a reply to some other command
                        // is rejected.
                        if (response.StartsWith(String.Format("%{0}{1}", (int)commandClass, CommandCode(command))))
                        {
                            int i = response.IndexOf("=");
                            if (i > 0)
                            {
                                i++;
                                result = response.Substring(i, response.Length - i);
                                // A set command succeeds only on "OK". For example, "%1POWR=ERR3"
                                // sets the error "Unavalable time" and fails. Any result starting
                                // with "ERR" fails, including codes that have no message here.
                                if (parameter != "?" && !result.Equals("OK"))
                                {
                                    success = false;
                                }
                                if (result.Equals("ERR1"))
                                {
                                    error = "Undefined/unsupported command.";
                                }
                                else if (result.Equals("ERR2"))
                                {
                                    error = "Out of parameter";
                                }
                                else if (result.Equals("ERR3"))
                                {
                                    error = "Unavalable time";
                                }
                                else if (result.Equals("ERR4"))
                                {
                                    error = "Projector/Display failure";
                                }
                                else if (result.Equals("ERRA"))
                                {
                                    error = "Authentication error";
                                }

                                if (result.StartsWith("ERR"))
                                {
                                    success = false;
                                }

                            }
                            else
                            {
                                success = false;
                                error = "Error - The resposne don't contains = seperator";
                            }
                        }
                        else
                        {
                            success = false;
                            error = "Error - The resposne don't start with the issued command.";
                        }
                    }
                    else
                    {
                        error += "Error (Timeout) reciving response or establisching connection.";
                    }
                }
                catch
                {
                }
            }

            return success;
        }

        /// <summary>
        /// Replaces any socket with a new one, allows 3 s for the connect, and then reads the
        /// greeting. "PJLINK 0" leaves Digest empty. For "PJLINK 1 " followed by a token, Digest is
        /// the MD5 of that token followed by Password. Any other greeting closes the socket and
        /// fails. wasConnextionException marks failures of the TCP connect itself.
        /// </summary>
        private bool EstablishConnection(out string error, out bool wasConnextionException)
        {
            bool result = false;
            bool authStirngReceived = false;
            wasConnextionException = false;
            error = "";

            try
            {

                try
                {
                    CloseTcpClient();

                    TcpClient = new TcpClient();
                    result = TcpClient.BeginConnect(DeviceIp, DevicePort, null, null).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3.0));
                    if (!result)
                    {
                        error = "Conenction timeout.";
                        wasConnextionException = true;
                    }
                    else
                    {
                        if (TcpClient.Connected)
                        {
                            // The reader is created only on a connected client; ReadResponse and
                            // the drain before each send depend on it.
                            Reader = new System.IO.StreamReader(TcpClient.GetStream(), Encoding.ASCII);
                        }
                        else
                        {
                            // connect exception
                            error = "Conenction could not be established.";
                            wasConnextionException = true;
                            result = false;
                        }

                    }
                }
                catch (Exception exc)
                {
                    error = "Exception:" + exc.Message;
                    wasConnextionException = true;
                    result = false;
                }

                // check if pjlink is availible
                string c;
                // The greeting read runs even if the connect failed; in that case ReadResponse
                // returns false because no connected client exists.
                authStirngReceived = ReadResponse(3000, out c, out error);

                if (result & authStirngReceived)
                {
                    if (c.StartsWith("PJLINK"))
                    {
                        if (c.Equals("PJLINK 0"))
                        {
                            UseSecurity = false;
                        }
                        else if (c.StartsWith("PJLINK 1"))
                        {
                            UseSecurity = true;
                            SecurityNumber = c.Replace("PJLINK 1 ", "");
                            Digest = GetHash(SecurityNumber + Password);
                        }

                        if (CloseConnection)
                        {
                            if (ConnectionCloseTimer != null)
                            {
                                ConnectionCloseTimer.Stop();
                                ConnectionCloseTimer.Elapsed -= ConnectionCloseTimer_Elapsed;
                            }

                            // A fresh one-shot timer replaces the old one. ReadResponse restarts
                            // it after every complete reply, so the socket closes 20 s after the
                            // last good answer.
                            ConnectionCloseTimer = new System.Timers.Timer();
                            ConnectionCloseTimer.Interval = 20000;
                            ConnectionCloseTimer.Elapsed += ConnectionCloseTimer_Elapsed;
                            ConnectionCloseTimer.AutoReset = false;
                            ConnectionCloseTimer.Start();
                        }

                    }
                    else
                    {
                        error += "JPLINK Message expected but received: " + c;
                        CloseTcpClient();
                        result = false;
                    }
                }

            }
            catch (Exception exc)
            {
                error = "Exception:" + exc.Message;
                result = false;
            }

            OnDebug?.Invoke(new DebugEventArgs() { message = string.Format("(Re)Establish connection result = {0}. {1}", (result && authStirngReceived).ToString(), error), verbose = true });
            return result;
        }

        /// <summary>
        /// Runs on a timer thread. Clearing the socket and Digest means the next command goes
        /// through the reconnect path in the public SendCommand.
        /// </summary>
        private void ConnectionCloseTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            OnDebug?.Invoke(new DebugEventArgs() { message = "Close connection 20s after the last sucessive response.", verbose = false });

            CloseTcpClient();
        }



    }
}
