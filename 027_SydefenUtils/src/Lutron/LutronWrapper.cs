using System;
using Sydefen.Definitions.Lutron;

namespace Sydefen.Utils.Lutron
{
    /// <summary>
    /// Connection to a Lutron processor over its integration protocol: command lines such as
    /// "#DEVICE,&lt;integration id&gt;,&lt;component&gt;,&lt;action&gt;[,&lt;parameters&gt;]" (set), "?DEVICE,..."
    /// (query) and "#MONITORING,&lt;type&gt;,1|2" (monitoring on/off) go out, each ended by CR LF; the
    /// processor's lines ("~DEVICE,...") come back as OnEventReceived. Plain TCP and the access
    /// point's login (LAP: user and password sent as its first lines) run on LutronConnectionTcpRaw;
    /// SSH and serial lines have no transport here and do not open.
    /// </summary>
    public class LutronWrapper
    {
        #region Enums
        /// <summary>
        /// Monitoring types of the integration protocol that the component switches on and off.
        /// </summary>
        public enum MonitoringTypes : byte
        {
            BUTTONS = 3,
            LEDS = 4
        }

        /// <summary>
        /// Action numbers of a device component (integration protocol): press, release, hold,
        /// multi-tap, hold release and the LED state (0 off, 1 on, 2 flash, 3 rapid flash).
        /// </summary>
        public enum ComponentActionMonitoring
        {
            EDeviceStatePress = 3,
            EDeviceStateRelease = 4,
            EDeviceStateHold = 5,
            EDeviceStateMultitap = 6,
            EDeviceStateLed = 9,
            EDeviceStateHoldRelease = 32
        }
        #endregion Enums

        #region Attributes
        private readonly ConnectionConfig _Connection;
        private ILutronConnection _Transport;
        #endregion Attributes

        public event LutronEventDelegate OnEventReceived;
        public event LutronDebugDelegate OnDebugInfo;
        public event LutronSentMessagesDelegate OnMessageSent;

        public LutronWrapper(ConnectionConfig connection)
        {
            _Connection = connection;
        }

        public bool IsConnected
        {
            get { return _Transport != null && _Transport.IsConnected(); }
        }

        public bool Open(ref string message)
        {
            Close();
            if (_Connection == null)
            {
                message = "No connection configured";
                return false;
            }
            if (_Connection.ConnectionType != ConnectionType.TcpRAW && _Connection.ConnectionType != ConnectionType.LAP)
            {
                message = "Connection type " + _Connection.ConnectionType + " is not supported";
                return false;
            }
            LutronConnectionTcpRaw transport = new LutronConnectionTcpRaw(_Connection);
            transport.OnEventReceived += args => OnEventReceived?.Invoke(args);
            transport.OnDebugInfo += args => OnDebugInfo?.Invoke(args);
            transport.OnMessageSent += args => OnMessageSent?.Invoke(args);
            string error;
            if (!transport.Open(out error))
            {
                message = error;
                return false;
            }
            _Transport = transport;
            if (_Connection.ConnectionType == ConnectionType.LAP)
            {
                if (!_Transport.SendMessage(_Connection.User ?? "", true, out error) || !_Transport.SendMessage(_Connection.Password ?? "", true, out error))
                {
                    message = error;
                    Close();
                    return false;
                }
            }
            return true;
        }

        public void Close()
        {
            if (_Transport != null)
            {
                _Transport.Close();
                _Transport = null;
            }
        }

        /// <summary>
        /// "#MONITORING,&lt;type&gt;,1" switches a monitoring type on, ",2" off.
        /// </summary>
        public bool EnableMonitoring(byte monitoringType, bool enable, out string command, out string result)
        {
            command = "#MONITORING," + monitoringType + "," + (enable ? "1" : "2");
            return Send(command, out result);
        }

        /// <summary>
        /// Sends a command to a component of a device: WRITE sets ('#'), EXECUTE asks for the state
        /// ('?'; the answer comes as an event). The parameters follow the action, separated by commas.
        /// </summary>
        public bool SendExecutionCommand(OperationChar operation, CommandTypes commandType, int deviceId, int componentNumber, int action, string[] actionParams, out string request, out string result)
        {
            string prefix = operation == OperationChar.Query ? "?" : operation == OperationChar.Monitor ? "~" : "#";
            request = prefix + commandType.ToString().ToUpperInvariant() + "," + deviceId + "," + componentNumber + "," + action;
            if (actionParams != null && actionParams.Length > 0)
            {
                request += "," + string.Join(",", actionParams);
            }
            return Send(request, out result);
        }

        private bool Send(string line, out string result)
        {
            if (_Transport == null)
            {
                result = "Not connected";
                return false;
            }
            return _Transport.SendMessage(line, true, out result);
        }
    }
}
