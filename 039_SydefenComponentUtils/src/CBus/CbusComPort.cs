/*
 * Drives a C-Bus interface over a serial port: it opens the port, runs a fixed setup sequence,
 * then parses incoming hex lines into events and builds outgoing lighting, trigger, enable and
 * level-request messages. Setup and SetMMI talk to the port synchronously by polling for replies,
 * so the DataReceived handler is attached only after Init succeeds and is detached while SetMMI
 * runs. Outgoing messages all take one path: a byte array gets routing bytes, then a checksum,
 * then is hex-encoded and written. A timer sends an echo probe when nothing has arrived since its
 * previous tick, and the probe's result updates the connected flag.
 */
using System;
using System.IO.Ports;
using System.Timers;
using Sydefen.Definitions.CBus;
using Sydefen.Utils;

namespace Sydefen.ComponentUtils.CBus
{
    class CbusComPort : ICBusConnection
    {
        /// <summary>
        /// Accumulates the synchronous reply read by SendCommandAndCheckAnswer until it ends in a
        /// newline; it is reset after each reply or timeout and kept apart from receivedData so the
        /// two read paths never share a buffer.
        /// </summary>
        volatile string receivedDatadummy = "";
        /// <summary>
        /// Accumulates text from DataReceived events until a newline arrives; a line can span
        /// several events, so partial text must persist between calls.
        /// </summary>
        volatile string receivedData = "";
        SerialPort _ComPort = null;
        /// <summary>
        /// Reported by IsConnected; set by a successful Init and by any received data, and
        /// overwritten by each echo test result.
        /// </summary>
        volatile bool _connected = false;
        /// <summary>
        /// Cleared by EchoTest before it sends the probe and set by DataReceived, so it shows
        /// whether anything arrived during the probe.
        /// </summary>
        volatile bool _connectedTmp = false;
        /// <summary>
        /// Tracks whether serialPort_DataReceived is subscribed, so SetMMI knows whether to detach
        /// and reattach it.
        /// </summary>
        volatile bool _handlerAttached = false;
        /// <summary>
        /// Environment.TickCount values for the last data arrival and the last timer check; a check
        /// time later than the arrival time means no data came since the previous tick.
        /// </summary>
        volatile int _LastReceivedTimestamp = 0;
        volatile int _LastCheckedTimestamp = 0;
        /// <summary>
        /// Created once by StartConnectionCheckTimer; null means no monitoring.
        /// </summary>
        Timer _ConnectionCheckTimer = null;

        public event CBusReceivedDelegate OnMessageReceived;
        public event CBusStatusReportDelegate OnStatusReportReceived;

        public bool IsConnected()
        {
            return _connected;
        }

        /// <summary>
        /// False when no port exists, so callers need no separate null check.
        /// </summary>
        bool IsOpen {
            get {
                if (_ComPort == null) return false;
                return _ComPort.IsOpen;
            }
        }

        /// <summary>
        /// Expects param as { port name string, baud rate }; a null array or any other length
        /// returns false without touching the port. If a port object already exists, nothing is
        /// opened and false is returned. Any exception while opening disposes the port through
        /// Close, leaving _ComPort null so a later Open can start afresh.
        /// </summary>
        public bool Open(object[] param)
        {
            bool bRes = false;
            if (param != null)
            {
                if (param.Length == 2)
                {
                    try
                    {
                        string port = (string)param[0];
                        int baudRate = System.Convert.ToInt16(param[1]);
                        
                        if (_ComPort == null)
                        {
                            _ComPort = new SerialPort();
                            _ComPort.PortName = port;
                            _ComPort.BaudRate = baudRate;
                            _ComPort.Open();

                            if (_ComPort.IsOpen)
                            {
                                bRes = true;
                            }
                            else 
                            {
                                _ComPort = null;
                            }
                        }
                    }
                    catch
                    {
                        Dispose();
                    }
                }
            }
            return bRes;
        }


