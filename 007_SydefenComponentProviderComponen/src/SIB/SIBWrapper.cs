using System;
using System.Collections.Generic;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.SIB
{
    /// <summary>
    /// The SIB's serial protocol, written from the component's calls (no file of the tree states
    /// it). Frames are those of FT 1.2 (IEC 60870-5-2), as the names of the folder's handlers say:
    /// a variable frame 68h L L 68h, user data (control byte, command, arguments), the checksum
    /// (arithmetic sum of the user data modulo 256) and 16h; a fixed frame 10h C CS 16h; the single
    /// character E5h acknowledges, E4h refuses. The command codes and the state frames below are
    /// this wrapper's own:
    /// commands (control byte 53h): 01h switch output (number, 1 on / 0 off), 02h switch input,
    /// 03h switch group, 04h release output (number), 05h release group, 06h release all outputs,
    /// 07h release all groups, 10h/11h/12h send all output/input/group states, 20h set the clock
    /// (hour, minute); the start of the link is the fixed frame with control byte 40h (reset).
    /// From the SIB (control byte 08h): 81h output state (number, state), 82h input state,
    /// 83h group state, 84h output released (number), 85h group released, 86h monitor message
    /// (address, 1 on / 0 off); a fixed frame is its keep-alive. Each frame received is
    /// acknowledged with E5h.
    /// </summary>
    public class SIBWrapper
    {
        /// <summary>
        /// Switching state of an output, input or group as the SIB reports it.
        /// </summary>
        [Flags]
        public enum SwitchStates : byte
        {
            Off = 0x00,
            On = 0x01,
            OffBlocked = 0x02,
            OnBlocked = 0x04
        }

        public delegate void SwitchStateChangedHandler(int number, SwitchStates newState);

        public delegate void ReleasedHandler(int number);

        public delegate void MonitorMessageReceivedHandler(byte addr, bool on);

        #region Protocol constants
        private const byte StartVariable = 0x68;
        private const byte StartFixed = 0x10;
        private const byte EndByte = 0x16;
        private const byte Ack = 0xE5;
        private const byte Refused = 0xE4;

        private const byte ControlSend = 0x53;
        private const byte ControlResetLink = 0x40;

        private const byte CmdSwitchOutput = 0x01;
        private const byte CmdSwitchInput = 0x02;
        private const byte CmdSwitchGroup = 0x03;
        private const byte CmdReleaseOutput = 0x04;
        private const byte CmdReleaseGroup = 0x05;
        private const byte CmdReleaseAllOutputs = 0x06;
        private const byte CmdReleaseAllGroups = 0x07;
        private const byte CmdUpdateOutputs = 0x10;
        private const byte CmdUpdateInputs = 0x11;
        private const byte CmdUpdateGroups = 0x12;
        private const byte CmdSetTime = 0x20;

        private const byte MsgOutputState = 0x81;
        private const byte MsgInputState = 0x82;
        private const byte MsgGroupState = 0x83;
        private const byte MsgOutputReleased = 0x84;
        private const byte MsgGroupReleased = 0x85;
        private const byte MsgMonitor = 0x86;

        /// <summary>Wait for the acknowledge of the link reset at Start, in ms.</summary>
        private const int ConnectTimeout = 2000;
        #endregion

        private LayerSerialInterface _Layer;
        private readonly object _SendLock = new object();
        private readonly AutoResetEvent _AnswerReceived = new AutoResetEvent(false);
        private volatile bool _Acknowledged;
        private readonly List<byte> _Frame = new List<byte>();
        private bool _Connected;

        public event SIBConnectionStateUpdated OnSIBConnectionStateChange;
        public event MonitorMessageReceivedHandler OnMonitorMessageReceived;
        public event SwitchStateChangedHandler OnGroupStateChanged;
        public event SwitchStateChangedHandler OnInputStateChanged;
        public event SwitchStateChangedHandler OnOutputStateChanged;
        public event ReleasedHandler OnOutputReleased;
        public event ReleasedHandler OnGroupReleased;

        /// <summary>
        /// Number of the COM port (the N of "COMN").
        /// </summary>
        public int PortNumber { get; set; }

        /// <summary>
        /// True when the state shows the point switched on (blocked on or not).
        /// </summary>
        public static bool ShowSwitchStateAsOn(SwitchStates state)
        {
            return (state & (SwitchStates.On | SwitchStates.OnBlocked)) != 0;
        }

        #region Start / Stop
        /// <summary>
        /// Opens the port and resets the link; the connection state event tells whether the SIB
        /// acknowledged.
        /// </summary>
        public void Start()
        {
            Stop();

            _Layer = new LayerSerial();
            _Layer.PortNumber = PortNumber;
            _Layer.OnDataReceived += Layer_OnDataReceived;
            _Layer.Start();
            _Layer.Purge();

            bool connected;
            lock (_SendLock)
            {
                connected = SendAndWait(new byte[] { StartFixed, ControlResetLink, ControlResetLink, EndByte }, ConnectTimeout);
            }
            SetConnected(connected);
        }

        public void Stop()
        {
            LayerSerialInterface layer = _Layer;
            _Layer = null;

            if (layer != null)
            {
                layer.OnDataReceived -= Layer_OnDataReceived;
                layer.Stop();
            }
            lock (_Frame)
            {
                _Frame.Clear();
            }
            SetConnected(false);
        }

        private void SetConnected(bool connected)
        {
            if (_Connected != connected)
            {
                _Connected = connected;
                SIBConnectionStateUpdated handler = OnSIBConnectionStateChange;
                if (handler != null)
                {
                    handler(connected);
                }
            }
        }
        #endregion

        #region Commands
        public bool switchOutput(byte number, bool on, int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdSwitchOutput, number, (byte)(on ? 1 : 0) }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool switchInput(byte number, bool on, int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdSwitchInput, number, (byte)(on ? 1 : 0) }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool switchGroup(byte number, bool on, int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdSwitchGroup, number, (byte)(on ? 1 : 0) }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool releaseOutput(byte number, int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdReleaseOutput, number }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool releaseGroup(byte number, int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdReleaseGroup, number }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool releaseAllOutput(int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdReleaseAllOutputs }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool releaseAllGroups(int delay1, int delay2, int delay3, int delay4, int delay5)
        {
            return SendCommand(new byte[] { CmdReleaseAllGroups }, delay1, delay2, delay3, delay4, delay5);
        }

        public bool updateOutputStates(int delay)
        {
            return SendCommand(new byte[] { CmdUpdateOutputs }, delay);
        }

        public bool updateInputStates(int delay)
        {
            return SendCommand(new byte[] { CmdUpdateInputs }, delay);
        }

        public bool updateGroupStates(int delay)
        {
            return SendCommand(new byte[] { CmdUpdateGroups }, delay);
        }

        /// <summary>
        /// Sets the SIB's clock to hour and minute.
        /// </summary>
        public bool setUhrzeit(byte hour, byte minute, int delay)
        {
            return SendCommand(new byte[] { CmdSetTime, hour, minute }, delay);
        }

        /// <summary>
        /// Sends the command and waits the first delay (ms) for its acknowledge; without one it is
        /// sent again and the next delay waited, one try a delay. False when no try was
        /// acknowledged.
        /// </summary>
        private bool SendCommand(byte[] command, params int[] delays)
        {
            byte[] userData = new byte[command.Length + 1];
            userData[0] = ControlSend;
            Array.Copy(command, 0, userData, 1, command.Length);
            byte[] frame = BuildFrame(userData);

            lock (_SendLock)
            {
                if (_Layer == null)
                {
                    return false;
                }
                foreach (int delay in delays)
                {
                    if (SendAndWait(frame, delay))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private bool SendAndWait(byte[] frame, int timeout)
        {
            LayerSerialInterface layer = _Layer;
            if (layer == null)
            {
                return false;
            }
            _Acknowledged = false;
            _AnswerReceived.Reset();
            layer.Write(frame);
            return _AnswerReceived.WaitOne(Math.Max(timeout, 0)) && _Acknowledged;
        }

        private static byte[] BuildFrame(byte[] userData)
        {
            byte[] frame = new byte[userData.Length + 6];
            frame[0] = StartVariable;
            frame[1] = (byte)userData.Length;
            frame[2] = (byte)userData.Length;
            frame[3] = StartVariable;
            Array.Copy(userData, 0, frame, 4, userData.Length);
            frame[frame.Length - 2] = Checksum(userData, 0, userData.Length);
            frame[frame.Length - 1] = EndByte;
            return frame;
        }

        private static byte Checksum(IList<byte> data, int start, int count)
        {
            int sum = 0;
            for (int i = start; i < start + count; i++)
            {
                sum += data[i];
            }
            return (byte)(sum & 0xFF);
        }
        #endregion

        #region Receiving
        private void Layer_OnDataReceived(byte b)
        {
            byte[] frame = null;
            bool keepAlive = false;

            lock (_Frame)
            {
                if (_Frame.Count == 0)
                {
                    if (b == Ack || b == Refused)
                    {
                        _Acknowledged = b == Ack;
                        _AnswerReceived.Set();
                        return;
                    }
                    if (b != StartVariable && b != StartFixed)
                    {
                        // Noise between frames.
                        return;
                    }
                }

                _Frame.Add(b);

                if (_Frame[0] == StartFixed)
                {
                    if (_Frame.Count == 4)
                    {
                        keepAlive = _Frame[3] == EndByte && _Frame[2] == _Frame[1];
                        _Frame.Clear();
                    }
                }
                else if (_Frame.Count >= 4)
                {
                    int length = _Frame[1];
                    if (_Frame[2] != length || _Frame[3] != StartVariable || length == 0)
                    {
                        _Frame.Clear();
                    }
                    else if (_Frame.Count == length + 6)
                    {
                        if (_Frame[length + 5] == EndByte && _Frame[length + 4] == Checksum(_Frame, 4, length))
                        {
                            frame = _Frame.GetRange(4, length).ToArray();
                        }
                        _Frame.Clear();
                    }
                }
            }

            if (keepAlive || frame != null)
            {
                LayerSerialInterface layer = _Layer;
                try
                {
                    if (layer != null)
                    {
                        layer.Write(new byte[] { Ack });
                    }
                }
                catch (Exception e)
                {
                    Sydefen.Definitions.SimpleTrace.Error("SIB acknowledge not sent: " + e.Message);
                }
            }

            if (frame != null)
            {
                HandleFrame(frame);
            }
        }

        private void HandleFrame(byte[] userData)
        {
            // userData[0] is the control byte.
            if (userData.Length < 3)
            {
                return;
            }

            int number = userData[2];
            SwitchStates state = userData.Length > 3 ? (SwitchStates)userData[3] : SwitchStates.Off;

            switch (userData[1])
            {
                case MsgOutputState:
                    Raise(OnOutputStateChanged, number, state);
                    break;
                case MsgInputState:
                    Raise(OnInputStateChanged, number, state);
                    break;
                case MsgGroupState:
                    Raise(OnGroupStateChanged, number, state);
                    break;
                case MsgOutputReleased:
                    if (OnOutputReleased != null)
                    {
                        OnOutputReleased(number);
                    }
                    break;
                case MsgGroupReleased:
                    if (OnGroupReleased != null)
                    {
                        OnGroupReleased(number);
                    }
                    break;
                case MsgMonitor:
                    if (OnMonitorMessageReceived != null && userData.Length > 3)
                    {
                        OnMonitorMessageReceived((byte)number, userData[3] != 0);
                    }
                    break;
            }
        }

        private static void Raise(SwitchStateChangedHandler handler, int number, SwitchStates state)
        {
            if (handler != null)
            {
                handler(number, state);
            }
        }
        #endregion
    }
}
