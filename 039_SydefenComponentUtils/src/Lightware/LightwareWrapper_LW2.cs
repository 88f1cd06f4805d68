using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;

using Sydefen.Utils;

namespace Sydefen.ComponentUtils.Lightware
{
    /// <summary>
    /// Class has beed forked from Lightware LW3 controll client wrapper class. 
    /// Because external sources must be able to handle error situations the access needs to be threadsave.
    /// </summary>
    public class LightwareWrapper_LW2 : IDisposable, ILightware
    {

        string _ipRemote = "";
        int _portRemote = 10001;

        private System.Timers.Timer _cyclicTimer;
        private int _lastReplyTimestamp;
        private int _cyclicStatusCheckInterval;

        string _response = "";

        object TcpLock = new object();

        private TcpClient _tcpClient;
        private Thread _readThread;
        private bool _isConnected;

        private volatile bool _stopRequested;

        public event DebugMessageReceivedDelegate OnDebugMessage;
        public event ConnectionStateReceivedDelegate OnConnection;
        public event PacketReceivedDelegate OnPacket;
        public event StatusReceivedDelegate OnStatus;
        /// <summary>
        /// Constructor of the LightwareWrapper.
        /// </summary>
        /// <param name="remoteIp">IP-numer of the LW2 matrix.</param>
        /// <param name="remotePort">All used command port of the LW2 matrix, Normaly 10001</param>
        /// <param name="cyclicStatusCheckInterval">Interval to check connection/IP Control Block (Until Firmeware 1.9.1beta1931 at least every five minutes else on equipment has fun. After about five minutes some periphal devices will give up.)</param>
        public LightwareWrapper_LW2(string remoteIp, int remotePort, int cyclicStatusCheckInterval)
        {
            _cyclicStatusCheckInterval = cyclicStatusCheckInterval;

            _ipRemote = remoteIp;
            _portRemote = remotePort;

            // A failure here leaves _tcpClient null, so Connect() later reports "tcp client not
            // created." instead of throwing.
            try
            {
                _tcpClient = new TcpClient();
            }
            catch (Exception)
            {
            }
        }
        /// <param name="serialNumber">Serial number of the device on success.</param>
        /// <param name="error">Error msg on failure</param>
        /// <param name="disableCyclicCheck">Disable cyclic check mechanism for the device to deactivate the IP control block. Connections connot be established if not all devices are disconnected.</param>
        /// <returns>Success state of the connect process</returns>
        public bool Connect(out string serialNumber, out string error, bool disableCyclicCheck = false)
        {
            serialNumber = "";
            error = "";

            _stopRequested = false;

            if (_tcpClient == null)
            {
                error = "tcp client not created.";
                return false;
            }

            bool success = false;

            try
            {
                _tcpClient.Connect(_ipRemote, _portRemote);

                // The reader is created once per connection; Close() ends it so the next
                // Connect() starts a fresh one bound to the new stream.
                if (_readThread == null)
                {
                    _stopRequested = false;
                    //only one thread!
                    _readThread = new Thread(ReadThreadFunction);
                    _readThread.Priority = ThreadPriority.Lowest;
                    _readThread.Start();
                }

                // The serial number request is the only call that waits for a reply, so a connect
                // counts as successful only when the device actually answers within 2000 ms.
                success = GetSerialNumber(out serialNumber, out error, out string sent_command);

                if (success)
                {
                    //Issue switcher to tell all current states.
                    RequestAllOutputStates();
                }
                else
                {
                    Close();
                }

                // Disabling the cyclic check lets the device close its control block, which other
                // clients need before they can connect.
                if (success && !disableCyclicCheck)
                {
                    _cyclicTimer = new System.Timers.Timer();
                    if (_cyclicStatusCheckInterval > 0)
                    {
                        // The interval is given in seconds, e.g. 300 becomes 300000 ms; zero or
                        // negative falls back to 10 s.
                        _cyclicTimer.Interval = _cyclicStatusCheckInterval * 1000;
                    }
                    else
                    {
                        _cyclicTimer.Interval = 10000;
                    }
                    _cyclicTimer.Elapsed += _cyclicTimer_Elapsed;
                    _cyclicTimer.Start();
                }
            }
            catch (Exception ex)
            {
                error = "Connect() Exception: " + ex.Message;
            }

            // The state is set and reported even on failure, so OnConnection always fires once per
            // Connect() call.
            _isConnected = success;

            if(OnConnection != null)
            {
                // send connected event
                OnConnection(new ConnectionStateReceivedEventArgs
                {
                    Connected = _isConnected
                });
            }

            return success;
        }

