/*
 * Wraps a TCP text connection to an LW3 device. It sends numbered GET, SET, CALL, OPEN and GETALL
 * requests and turns replies and change notifications into events. Connect opens the socket,
 * starts a background reader and uses a serial-number read as the link test, then polls output
 * state, subscribes by device family and can start a periodic health check. SendCommand tags each
 * request with a four-hex-digit signature, registers it in a shared dictionary and polls until the
 * reader thread stores the matching reply block. Close stops the reader and the timer.
 */
using Sydefen.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentUtils.Lightware
{
    /// <summary>
    /// Commands from any caller thread are serialized by TcpLock, while the single reader thread
    /// owns the StreamReader and fills _responses. Events are raised from the reader thread, the
    /// timer thread or the calling thread, depending on which path produced them.
    /// </summary>
    public class LightwareWrapper_LW3 : IDisposable, ILightware
    {
        /// <summary>
        /// Created by Connect unless the cyclic check is disabled; its handler rearms it after each
        /// run until Close sets the stop flag.
        /// </summary>
        private Timer _cyclicTimer = null;

        /// <summary>
        /// Environment.TickCount of the most recent line read by the reader thread, CHG
        /// notifications included; the health check skips polling while it is recent.
        /// </summary>
        private int _lastReplyTimestamp = 0;

        /// <summary>
        /// Seconds between health checks; zero or a negative value means 10 seconds.
        /// </summary>
        private int   _cyclicStatusCheckInterval = 0;

        private TcpClient _tcpClient    = null;
        private StreamReader _reader    = null;
        private Thread _readThread      = null;
        private string _ipRemote        = "";
        private int _portRemote         = 6107;
        private bool _isConnected       = false;
        /// <summary>
        /// Written by Close and read by the reader thread and the timer handler, which run on other
        /// threads, hence volatile.
        /// </summary>
        private volatile bool _stopRequested = false;

        /// <summary>
        /// Filled from the serial number read in Connect and attached to connection events and to
        /// channel status events.
        /// </summary>
        private string _serialNumber    = "";

        /// <summary>
        /// Decides what Connect subscribes to and what the health check polls; the constructor
        /// without a family keeps this switch matrix default.
        /// </summary>
        private DeviceFamily _deviceFamily = DeviceFamily.SwitchMartix;
        /// <summary>
        /// LW3Device has the same value as VideoExtender, so every family comparison treats the two
        /// alike.
        /// </summary>
        public enum DeviceFamily
        {
            SwitchMartix,
            VideoExtender,
            // The modular component's name of the extender family.
            LW3Device = VideoExtender
        }

        private int _numberOfInputs  = 0;
        /// <summary>
        /// Sets how many slots SwitchInputToOutputBatch writes into its switchMulti argument list.
        /// </summary>
        private int _numberOfOutputs = 0;

        /// <summary>
        /// Reply wait in milliseconds passed by every request helper in this class.
        /// </summary>
        private const int DefaultTimeout_ms = 2000;

        #region Events
        /// <summary>
        /// OnStatus carries parsed output states or key-value pairs; OnPacket carries unhandled CHG
        /// lines and reply blocks that no request is waiting for.
        /// </summary>
        public event DebugMessageReceivedDelegate    OnDebugMessage;
        public event ConnectionStateReceivedDelegate OnConnection;
        public event PacketReceivedDelegate          OnPacket;
        public event StatusReceivedDelegate          OnStatus;
        #endregion

        /// <summary>
        /// LW3 tree paths. A "." before the last name marks a property read with GET or written
        /// with SET, and a ":" marks a method sent with CALL, to which the helpers append an
        /// argument list in parentheses.
        /// </summary>
        public class Commands
        {
            public const string ProductName                         = "/.ProductName";
            public const string SerialNumber                        = "/.SerialNumber";
            public const string DeviceLabel                         = "/MANAGEMENT/UID/DeviceLabel";
            public const string DoSystemReset                       = "/SYS:softReset()";
            public const string DoFactoryReset                      = "/SYS:factoryDefaults()";
            public const string OperationMode                       = "/MANAGEMENT/POWER.Operation";
            public const string DoModeStandby                       = "/MANAGEMENT/POWER:standby()";
            public const string DoModeNormal                        = "/MANAGEMENT/POWER:wakeUp()";
            public const string DestinationConnectionStatus         = "/MEDIA/XP/VIDEO.DestinationConnectionStatus";
            public const string DoSwitchInputToOutput               = "/MEDIA/XP/VIDEO:switch";
            public const string DoSwitchInputToAllOutputs           = "/MEDIA/XP/VIDEO:switchAll";
            public const string DoSwitchMultiple                    = "/MEDIA/XP/VIDEO:switchMulti";
            public const string SourcePortStatus                    = "/MEDIA/XP/VIDEO.SourcePortStatus";
            public const string DoInputMute                         = "/MEDIA/XP/VIDEO:muteSource";
            public const string DoInputUnmute                       = "/MEDIA/XP/VIDEO:unmuteSource";
            public const string DoInputLock                         = "/MEDIA/XP/VIDEO:lockSource";
            public const string DoInputUnlock                       = "/MEDIA/XP/VIDEO:unlockSource";
            public const string InputOsdString                      = "/MEDIA/PORTS/<in_out>/CEC.OsdString";
            public const string DoSendOsdString                     = "/MEDIA/PORTS/VIDEO/<in_out>/CEC:send(set_ost)";
            public const string DoSendCecCommand                    = "/MEDIA/PORTS/VIDEO/<in_out>/CEC:send";
            public const string AudioInputBalance                   = "/MEDIA/PORTS/VIDEO/<in>/ANALOGAUDIO.Balance";
            public const string AudioInputMute                      = "/MEDIA/PORTS/VIDEO/<in>/ANALOGAUDIO.Mute";
            public const string AudioInputGain                      = "/MEDIA/PORTS/VIDEO/<in>/ANALOGAUDIO.Gain";
            public const string VideoOutputPortState                = "/MEDIA/XP/VIDEO.DestinationPortStatus";
            public const string DoVideoOutputMute                   = "/MEDIA/XP/VIDEO:muteDestination";
            public const string DoVideoOutputUnmute                 = "/MEDIA/XP/VIDEO:unmuteDestination";
            public const string DoVideoOutputLock                   = "/MEDIA/XP/VIDEO:lockDestination";
            public const string DoVideoOutputUnlock                 = "/MEDIA/XP/VIDEO:unlockDestination";
            public const string PhysicalVideoChannel                = "/SYS/MB/PHY.VideoChannelId";
        }

        #region
        /// <summary>
        /// Pending replies keyed by signature. An empty string marks a request still waiting, and
        /// the reader thread stores a reply body only when its signature is present here.
        /// </summary>
        private Dictionary<string, string> _responses = new Dictionary<string, string>();

        /// <summary>
        /// Held by SendCommand for the whole send-and-wait, so only one request is in flight at a
        /// time. It is always taken before the _responses lock, and the reader thread never takes
        /// it.
        /// </summary>
        private object TcpLock = new object();
        /// <summary>
        /// Selects the verb SendCommand writes after the signature; Subscribe is written as OPEN.
        /// </summary>
        private enum CommandType
        {
            Set,
            Get,
            Call,
            GetAll,
            Subscribe
        }
        #endregion

        /// <summary>
        /// Only stores settings and creates an unconnected client; no network work happens until
        /// Connect. If creating the TcpClient throws, _tcpClient stays null and Connect reports
        /// that.
        /// </summary>
        public LightwareWrapper_LW3(string remoteIp, int remotePort, int cyclicStatusCheckInterval, int numberOfInputs = 0, int numberOfOutputs = 0)
        {
            _numberOfInputs          = numberOfInputs;
            _numberOfOutputs         = numberOfOutputs;
            _cyclicStatusCheckInterval = cyclicStatusCheckInterval;
            _ipRemote                = remoteIp;
            _portRemote              = remotePort;
            try
            {
                _tcpClient = new TcpClient();
            }
            catch
            { }
        }

        /// <summary>
        /// Same as the other constructor, but also sets the device family.
        /// </summary>
        public LightwareWrapper_LW3(DeviceFamily deviceFamily, string remoteIp, int remotePort, int cyclicStatusCheckInterval, int numberOfInputs = 0, int numberOfOutputs = 0)
        {
            _deviceFamily            = deviceFamily;
            _numberOfInputs          = numberOfInputs;
            _numberOfOutputs         = numberOfOutputs;
            _cyclicStatusCheckInterval = cyclicStatusCheckInterval;
            _ipRemote                = remoteIp;
            _portRemote              = remotePort;
            try
            {
                _tcpClient = new TcpClient();
            }
            catch
            { }
        }

        /// <summary>
        /// A successful serial-number read is what counts as connected. Failures of the state poll
        /// or subscription that follow only overwrite error and do not change the result. The
        /// connection event is raised on success and on failure.
        /// </summary>
        public bool Connect(out string serialNumber, out string error, bool disableCyclicCheck = false)
        {
            bool success = false;
            serialNumber = error = "";
            if (_tcpClient == null)
            {
                error = "tcp client not created.";
                return false;
            }
            try
            {
                _tcpClient.Connect(_ipRemote, _portRemote);
                // The read thread is created once per connection; Close ends it. A second Connect
                // without Close reuses it but makes a new cyclic timer, and the earlier timer is
                // not stopped.
                if (_readThread == null)
                {
                    // Cleared before the thread starts, so a flag left by an earlier Close does
                    // not make the new reader exit at once.
                    _stopRequested = false;

                    _readThread = new Thread(ReadThreadFunction);
                    _readThread.Priority = ThreadPriority.Lowest;
                    _readThread.Start();
                }

                // The serial-number request needs the reader thread already running, because only
                // that thread stores the reply SendCommand waits for.
                string sentCommand = "";

                //Check for connection
                success = GetSerialNumber(out serialNumber, out error, out sentCommand);

                _serialNumber = serialNumber;

                if (success)
                {
                    RequestAllOutputStates();

                    // A switch matrix subscribes to the whole crosspoint node, whose CHG lines the
                    // reader turns into output-state events; an extender subscribes only to its
                    // channel property.
                    if (_deviceFamily == DeviceFamily.SwitchMartix)
                    {
                        SubscribeNodes(new List<string>() { "/MEDIA/XP/VIDEO" }, out error);
                    }
                    else if (_deviceFamily == DeviceFamily.VideoExtender)
                    {
                        SubscribeNodes(new List<string>() { Commands.PhysicalVideoChannel }, out error);
                    }
                }

                if (!disableCyclicCheck)
                {
                    _cyclicTimer = new Timer();
                    // The interval is given in seconds, so 5 becomes 5000 ms, while 0 falls back
                    // to 10 s.
                    if (_cyclicStatusCheckInterval > 0)
                    {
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
            catch (Exception e)
            {
                // An exception anywhere above leaves success false, so the event below reports the
                // link as down.
                error = "Connect() Exception: " + e.Message;
            }

            _isConnected = success;
            OnConnection?.Invoke(new ConnectionStateReceivedEventArgs()
            {
                Connected = _isConnected,
                Serial = _serialNumber
            });

            return success;
        }

        /// <summary>
        /// Stops the timer first so that a slow poll cannot overlap the next tick.
        /// </summary>
        private void _cyclicTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _cyclicTimer.Stop();
            var lastConnectionState = _isConnected;
            bool callEvent = false;

            if (_lastReplyTimestamp < Environment.TickCount - 2 * _cyclicTimer.Interval)
            {
                _isConnected = RequestAllOutputStates();
            }
            else
            {
                _isConnected = true;
            }

            // The event is raised only when the connection state changes.
            if (_isConnected != lastConnectionState || callEvent)
            {
                OnConnection?.Invoke(new ConnectionStateReceivedEventArgs()
                {
                    Connected = _isConnected,
                    Serial = _serialNumber
                });
            }
            // Rearming only while no stop is requested keeps the loop from restarting after Close.
            if (!_stopRequested)
            {
                _cyclicTimer.Start();
            }
        }

        /// <summary>
        /// Close stops the loop, the read thread and the timer and releases the socket. A fresh
        /// TcpClient takes its place, so this instance can connect again after Close.
        /// </summary>
        public void Close()
        {
            _stopRequested = true;
            if (_cyclicTimer != null)
            {
                _cyclicTimer.Stop();
            }

            try
            {
                if (_reader != null)
                {
                    // Closing the reader and socket makes the blocked ReadLine return or throw,
                    // which lets the Join below finish.
                    _reader.Close();
                    _reader.Dispose();
                }
            }
            catch
            { }

            try
            {
                if (_tcpClient != null)
                {
                    _tcpClient.Close();
                    _tcpClient.Dispose();
                    _tcpClient = new TcpClient();
                }
            }
            catch
            { }

            if (_readThread != null)
            {
                // Skips the join when Close runs on the reader thread itself, for example from an
                // event handler, because a thread cannot wait for its own end.
                if (_readThread != Thread.CurrentThread)
                {
                    _readThread.Join();
                }
                _readThread = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// A reply block arrives as an opening line "{" plus the signature, then body lines, then a
        /// closing "}" line. CHG lines are notifications outside any block and are handled on their
        /// own.
        /// </summary>
        public void ReadThreadFunction()
        {
            // Bound to the stream of the client that is current when the thread starts; ASCII
            // matches the encoding SendCommand writes.
            _reader = new StreamReader(_tcpClient.GetStream(), Encoding.ASCII);

            string message = "";
            string line;
            bool finishAnswer = false;
            string signature = "";
            while (!_stopRequested)
            {
                try
                {
                    // ReadLine returns null when the stream ends, and the loop then ends.
                    line = _reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    _lastReplyTimestamp = Environment.TickCount;
                    // A notification holds "=" followed by the new value. The text after the last
                    // "=" goes to the same parsers as GET replies, so pushed changes and polled
                    // states raise identical events.
                    if (line.StartsWith("CHG"))
                    {
                        if (line.Contains(Commands.DestinationConnectionStatus))
                        {
                            int VideoCS = line.LastIndexOf("=") + 1;
                            string answerVCS = line.Substring(VideoCS, line.Length - VideoCS);
                            ParseOutputConnectionStateResponse(answerVCS);
                        }
                        else if (line.Contains(Commands.VideoOutputPortState))
                        {
                            int VideoOS = line.LastIndexOf("=") + 1;
                            string answerVOS = line.Substring(VideoOS, line.Length - VideoOS);
                            ParseOutputStateResponse(answerVOS);
                        }
                        else if (line.Contains(Commands.PhysicalVideoChannel))
                        {
                            int VideoOS = line.LastIndexOf("=") + 1;
                            string answerVOS = line.Substring(VideoOS, line.Length - VideoOS);
                            int ch = -1;
                            // A non-numeric channel value is dropped without raising an event.
                            if (int.TryParse(answerVOS, out ch))
                            {
                                OnStatus?.Invoke(new StatusReceivedEventArgs()
                                {
                                    Serial = _serialNumber,
                                    kvps = new Dictionary<string, object>()
                                    {
                                        { Commands.PhysicalVideoChannel, ch }
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Any other notification is passed on raw, with "CHG" as its
                            // signature.
                            OnPacket?.Invoke(new PacketReceivedEventArgs()
                            {
                                requestSignature = "CHG",
                                message = line
                            });
                        }
                        // CHG lines bypass the block state, so a notification arriving between a
                        // block's lines does not enter that block's body.
                        continue;
                    }

                    // In the opening line, characters 1 to 4 are the signature, so "{000A" gives
                    // "000A"; a shorter line keeps the previous signature.
                    if (line.StartsWith("{"))
                    {
                        finishAnswer = false;
                        message = "";
                        if (line.Length >= 5)
                        {
                            signature = line.Substring(1, 4);
                        }
                    }
                    else if (line.EndsWith("}"))
                    {
                        // The closing line completes the block; its own text is not added to the
                        // body.
                        finishAnswer = true;
                    }
                    else
                    {
                        // Body lines are joined with CRLF, which GetAllChilds later splits back
                        // into single lines.
                        if (!String.IsNullOrEmpty(message))
                        {
                            message += "\r\n";
                        }

                        message += line;
                    }

                    if (finishAnswer)
                    {
                        lock (_responses)
                        {
                            try
                            {
                                // A signature still registered receives the body, and any other
                                // block goes to OnPacket. An entry whose wait timed out stays
                                // registered, so its late reply is stored here instead of being
                                // raised.
                                if (_responses.ContainsKey(signature))
                                {
                                    _responses[signature] = message;
                                }
                                else
                                {
                                    OnPacket?.Invoke(new PacketReceivedEventArgs()
                                    {
                                        requestSignature = signature,
                                        message = message
                                    });
                                }
                            }
                            catch
                            { }
                        }
                        message = "";
                    }
                    // Each handled non-CHG line is followed by a 100 ms pause. A failed read or
                    // parse also pauses 100 ms, and the loop goes on until a stop is requested or
                    // the stream ends.
                    Thread.Sleep(100);
                }
                catch
                {
                    Thread.Sleep(100);
                }
            }
        }

        #region Send command
        /// <summary>
        /// Counter behind the signatures. As a ushort it wraps from 65535 back to 0, so signatures
        /// repeat after 65536 requests.
        /// </summary>
        ushort sigInt = 0;
        /// <summary>
        /// Builds "&lt;signature&gt;#&lt;VERB&gt; &lt;command&gt;": signature 10 with Get on
        /// /.SerialNumber gives "000A#GET /.SerialNumber". The line is sent with CRLF, and when
        /// waitForReply is set the method polls every 20 ms until the reader stores a non-empty
        /// body or waitTimeout ms pass.
        /// </summary>
        private bool SendCommand(CommandType type, string command, out string response, out string error, out string sentCommand, out string signature, bool waitForReply = false, int waitTimeout = 2000)
        {
            bool success = false;
            error = response = "";
            signature = sigInt.ToString("X4");
            sigInt++;

            sentCommand = signature + "#";

            if (type == CommandType.Get)
                sentCommand += "GET ";
            else if (type == CommandType.GetAll)
                sentCommand += "GETALL ";
            else if (type == CommandType.Call)
                sentCommand += "CALL ";
            else if (type == CommandType.Subscribe)
                sentCommand += "OPEN ";
            else if (type == CommandType.Set)
                sentCommand += "SET ";

            sentCommand += command;

            lock (TcpLock)
            {
                try
                {
                    // A null client returns false with an empty error.
                    if (_tcpClient == null) return false;

                    lock (_responses)
                    {
                        try
                        {
                            // The signature is registered before sending, so a reply that arrives
                            // quickly is still matched; an existing entry from a wrapped signature
                            // is reset to pending.
                            if (_responses.ContainsKey(signature))
                            {
                                _responses[signature] = "";
                            }
                            else
                            {
                                _responses.Add(signature, "");
                            }
                        }
                        catch
                        { }
                    }

                    byte[] packet = Encoding.ASCII.GetBytes((sentCommand + "\r\n"));
                    _tcpClient.Client.Send(packet);
                    success = true;

                    // Without a wait, success means only that the bytes were handed to the socket,
                    // and response stays empty.
                    if (waitForReply)
                    {
                        int starttime = Environment.TickCount;
                        success = false;
                        error = "Timeout receiving answer.";
                        do
                        {
                            System.Threading.Thread.Sleep(20);
                            lock (_responses)
                            {
                                try
                                {
                                    // An empty body looks the same as no reply yet, so it runs on
                                    // until the timeout.
                                    if (_responses[signature] != "")
                                    {
                                        response = _responses[signature];
                                        // Removing the entry means any later block with this
                                        // signature goes to OnPacket.
                                        _responses.Remove(signature);
                                        success = true;
                                        error = "";
                                        break;
                                    }
                                }
                                catch
                                { }
                            }
                        } while (!Utils.TimeFunctions.IsTimeoutEllapsed(starttime, waitTimeout));
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }

            if (success && type != CommandType.GetAll)
            {
                // Apart from GETALL, whose multi-line reply is returned raw, only a raw reply that
                // CheckResponse accepts counts as success. On an error reply, response and error
                // both hold the text starting at the "%" error code.
                success = CheckResponse(response, out string nd, out response);
                if (!success)
                {
                    error = response;
                }
            }

            return success;
        }

        /// <summary>
        /// Splits one raw reply line by its two-letter prefix. Characters 0 to 2 are the prefix and
        /// a space, so node text always starts at index 3.
        /// </summary>
        private bool CheckResponse(string answer, out string node, out string result)
        {
            bool success = false;
            node = "";
            result = "";

            // For pr, pw and mO, node runs from index 3 up to the first "=" and result is
            // everything after it: "pr /.SerialNumber=X1" gives node "/.SerialNumber" and result
            // "X1". Without an "=", the call fails with empty outputs.
            if (answer.StartsWith("pr") || answer.StartsWith("pw") || answer.StartsWith("mO"))
            {
                if (answer.Contains("="))
                {
                    int start = 3;
                    int index = answer.IndexOf("=");
                    int length = index - start;
                    int resultLength = answer.Length - index - "=".Length;

                    node = answer.Substring(start, length);
                    result = answer.Substring(index + "=".Length, resultLength);

                    success = true;
                }
            }
            else if (answer.StartsWith("nE") || answer.StartsWith("pE") || answer.StartsWith("mF") || answer.StartsWith("mE") || answer.StartsWith("-E"))
            {
                // For error prefixes, node stops one character before the "%" and result runs from
                // the "%" to the end: "nE /A/B %E" gives node "/A/B" and result "%E".
                int start = 3;
                int index = answer.IndexOf("%");
                int length = index - start - 1;
                int resultLength = answer.Length - index;

                node = answer.Substring(start, length);
                result = answer.Substring(index, resultLength);

                success = false;
            }
            else if (answer.StartsWith("o-"))
            {
                // An "o-" reply carries no value, so the text after the prefix is returned as both
                // node and result.
                int start = 3;
                int resultLength = answer.Length - start;
                result = node = answer.Substring(start, resultLength);
                success = true;
            }

            // Any other prefix fails with an empty node and result.
            return success;
        }

        #endregion Send command
        #region Commands

        /// <summary>
        /// Sends OPEN for each node and waits for each reply in turn, still trying every node after
        /// a failure. The error then lists each failed path after "; ", for example "Error
        /// subscribing nodes: ; /MEDIA/XP/VIDEO".
        /// </summary>
        private bool SubscribeNodes(List<string> nodes, out string error)
        {
            bool success = true;
            error = "";
            List<string> failed = new List<string>();
            foreach (string node in nodes)
            {
                if (!SendCommand(CommandType.Subscribe, node, out string response, out error, out string sentCommand, out string signature, true, DefaultTimeout_ms))
                {
                    failed.Add(node);
                    success = false;
                }
            }

            if (!success)
            {
                error = "Error subscribing nodes: ";
                foreach (var item in failed)
                {
                    error += "; " + item;
                }
            }

            return success;
        }

        /// <summary>
        /// The poll used by Connect and by the health check. A switch matrix reads connection
        /// states and, only if that succeeds, port states; an extender reads its channel. Each read
        /// also raises OnStatus through the parsers, and any other family returns false.
        /// </summary>
        private bool RequestAllOutputStates()
        {
            bool success = false;
            if (_deviceFamily == DeviceFamily.SwitchMartix)
            {
                success = RequestOutputConnectionStates(out string error, out string response, out string sent);
                if (success)
                {
                    success = RequestOutputStates(out sent, out response, out error);
                }
            }
            else if (_deviceFamily == DeviceFamily.VideoExtender)
            {
                success = RequestPhysicalVideoChannel(out string error, out string response, out string sent);
            }

            return success;
        }
        #endregion Commands

        #region Helper
        /// <summary>
        /// GETALL skips SendCommand's reply check, so the raw block is checked here. Only a reply
        /// that CheckResponse rejects with a result starting "%" counts as a device error;
        /// otherwise the body becomes one entry per device line.
        /// </summary>
        public bool GetAllChilds(string node, out List<string> childs, out string error, out string sentCommand)
        {
            bool success = false;
            childs = new List<string>();
            error = "";
            success = SendCommand(CommandType.GetAll, node, out string response, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            if (success && !CheckResponse(response, out string nd, out string res) && res.StartsWith("%"))
            {
                success = false;
                error = res;
            }
            if (success)
            {
                // Replacing CRLF with CR before splitting keeps each CRLF from producing an empty
                // entry between the CR and the LF.
                foreach (string item in response.Replace("\r\n", "\r").Split('\r'))
                {
                    childs.Add(item);
                }
            }

            if (!success)
            {
                error = "Error sending command: " + error;
            }
            return success;
        }

        /// <summary>
        /// Returns the value part of the GET reply. On failure the detailed error from SendCommand
        /// is replaced by a fixed message.
        /// </summary>
        public bool GetSerialNumber(out string serialNumber, out string error, out string sentCommand)
        {
            serialNumber = error = "";
            bool success = SendCommand(CommandType.Get, Commands.SerialNumber, out serialNumber, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            if (!success)
            {
                error = "Error reciving Response.";
            }
            return success;
        }
        #endregion Helper

        #region Commands
        /// <summary>
        /// Calls muteDestination or unmuteDestination with "(O&lt;output&gt;)", so output 2 gives
        /// "(O2)". The device reply is not copied to response, which stays empty; the outcome is
        /// carried by the return value and error.
        /// </summary>
        public bool SwitchMuteOutput(int output, bool muteState, out string response, out string error, out string sentCommand)
        {
            bool success = false;
            sentCommand = response = error = "";

            if (muteState)
            {
                success = SendCommand(CommandType.Call, string.Format("{0}(O{1})", Commands.DoVideoOutputMute, output), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            }
            else
            {
                success = SendCommand(CommandType.Call, string.Format("{0}(O{1})", Commands.DoVideoOutputUnmute, output), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            }
            return success;
        }

        /// <summary>
        /// Same pattern as SwitchMuteOutput, using lockDestination or unlockDestination.
        /// </summary>
        public bool SwitchLockOutput(int output, bool lockState, out string response, out string error, out string sentCommand)
        {
            bool success = false;
            sentCommand = response = error = "";

            if (lockState)
            {
                success = SendCommand(CommandType.Call, string.Format("{0}(O{1})", Commands.DoVideoOutputLock, output), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            }
            else
            {
                success = SendCommand(CommandType.Call, string.Format("{0}(O{1})", Commands.DoVideoOutputUnlock, output), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            }
            return success;
        }

        /// <summary>
        /// Appends "(I&lt;input&gt;:O&lt;output&gt;)" to the switch path, so input 3 to output 1
        /// gives "/MEDIA/XP/VIDEO:switch(I3:O1)".
        /// </summary>
        public bool SwitchInputToOutput(int input, int output, out string response, out string error, out string sentCommand)
        {
            response = error = sentCommand = "";
            return SendCommand(CommandType.Call, string.Format("{0}(I{1}:O{2})", Commands.DoSwitchInputToOutput, input, output), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
        }

        /// <summary>
        /// Routes one input to every output through switchAll with "(I&lt;input&gt;)".
        /// </summary>
        public bool SwitchInputToAllOutputs(int input, out string response, out string error, out string sentCommand)
        {
            response = error = sentCommand = "";
            return SendCommand(CommandType.Call, string.Format("{0}(I{1})", Commands.DoSwitchInputToAllOutputs, input), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
        }

        /// <summary>
        /// Writes one slot per output index from 0 to _numberOfOutputs - 1, separated by ";". A
        /// mapped index gets its mapped value and an unmapped one stays empty: with 3 outputs and
        /// mapping {0:2, 2:5}, the argument list is "2;;5".
        /// </summary>
        public bool SwitchInputToOutputBatch(Dictionary<int, int> outputMapping, out string response, out string error, out string sentCommand)
        {
            response = error = sentCommand = "";

            StringBuilder command = new StringBuilder();
            for (int output = 0; output < _numberOfOutputs; output++)
            {
                if (output > 0)
                {
                    command.Append(";");
                }
                if(outputMapping.ContainsKey(output))
                {
                    command.Append(outputMapping[output]);
                }
            }

            return SendCommand(CommandType.Call, $"{Commands.DoSwitchMultiple}({command})", out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
        }

        /// <summary>
        /// OnStatus is raised in every case, and it carries the channel under the
        /// PhysicalVideoChannel key only when the reply parses as an integer. A non-numeric reply
        /// fails with error left empty.
        /// </summary>
        public bool RequestPhysicalVideoChannel(out string response, out string error, out string sentCommand)
        {
            bool success = false;
            response = error = sentCommand = "";
            Dictionary<string, object> values = new Dictionary<string, object>();

            success = SendCommand(CommandType.Get, Commands.PhysicalVideoChannel, out response, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);

            int ch = -1;
            if (success)
            {
                if (int.TryParse(response, out ch))
                {
                    values.Add(Commands.PhysicalVideoChannel, ch);
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                // Here response holds the "%" error text when the device refused, or is empty
                // after a timeout.
                error = "Error reading peer channel from device: " + response;
            }

            OnStatus?.Invoke(new StatusReceivedEventArgs()
            {
                Serial = _serialNumber,
                kvps = values
            });

            return success;
        }

        /// <summary>
        /// Reads the crosspoint and raises OnStatus through the parser; a parse failure makes the
        /// call fail while error stays empty.
        /// </summary>
        public bool RequestOutputConnectionStates(out string response, out string error, out string sentCommand)
        {
            bool success = false;
            response = error = sentCommand = "";

            success = SendCommand(CommandType.Get, Commands.DestinationConnectionStatus, out response, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            if (success)
            {
                success = ParseOutputConnectionStateResponse(response);
            }
            else
            {
                error = "Error from device: " + response;
            }
            return success;
        }

        /// <summary>
        /// Turns a ";"-separated crosspoint list into a map from output number (starting at 1) to
        /// input: "I1;I3;I0" gives outputs 1, 2 and 3 fed by inputs 1, 3 and 0.
        /// </summary>
        private bool ParseOutputConnectionStateResponse(string response)
        {
            bool ret = true;
            try
            {
                Dictionary<int, OutputStates> states = new Dictionary<int, OutputStates>();
                string[] values = response.Split(';');
                int output = 1;
                foreach(var item in values)
                {
                    try
                    {
                        // Items that are empty, or not a number once "I" is removed, are skipped
                        // without using up an output number, so every later output moves up by
                        // one.
                        if (!string.IsNullOrEmpty(item) && int.TryParse(item.Replace("I", ""), out int input))
                        {
                            OutputStates state = new OutputStates();
                            state.input = input;
                            states.Add(output++, state);
                        }
                    }
                    catch
                    {
                        ret = false;
                    }
                }

                // The event carries only states; Serial keeps its default, unlike in the channel
                // events.
                OnStatus?.Invoke(new StatusReceivedEventArgs()
                {
                    states = states
                });
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        public bool RequestOutputStates(out string response, out string error, out string sentCommand)
        {
            response = error = sentCommand = "";
            bool success = SendCommand(CommandType.Get, Commands.VideoOutputPortState, out response, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
            if (success)
            {
                // The parse result is ignored, so success depends only on the GET.
                ParseOutputStateResponse(response);
                return success;
            }
            else
            {
                error = "Error from device: " + response;
            }

            return success;
        }

        /// <summary>
        /// Turns a ";"-separated port-state list into lock and mute flags per output, numbered from
        /// 1.
        /// </summary>
        private bool ParseOutputStateResponse(string response)
        {
            bool ret = true;
            try
            {
                Dictionary<int, OutputStates> states = new Dictionary<int, OutputStates>();
                string[] values = response.Split(';');
                int output = 1;
                foreach (var item in values)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(item) )
                        {
                            // The first letter sets the flags: T neither, L locked, M muted, U
                            // both. "T;L;M" gives output 1 free, output 2 locked and output 3
                            // muted. Other letters are skipped without using up a number.
                            if(item[0] == 'T')
                            {
                                states.Add(output++, new OutputStates() { locked = false, mute = false });
                            }
                            else if(item[0] == 'L')
                            {
                                states.Add(output++, new OutputStates() { locked = true, mute = false });
                            }
                            else if (item[0] == 'M')
                            {
                                states.Add(output++, new OutputStates() { locked = false, mute = true });
                            }
                            else if (item[0] == 'U')
                            {
                                states.Add(output++, new OutputStates() { locked = true, mute = true });
                            }
                        }
                    }
                    catch
                    {
                        ret = false;
                    }
                }

                OnStatus?.Invoke(new StatusReceivedEventArgs()
                {
                    states = states
                });
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Writes the channel as "path=value" with SET, so channel 4 gives
        /// "/SYS/MB/PHY.VideoChannelId=4". The device reply is not copied to response.
        /// </summary>
        public bool SetVideoChannel(int channel, out string response, out string error, out string sentCommand)
        {
            response = error = sentCommand = "";
            return SendCommand(CommandType.Set, string.Format("{0}={1}", Commands.PhysicalVideoChannel, channel), out string reply, out error, out sentCommand, out string signature, true, DefaultTimeout_ms);
        }
        #endregion Commands
    }
}