        public void Dispose()
        {
            Close();
        }
        /// <summary>
        /// Detaches the receive handler, then closes and disposes the port; nulling _ComPort lets a
        /// later Open create a new port, and clearing _handlerAttached keeps SetMMI from
        /// reattaching to it.
        /// </summary>
        public void Close()
        {
            if (_ComPort != null)
            {
                _ComPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                _ComPort.Close();
                _ComPort.Dispose();
                _ComPort = null;
                _handlerAttached = false;
            }
        }
        /// <summary>
        /// Runs three setup commands in order, and each must be acknowledged within timeout
        /// milliseconds before the next is sent; the third command depends on cyclicMonitoring.
        /// Only when all three succeed is the receive handler attached, the connected flag set and
        /// the check timer started with checkInterval. Returns false with no open port or on any
        /// failed step.
        /// </summary>
        public bool Init(bool cyclicMonitoring, int timeout, int checkInterval)
        {
            bool bRes = false;
            if (_ComPort != null && _ComPort.IsOpen)
            {
                bRes = SendCommandAndCheckAnswer("~~~" + Environment.NewLine + "A3210038g", timeout);

                if (bRes)
                    bRes = SendCommandAndCheckAnswer("A3420002g", timeout);

                if (bRes)
                {
                    if (cyclicMonitoring)
                        bRes = SendCommandAndCheckAnswer("A3300079g", timeout);
                    else
                        bRes = SendCommandAndCheckAnswer("A3300059g", timeout);
                }
            }

            if (bRes)
            {
                // Removing before adding keeps the handler subscribed once when Init runs again.
                // It is attached only now because SendCommandAndCheckAnswer reads the port
                // directly and would otherwise compete with DataReceived for the replies.
                _ComPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                _ComPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                _handlerAttached = true;
                _connected = bRes;
                StartConnectionCheckTimer(checkInterval);
            }

            return bRes;
        }

        /// <summary>
        /// Starts at most one timer: an interval of zero or less leaves monitoring off, and a call
        /// while a timer exists keeps the first timer and its interval.
        /// </summary>
        void StartConnectionCheckTimer(int interval)
        {
            if (interval > 0 && _ConnectionCheckTimer == null)
            {
                _ConnectionCheckTimer = new Timer();
                _ConnectionCheckTimer.Interval = interval;
                _ConnectionCheckTimer.Elapsed += _ConnectionCheckTimer_Elapsed; ;
                _ConnectionCheckTimer.Start();
            }
        }

        /// <summary>
        /// Nulling the field also stops the Elapsed handler from restarting the timer if a tick is
        /// already in progress.
        /// </summary>
        void StopConnectionTimer()
        {
            if (_ConnectionCheckTimer != null)
            {
                _ConnectionCheckTimer.Elapsed -= _ConnectionCheckTimer_Elapsed;
                _ConnectionCheckTimer.Stop();
                _ConnectionCheckTimer = null;
            }
        }
        /// <summary>
        /// Stops the timer while it works, because EchoTest can block for up to a second and ticks
        /// must not overlap. An echo is sent only if the previous check is later than the last
        /// received data, meaning nothing arrived during a whole interval. For example, with a 5000
        /// ms interval and traffic every second, the receive time is always later than the check
        /// time, so no probe is sent.
        /// </summary>
        void _ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_ConnectionCheckTimer != null)
            {
                _ConnectionCheckTimer.Stop();
                if (_LastCheckedTimestamp > _LastReceivedTimestamp)
                    EchoTest(1000);
                _LastCheckedTimestamp = Environment.TickCount;
            }