        private void _cyclicTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping during the check keeps a slow poll from overlapping the next tick; the
            // timer is restarted at the end unless Close() was called.
            _cyclicTimer.Stop();

            Boolean oldConnectionState = _isConnected;
            Boolean forceConnectionState = false;

            //if no reply since two call times: Restablish 
            if (_lastReplyTimestamp < Environment.TickCount - 2 * _cyclicTimer.Interval)
            {
                // The probe does not wait for a reply, so this only reflects whether the send
                // succeeded, not whether the device answered.
                _isConnected = RequestAllOutputStates();
            }
            else
            {
                _isConnected = true;
            }

            // OnConnection fires only on a change, so a steady link produces no repeated events.
            if (( _isConnected != oldConnectionState ) || forceConnectionState)
            {
                if (OnConnection != null)
                {
                    // send connected event
                    OnConnection(new ConnectionStateReceivedEventArgs
                    {
                        Connected = _isConnected
                    });
                }
            }


            if (!_stopRequested)
            {
                _cyclicTimer.Start();
            }
        }

        /// <summary>
        /// Simple method to test connection and as well update device cache.
        /// </summary>
        /// <returns></returns>
        private bool RequestAllOutputStates()
        {
            string response, error, sent_command;

            return RequestAllOutputStates(out response, out error, out sent_command);
        }
        /// <summary>
        /// Close the TCP connection and kill the thread
        /// </summary>
        public void Close()
        {
            // Setting the flag first lets the read loop and the timer handler exit instead of
            // restarting after the socket closes.
            _stopRequested = true;
            if(_cyclicTimer != null)
            { 
                _cyclicTimer.Stop();
            }

            if (_tcpClient != null)
            {
                _tcpClient.Close();
                _tcpClient = new TcpClient();
            }

            if (_readThread != null)
            {
                if (_readThread != Thread.CurrentThread)
                {
                    _readThread.Join();
                }
                _readThread = null;
            }
        }
        /// <summary>
        /// Dispose. Close() e.g. all TCP connections and kill the thread.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// get the device serial number.
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="error"></param>
        /// <param name="sentCommand"></param>
        /// <returns></returns>
        public bool GetSerialNumber(out string serialNumber, out string error, out string sentCommand)
        {
            error = "";
            serialNumber = "";
            sentCommand = "";

            // "{S}" is sent with waitForReply, so the serial number is whatever free-text line
            // arrives next, or a timeout after 2000 ms.
            bool result = SendCommand("{S}", out serialNumber, out error, out sentCommand, true, 2000);
            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }
        /// <summary>
        /// Set or Remove the analog audio mute/squelsch state of a specific output
        /// </summary>
        /// <param name="output">1-8</param>
        /// <param name="muteState">ON (mute, squelsch) / OFF (unmute)</param>
        /// <param name="response">Response of the LW2 command</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <returns></returns>
        public bool SwitchMuteOutput(int output, bool muteState, out string response, out string error, out string sentCommand)
        {
            response = "";
            error = "";
            sentCommand = "";

            bool result = false;

            if (muteState)
            {
                // Output numbers are padded to two digits, e.g. 3 becomes "{#03}"; values of 100
                // or more produce three digits.
                result = SendCommand("{#" + (output.ToString("d2")) + "}", out response, out error, out sentCommand, false, 2000);
            }
            else
            {
                result = SendCommand("{+" + (output.ToString("d2")) + "}", out response, out error, out sentCommand, false, 2000);
            }
            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }

        /// <summary>
        /// Set or Remove the signal output lock state of a specific output
        /// </summary>
        /// <param name="output">1-8</param>
        /// <param name="lockState">ON (lock state, bad reacting device) / OFF (unlock)</param>
        /// <param name="response">Response of the LW2 command</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <returns></returns>
        public bool SwitchLockOutput(int output, bool lockState, out string response, out string error, out string sentCommand)
        {
            response = "";
            error = "";
            sentCommand = "";

            bool result = false;

            if (lockState)
            {
                // Lock and unlock reuse the mute prefixes with an added '>' or '<', e.g. output 5
                // locks as "{#>05}".
                result = SendCommand("{#>" + (output.ToString("d2")) + "}", out response, out error, out sentCommand, false, 2000);
            }
            else
            {
                result = SendCommand("{+<" + (output.ToString("d2")) + "}", out response, out error, out sentCommand, false, 2000);
            }
            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }

        /// <summary>
        /// Update video routing, one input to one output
        /// </summary>
        /// <param name="input">1-8</param>
        /// <param name="output">1-8</param>
        /// <param name="response">Response of the LW2 command</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <returns>succes</returns>
        public bool SwitchInputToOutput(int input, int output, out string response, out string error, out string sentCommand)
        {
            response = "";
            error = "";
            sentCommand = "";

            // Input 2 to output 7 is sent as "{02@07}"; the send does not wait, so success means
            // only that the bytes left the socket.
            bool result = SendCommand("{" + (input.ToString("d2")) + "@" + (output.ToString("d2")) + "}", out response, out error, out sentCommand, false, 2000);

            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }
        /// <summary>
        /// Send an input to all outputs (break out all outputs)
        /// </summary>
        /// <param name="input">1-8</param>
        /// <param name="response">Response of the LW2 command</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <returns>succes</returns>
        public bool SwitchInputToAllOutputs(int input, out string response, out string error, out string sentCommand)
        {
            response = "";
            error = "";
            sentCommand = "";

            // "O" in place of an output number addresses every output, e.g. input 4 becomes
            // "{04@O}".
            bool result = SendCommand("{" + (input.ToString("d2")) + "@O}", out response, out error, out sentCommand, false, 2000);

            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }


        /// <summary>
        /// Update video routing, one input to one output (Multible outputs in matrix of same card -> better not use)
        /// </summary>
        /// <param name="outputMapping">output/input mapping</param>
        /// <param name="response">Response of the LW2 command</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <returns>succes</returns>
        public bool SwitchInputToOutputBatch(Dictionary<int, int> outputMapping, out string response, out string error, out string sentCommand)
        {
            response = "";
            error = "";
            sentCommand = "";

            string message = "";
            // All pairs are concatenated into one line, e.g. {1:3, 2:5} gives "{03@01}{05@02}"; an
            // empty mapping sends a bare CRLF.
            foreach (int output in outputMapping.Keys)
            {
                message = message + "{" + (outputMapping[output].ToString("d2")) + "@" + (output.ToString("d2")) + "}";
            }

            bool result = SendCommand(message, out response, out error, out sentCommand, false, 2000);

            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }

        /// <summary>
        /// Load all device states.
        /// </summary>
        /// <param name="response">Response of the LW2 command</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <returns></returns>
        private bool RequestAllOutputStates(out string response, out string error, out string sentCommand)
        {
            response = "";
            error = "";
            sentCommand = "";

            bool result = SendCommand("{VC}", out response, out error, out sentCommand, false, 2000);

            if (!result)
            {
                error = "Error reciving Response.";
            }

            return result;
        }