            // Restarts only if StopConnectionTimer has not cleared the field during this tick.
            if (_ConnectionCheckTimer != null)
            {
                _ConnectionCheckTimer.Start();
            }
        }

        /// <summary>
        /// Writes the command plus a newline, then polls the port in a loop until the accumulated
        /// reply ends in a newline or timeout milliseconds pass, as judged by
        /// TimeFunctions.IsTimeoutEllapsed. The first complete reply decides the result through
        /// CheckAnswer; a timeout or any exception, such as having no port, returns false. It must
        /// not run while DataReceived is subscribed, since both read the same port.
        /// </summary>
        bool SendCommandAndCheckAnswer(string command, int timeout)
        {
            bool bRes = false;
            try
            {
                _ComPort.Write(command + Environment.NewLine);
                int timestamp = Environment.TickCount;
                do
                {
                    if (_ComPort.BytesToRead > 0)
                    {
                        receivedDatadummy += _ComPort.ReadExisting();
                        if (receivedDatadummy.EndsWith(Environment.NewLine))
                        {
                            bRes = CheckAnswer(receivedDatadummy);
                            receivedDatadummy = "";
                            return bRes;
                        }
                    }
                }
                while (!TimeFunctions.IsTimeoutEllapsed(timestamp, timeout));
                bRes = false;
                receivedDatadummy = "";
            }
            catch
            {

            }
            return bRes;
        }

        /// <summary>
        /// Accepts a reply that contains "g." or "~"; anything else, an empty reply included,
        /// counts as failure.
        /// </summary>
        bool CheckAnswer(string answer)
        {
            bool bRes = false;
            if (answer.Contains("g.") || answer.Contains("~"))
            {
                bRes = true;
                answer = "";
            }
            return bRes;
        }

        /// <summary>
        /// Runs on a SerialPort worker thread. Any arrival counts as proof of a live link, so both
        /// connected flags and the receive time are set before reading. Text accumulates until it
        /// ends in a newline; then trailing newline characters are trimmed and the characters g . !
        /// # $ % ' are removed everywhere, leaving hex digits and line separators for ProcessData.
        /// An exception discards the buffered text.
        /// </summary>
        void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                _connected = true;
                _connectedTmp = true;
                _LastReceivedTimestamp = Environment.TickCount;
                receivedData += _ComPort.ReadExisting();
                if (receivedData.EndsWith(Environment.NewLine))
                {
                    ProcessData(receivedData.TrimEnd(Environment.NewLine.ToCharArray()).Replace("g", "").Replace(".", "").Replace("!", "").Replace("#", "").Replace("$", "").Replace("%", "").Replace("'", ""));
                    receivedData = "";
                }
            }
            catch
            {
                receivedData = "";
            }
        }

        /// <summary>
        /// Handles each carriage-return-separated line, with line feeds removed, as a hex message.
        /// Parsing stops at the first line shorter than four characters or containing ~, so later
        /// lines in the same chunk are dropped. The first byte picks the kind: 0xE0 or above is a
        /// level report, 0xC0 to 0xDF a binary report, and anything lower a command. A status
        /// report returns from the method, so lines after it are not processed either.
        /// </summary>
        void ProcessData(string incomming)
        {
            string[] cB = incomming.Replace("\n", "").Split("\r".ToCharArray());
            foreach (string l in cB)
            {
                if (l.Length < 4 || l.Contains("~"))
                {
                    break;
                }
                byte[] values = ByteArrayFunctions.HexStringToByteArray(l);

                // Nothing is parsed, status reports included, unless OnMessageReceived has a
                // subscriber.
                if (OnMessageReceived != null)
                {
                    // A first byte of 0xE0 or higher marks a level status report. Its low bits
                    // count the coding byte, application, start group and the level bytes, so
                    // 0xE9 gives (9-3)/2 = 3 levels.
                    if (values[0] >= 0xE0) // level status report
                    {
                        CBusStatusReportEventArgs report = new CBusStatusReportEventArgs();
                        report.receivedString = l;
                        int levelCount = (values[0] - 0xE0 - 3) / 2;
                        report.application = values[2];
                        byte startGroup = values[3];
                        report.startGroup = startGroup;
                        byte highNibble = 0;
                        byte lowNibble = 0;
                        // Levels start at byte 4 and take two bytes each, and the group number
                        // counts up from startGroup. For levelCount 3 and startGroup 0x10, bytes
                        // 4-5, 6-7 and 8-9 give groups 0x10, 0x11 and 0x12.
                        for (byte pos = 4; pos < 4 + levelCount * 2; pos += 2)
                        {
                            byte groupNumber = (byte)((pos - 4) / 2 + startGroup);
                            bool invalid = false;
                            // Each level is decoded from two coded bytes by these tables: the
                            // first gives the high nibble and the second the low nibble. For the
                            // pair 0xAA, 0x55 the level is 0x00 + 0x0F = 0x0F.
                            switch (values[pos])
                            {
                                case 0x55: highNibble = 0xF0; break;
                                case 0x56: highNibble = 0xE0; break;
                                case 0x59: highNibble = 0xD0; break;
                                case 0x5A: highNibble = 0xC0; break;
                                case 0x65: highNibble = 0xB0; break;
                                case 0x66: highNibble = 0xA0; break;
                                case 0x69: highNibble = 0x90; break;
                                case 0x6A: highNibble = 0x80; break;
                                case 0x95: highNibble = 0x70; break;
                                case 0x96: highNibble = 0x60; break;
                                case 0x99: highNibble = 0x50; break;
                                case 0x9A: highNibble = 0x40; break;
                                case 0xA5: highNibble = 0x30; break;
                                case 0xA6: highNibble = 0x20; break;
                                case 0xA9: highNibble = 0x10; break;
                                case 0xAA: highNibble = 0x00; break;
                                default: invalid = true; break;
                            }
                            switch (values[pos + 1])
                            {
                                case 0x55: lowNibble = 0x0F; break;
                                case 0x56: lowNibble = 0x0E; break;
                                case 0x59: lowNibble = 0x0D; break;
                                case 0x5A: lowNibble = 0x0C; break;
                                case 0x65: lowNibble = 0x0B; break;
                                case 0x66: lowNibble = 0x0A; break;
                                case 0x69: lowNibble = 0x09; break;
                                case 0x6A: lowNibble = 0x08; break;
                                case 0x95: lowNibble = 0x07; break;
                                case 0x96: lowNibble = 0x06; break;
                                case 0x99: lowNibble = 0x05; break;
                                case 0x9A: lowNibble = 0x04; break;
                                case 0xA5: lowNibble = 0x03; break;
                                case 0xA6: lowNibble = 0x02; break;
                                case 0xA9: lowNibble = 0x01; break;
                                case 0xAA: lowNibble = 0x00; break;
                                default: invalid = true; break;
                            }
                            byte level = (byte)(highNibble + lowNibble);
                            // A pair with a byte outside the tables leaves that group out, and a
                            // repeated group number keeps its first level.
                            if (!invalid && !report.groupValues.ContainsKey(groupNumber))
                                report.groupValues.Add(groupNumber, level);
                        }
                        if (OnStatusReportReceived != null)
                            OnStatusReportReceived(report);
                        return;
                    }

                    // Here values[0] is 0xC0 to 0xDF. Unlike in the level report, the application
                    // is at byte 1 and the first group at byte 2.
                    if (values[0] >= 0xC0) // binary status report
                    {
                        CBusStatusReportEventArgs binaryReport = new CBusStatusReportEventArgs();
                        binaryReport.receivedString = l;
                        binaryReport.application = values[1];
                        byte firstGroup = values[2];
                        binaryReport.startGroup = firstGroup;
                        byte blockGroup = firstGroup;
                        // Each byte from index 3 up to, but not including, the final byte holds
                        // four groups at two bits each, lowest bits first; blockGroup advances by
                        // four for each byte.
                        for (byte pos = 3; pos < values.Length - 1; pos++)
                        {
                            byte states = values[pos];
                            byte groupValue = 0;
                            for (byte bit = 0; bit < 4; bit++)
                            {
                                bool missing = false;
                                byte groupNumber = (byte)(blockGroup + bit);
                                // 01 gives 0xFF, 10 gives 0x00, 11 gives 123, and 00 adds nothing.
                                // For states 0x19 and blockGroup 0x20, group 0x20 gets 0xFF, 0x21
                                // gets 0x00, 0x22 gets 0xFF, and 0x23 is absent.
                                switch (states & 0x03)
                                {
                                    case 0x01: groupValue = 0xFF; break;
                                    case 0x02: groupValue = 0x00; break;
                                    case 0x03: groupValue = 123; break;
                                    default: missing = true; break;
                                }
                                if (!missing && !binaryReport.groupValues.ContainsKey(groupNumber))
                                    binaryReport.groupValues.Add(groupNumber, groupValue);
                                states >>= 2;
                            }
                            blockGroup += 4;
                        }
                        if (OnStatusReportReceived != null)
                            OnStatusReportReceived(binaryReport);
                        return;
                    }

                    // Byte 0 is skipped, then come the device, the application and a routing
                    // length; that many routing bytes are jumped over before the command and
                    // group. With routing length 0, the command is byte 4 and the group byte 5;
                    // with length 2 they move to bytes 6 and 7.
                    int index = 1;
                    CBusReceivedEventArgs args = new CBusReceivedEventArgs();
                    args.receivedString = l;
                    args.device = values[index++];
                    args.application = values[index++];
                    byte routingLength = values[index++];
                    index += routingLength;
                    args.command = values[index++];
                    args.group = values[index++];

                    // Only lighting applications 0x30 to 0x5F raise an event, and only for the
                    // listed commands; anything else is dropped without notice.
                    if (args.application >= 0x30 && args.application <= 0x5F) // Ligthcontrol commands:
                    {
                        switch ((LightingCommands)args.command)
                        {
                            case LightingCommands.Off:
                            case LightingCommands.TerminateRamp:
                            case LightingCommands.On:
                                {
                                    if (OnMessageReceived != null)
                                        OnMessageReceived(args);
                                    break;
                                }
                            case LightingCommands.RampInstant:
                            case LightingCommands.Ramp4s:
                            case LightingCommands.Ramp8s:
                            case LightingCommands.Ramp12s:
                            case LightingCommands.Ramp20s:
                            case LightingCommands.Ramp30s:
                            case LightingCommands.Ramp40s:
                            case LightingCommands.Ramp60s:
                            case LightingCommands.Ramp120s:
                            case LightingCommands.Ramp180s:
                            case LightingCommands.Ramp300s:
                            case LightingCommands.Ramp420s:
                            case LightingCommands.Ramp600s:
                            case LightingCommands.Ramp900s:
                            case LightingCommands.Ramp1020s:
                                {
                                    {
                                        // Ramp commands carry the target level in the byte after
                                        // the group.
                                        args.value = values[index];
                                        if (OnMessageReceived != null)
                                            OnMessageReceived(args);
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

        void EchoTest(int timeout)
        {
            byte[] msg = new byte[] { 0x21, 0x00 };
            msg = AddChecksum(msg);
            string cmdString = GetCommandString(msg);
            cmdString = cmdString.Replace("\\", "@");
            _connectedTmp = false;
            SendString(cmdString + Environment.NewLine);
            int timestamp = Environment.TickCount;
            // The empty loop spins until DataReceived, on its own thread, sets the volatile flag,
            // or until the timeout passes.
            do
            {
            }
            while (!_connectedTmp && !TimeFunctions.IsTimeoutEllapsed(timestamp, timeout));
            // _connectedTmp is cleared before the echo is sent, so a link that stays silent is
            // reported as lost.
            _connected = _connectedTmp;
        }

        /// <summary>
        /// Re-runs the three-step setup from Init with a fixed 1000 ms timeout per step, and enable
        /// picks the third command. The receive handler is detached during the exchange because the
        /// synchronous reads would otherwise compete with it, then reattached. Only the third step
        /// decides the result; the results of the first two are ignored.
        /// </summary>
        public bool SetMMI(bool enable)
        {
            bool attached = _handlerAttached;
            if (attached)
                _ComPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
            SendCommandAndCheckAnswer("~~~" + Environment.NewLine + "A3210038g", 1000);
            SendCommandAndCheckAnswer("A3420002g", 1000);
            bool bRes;
            if (enable)
            {
                bRes = SendCommandAndCheckAnswer("A3300079g", 1000);
            }
            else
                bRes = SendCommandAndCheckAnswer("A3300059g", 1000);

            if (attached)
                _ComPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
            return bRes;
        }

        /// <summary>
        /// Writes raw text only if the port exists and is open; returns false otherwise or if the
        /// write throws.
        /// </summary>
        bool SendString(string commandString)
        {
            bool bRes = false;
            try
            {
                if (_ComPort != null && IsOpen)
                {
                    _ComPort.Write(commandString);
                    bRes = true;
                }
            }
            catch
            { }
            return bRes;
        }

        /// <summary>
        /// Sends only for lighting applications 0x30 to 0x5F. Off, TerminateRamp and On send five
        /// base bytes, and the ramp commands add rampToValue as a sixth; any other application or
        /// command sends nothing and returns false. Each message passes through AddRouting,
        /// AddChecksum and GetCommandString in that order, so the checksum covers the routed bytes.
        /// </summary>
        public bool SendLightingCommand(byte[] network, byte application, byte cmd, byte group, byte rampToValue)
        {
            bool bRes = false;

            if (application >= 0x30 && application <= 0x5F) // Ligthcontrol commands:
            {
                byte[] msg;
                string cmdString = "";
                switch ((LightingCommands)cmd)
                {

                    case LightingCommands.Off:
                    case LightingCommands.TerminateRamp:
                    case LightingCommands.On:
                        {
                            // Base layout is 0x05, application, 0x00, command, group; AddRouting
                            // may drop the 0x00 and insert network bytes.
                            msg = new byte[] { 0x05, application, 0x00, cmd, group };
                            msg = AddRouting(network, msg);
                            msg = AddChecksum(msg);
                            cmdString = GetCommandString(msg);
                            bRes = SendString(cmdString);
                            break;
                        }
                    case LightingCommands.RampInstant:
                    case LightingCommands.Ramp4s:
                    case LightingCommands.Ramp8s:
                    case LightingCommands.Ramp12s:
                    case LightingCommands.Ramp20s:
                    case LightingCommands.Ramp30s:
                    case LightingCommands.Ramp40s:
                    case LightingCommands.Ramp60s:
                    case LightingCommands.Ramp120s:
                    case LightingCommands.Ramp180s:
                    case LightingCommands.Ramp300s:
                    case LightingCommands.Ramp420s:
                    case LightingCommands.Ramp600s:
                    case LightingCommands.Ramp900s:
                    case LightingCommands.Ramp1020s:
                        {
                            msg = new byte[] { 0x05, application, 0x00, cmd, group, rampToValue };
                            msg = AddRouting(network, msg);
                            msg = AddChecksum(msg);
                            cmdString = GetCommandString(msg);
                            bRes = SendString(cmdString);
                            break;
                        }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Sends only for application 0xCA. Trigger, LabelOn and ButtonSkipRepeat send without a
        /// value, DelayedTrigger appends value, and any other command returns false.
        /// </summary>
        public bool SendTriggerCommand(byte[] network, byte application, byte cmd, byte group, byte value)
        {
            bool bRes = false;
            if (application == 0xCA)
            {
                byte[] msg;
                string cmdString = "";
                switch ((TriggerCommands)cmd)
                {
                    case TriggerCommands.Trigger:
                    case TriggerCommands.LabelOn:
                    case TriggerCommands.ButtonSkipRepeat:
                        {
                            msg = new byte[] { 0x05, application, 0x00, cmd, group };
                            msg = AddRouting(network, msg);
                            msg = AddChecksum(msg);
                            cmdString = GetCommandString(msg);
                            bRes = SendString(cmdString);
                            break;
                        }
                    case TriggerCommands.DelayedTrigger:
                        {
                            msg = new byte[] { 0x05, application, 0x00, cmd, group, value };
                            msg = AddRouting(network, msg);
                            msg = AddChecksum(msg);
                            cmdString = GetCommandString(msg);
                            bRes = SendString(cmdString);
                            break;
                        }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Accepts only application 0xCB with command 0x02; the message always carries value.
        /// </summary>
        public bool SendEnableCommand(byte[] network, byte application, byte cmd, byte group, byte value)
        {
            bool bRes = false;
            if (application == 0xCB && cmd == 0x02)
            {
                byte[] msg = new byte[] { 0x05, application, 0x00, cmd, group, value };
                msg = AddRouting(network, msg);
                msg = AddChecksum(msg);
                string cmdString = GetCommandString(msg);
                bRes = SendString(cmdString);
            }
            return bRes;
        }

        /// <summary>
        /// Builds a fixed seven-byte request holding application and start_group; network is not
        /// used and no routing is added. The result of SendString is discarded, and any reply is
        /// handled by ProcessData.
        /// </summary>
        public void RequestLevel(byte[] network, byte application, byte start_group)
        {
            if (application >= 0x30 && application <= 0x5F) // Ligthcontrol commands:
            {
                byte[] msg = new byte[] { 0x05, 0xff, 0x00, 0x73, 0x07, application, start_group };
                msg = AddChecksum(msg);
                string cmdString = GetCommandString(msg);
                SendString(cmdString);
            }
        }

        /// <summary>
        /// Inserts a network address into a message laid out as 0x05, application, 0x00, command,
        /// group[, value]. The result keeps byte 0, then network[0], a routing byte, the remaining
        /// network bytes, the application, and the bytes from index 3 on; the 0x00 at index 2 is
        /// dropped. Example: network {0x02} with {0x05, 0x38, 0x00, 0x01, 0x10} gives {0x05, 0x02,
        /// 0x09, 0x38, 0x01, 0x10}.
        /// </summary>
        byte[] AddRouting(byte[] network, byte[] command)
        {
            int cbusMsgStartIndex = 0;
            byte[] newCommand = null;
            // The message comes back unchanged, its 0x00 byte included, when network is null,
            // empty, starts with 0xFF or is longer than six bytes.
            if (network == null)
                return command;

            if (network.Length > 0 && network[0] == 0xFF)
                return command;
            
            int netLen = network.Length;
            // Each routing byte is nine times the address length (0x09, 0x12, 0x1B, 0x24, 0x2D,
            // 0x36 for lengths 1 to 6), and the header grows by one byte per address byte.
            switch (netLen)
            {
                case 0:
                    {
                        return command;
                    }
                case 1:
                    {
                        newCommand = new byte[command.Length + 1];
                        newCommand[0] = command[0];
                        newCommand[1] = network[0];
                        newCommand[2] = 0x09; // 0x09 = 2^0 + 2^3 -> router is set, and we send to Network address of length 1
                        cbusMsgStartIndex = 3;
                        break;
                    }
                case 2:
                    {
                        newCommand = new byte[command.Length + 2];
                        newCommand[0] = command[0];
                        newCommand[1] = network[0];
                        newCommand[2] = 0x12; // 0x12 = 2^1 + 2^4 -> router is set, and we send to Network address of length 2
                        newCommand[3] = network[1];
                        cbusMsgStartIndex = 4;
                        break;
                    }
                case 3:
                    {
                        newCommand = new byte[command.Length + 3];
                        newCommand[0] = command[0];
                        newCommand[1] = network[0];
                        newCommand[2] = 0x1B;
                        for (int b = 1; b < 3; b++)
                            newCommand[2 + b] = network[b];
                        cbusMsgStartIndex = 5;
                        break;
                    }
                case 4:
                    {
                        newCommand = new byte[command.Length + 4];
                        newCommand[0] = command[0];
                        newCommand[1] = network[0];
                        newCommand[2] = 0x24;
                        for (int b = 1; b < 4; b++)
                            newCommand[2 + b] = network[b];
                        cbusMsgStartIndex = 6;
                        break;
                    }
                case 5:
                    {
                        newCommand = new byte[command.Length + 5];
                        newCommand[0] = command[0];
                        newCommand[1] = network[0];
                        newCommand[2] = 0x2D;
                        for (int b = 1; b < 5; b++)
                            newCommand[2 + b] = network[b];
                        cbusMsgStartIndex = 7;
                        break;
                    }
                case 6:
                    {
                        newCommand = new byte[command.Length + 6];
                        newCommand[0] = command[0];
                        newCommand[1] = network[0];
                        newCommand[2] = 0x36;
                        for (int b = 1; b < 6; b++)
                            newCommand[2 + b] = network[b];
                        cbusMsgStartIndex = 8;
                        break;
                    }
                default:
                    return command;
            }

            // The application goes right after the address bytes, and Array.Copy carries the
            // command, group and any value behind it.
            newCommand[cbusMsgStartIndex] = command[1];
            Array.Copy(command, 3, newCommand, cbusMsgStartIndex + 1, command.Length - 3);

            return newCommand;
        }

        /// <summary>
        /// Appends the two's complement of the byte sum, so all bytes including the checksum add up
        /// to 0 modulo 256. Example: 0x05, 0xFF, 0x00 sum to 0x104, which reduces to 0x04, and the
        /// appended byte is 0xFC.
        /// </summary>
        byte[] AddChecksum(byte[] command)
        {
            byte[] newCommand = new byte[command.Length + 1];
            int sum = 0;
            int i = 0;
            foreach (byte b in command)
            {
                newCommand[i++] = b;
                sum += b;
            }

            sum = sum % 256;    // 256 = 0
            sum = (~sum + 1);   // invert bits, add 0x01 to point to "zero"-condition
            newCommand[i] = (byte)sum;
            return newCommand;
        }

        /// <summary>
        /// Encodes each byte as two uppercase hex digits between a leading backslash and a trailing
        /// g plus newline, so {0x05, 0x38} becomes \0538g. Send methods write this text as is,
        /// while EchoTest swaps the backslash for @.
        /// </summary>
        string GetCommandString(byte[] command)
        {
            string retVal = "\\";
            foreach (byte b in command)
            {
                retVal += (b.ToString("X2"));
            }
            retVal += "g" + Environment.NewLine;
            return retVal;
        }
    }
}