        /// <summary>
        /// Thread function to read out incomming data
        /// </summary>
        public void ReadThreadFunction()
        {
            // ASCII decoding matches the ASCII encoding used when sending commands.
            StreamReader theReader = new StreamReader(_tcpClient.GetStream(), System.Text.Encoding.ASCII);

            while (!_stopRequested)
            {
                try
                {
                    //only if there is data!
                    while (_tcpClient.Available > 0 || theReader.Peek() >= 0)
                    {
                        //Read
                        string line = theReader.ReadLine();

                        // This timestamp is what the cyclic check compares against to decide
                        // whether the link is still alive.
                        _lastReplyTimestamp = Environment.TickCount;

                        //No state info?
                        if (!CheckStateInfo(line))
                        {
                            // Only non-status lines become the pending response, so an unsolicited
                            // "(ALL ...)" update never satisfies a waiting command.
                            _response = line;
                        }
                    }

                    // The 100 ms sleep bounds both CPU use and how quickly a reply becomes visible
                    // to SendCommand.
                    Thread.Sleep(100);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Decode device state info.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckStateInfo(string message)
        {
            bool handled = false;
            if (message.StartsWith("(ALL"))
            {
                handled = true;

                Dictionary<int, OutputStates> mutes = new Dictionary<int, OutputStates>();
                //(ALL 2 LU 1 MLU LU LU)
                string[] states = message.Replace("(ALL ", "").Replace(" )", "").Replace(")", "").Split(' ');

                int output = 1;

                foreach (string state in states)
                {
                    OutputStates mappingstate = new OutputStates();

                    // A leading "U" sets both mute and lock; an "M" anywhere but first, as in
                    // "LM", does not count.
                    if (state.StartsWith("M") || state.StartsWith("U"))
                    {
                        mappingstate.mute = true;
                    }
                    else
                    {
                        mappingstate.mute = false;
                    }

                    if (state.StartsWith("L") || state.StartsWith("U"))
                    {
                        mappingstate.locked = true;
                    }
                    else
                    {
                        mappingstate.locked = false;
                    }

                    int input;
                    // With the flag letters stripped, "MLU" parses to nothing and the input stays
                    // at its default, while "2" gives input 2.
                    if (Int32.TryParse(state.Replace("M", "").Replace("L", "").Replace("U", ""), out input))
                    {
                        mappingstate.input = input;
                    }

                    mutes.Add(output++, mappingstate);
                }


                if(OnStatus != null)
                {
                    OnStatus(new StatusReceivedEventArgs
                    {
                        states = mutes
                    });
                }
            }

            return handled;
        }

        /// <summary>
        /// Send a command (Do not use directly, high lvl function suggested!)
        /// </summary>
        /// <param name="command">LW2 command (Do not add CRLF)</param>
        /// <param name="response">LW2 device reply as free text</param>
        /// <param name="error">Error message on failure</param>
        /// <param name="sentCommand">command sent</param>
        /// <param name="waitForReply">only of supported commands</param>
        /// <param name="waitTimeout">Timeout for the reply (ms)</param>
        /// <returns></returns>
        private bool SendCommand(string command, out string response, out string error, out string sentCommand, bool waitForReply = false, int waitTimeout = 2000)
        {
            bool success = false;

            response = "";
            error = "";

            sentCommand = command + "\r\n";
            lock (TcpLock)
            {
                //Only one sender!
                try
                {
                    if (_tcpClient == null)
                    {
                        return false;
                    }

                    // The reply slot is cleared before sending, so a waiting caller only sees a
                    // line that arrives after its own command.
                    _response = "";

                    byte[] data = Encoding.ASCII.GetBytes(sentCommand);

                    _tcpClient.Client.Send(data);
                    success = true;

                    if (waitForReply)
                    {
                        int issued = Environment.TickCount;

                        success = false;
                        error = "Timeout receiving answer.";
                        // The reply is polled every 20 ms under TcpLock, so other senders wait
                        // until this reply or its timeout arrives.
                        do
                        {
                            Thread.Sleep(20);

                            if (_response != "")
                            {
                                response = _response;
                                success = true;
                                error = "";
                                break;
                            }
                        } while (!TimeFunctions.IsTimeoutEllapsed(issued, waitTimeout));
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }

            return success;
        }

        public bool SetVideoChannel(int channel, out string response, out string error, out string sentCommand)
        {
            // The LW2 protocol offers no video channel command here, so this part of ILightware
            // always fails.
            response = error = sentCommand = "not implemented";
            return false;
        }
    }


}
