/*
 * Wraps one C-Bus connection, either a serial CbusComPort or a C-Gate CBusCgate, behind one class
 * and relays the connection's received-message and status-report events to its own subscribers.
 * Opening either kind first closes the current connection. After opening, Init must run before
 * traffic flows, at least on the serial connection, whose receive handler is attached only by a
 * successful Init. Every other call forwards to the current connection and returns false, or does
 * nothing, when none has been opened.
 */
using System;

namespace Sydefen.ComponentUtils.CBus
{
    public class CBusWrapper : IDisposable
    {
        // Events:
        public event CBusReceivedDelegate OnMessageReceived;
        public event CBusStatusReportDelegate OnStatusReportReceived;

        /// <summary>
        /// The active connection: null until the first Open call, and each Open call replaces it.
        /// </summary>
        ICBusConnection _CBus = null;

        /// <summary>
        /// False before any Open; after that, the connection's own flag decides.
        /// </summary>
        public bool IsConnected { get { return (_CBus != null) ? _CBus.IsConnected() : false; } }
        
        /// <summary>
        /// Each call closes the previous connection before replacing _CBus. Events are hooked only
        /// if Open succeeds.
        /// </summary>
        public bool OpenCom(string comPort, int baudRate)
        {
            bool bRes = false;
            Close();
            _CBus = new CbusComPort();
            if (_CBus != null)
            {
                object[] param = new object[2];
                param[0] = comPort;
                param[1] = baudRate;
                bRes = _CBus.Open(param);
                if (bRes)
                {
                    _CBus.OnMessageReceived += _CBus_OnMessageReceived;
                    _CBus.OnStatusReportReceived += _CBus_OnStatusReportReceived;
                }
            }
            return bRes;
        }
        
        /// <summary>
        /// Packs server, commandPort, eventPort and projectName into the positional array that the
        /// connection's Open reads, in that order.
        /// </summary>
        public bool OpenCGate(string server, int commandPort, int eventPort, string projectName)
        {
            bool bRes = false;
            Close();
            _CBus = new CBusCgate();
            if (_CBus != null)
            {
                object[] param = new object[4];
                param[0] = server;
                param[1] = commandPort;
                param[2] = eventPort;
                param[3] = projectName;
                bRes = _CBus.Open(param);
                _CBus.OnMessageReceived += _CBus_OnMessageReceived;
                _CBus.OnStatusReportReceived += _CBus_OnStatusReportReceived;
            }
            return bRes;
        }

        /// <summary>
        /// Relays to subscribers of this wrapper; with no subscriber the report is dropped.
        /// </summary>
        void _CBus_OnStatusReportReceived(CBusStatusReportEventArgs Args)
        {
            if (OnStatusReportReceived != null)
                OnStatusReportReceived(Args);
        }

        void _CBus_OnMessageReceived(CBusReceivedEventArgs Args)
        {
            if (OnMessageReceived != null)
                OnMessageReceived(Args);
        }



        public void Dispose()
        {
            Close();
        }
        /// <summary>
        /// Unhooks the relays before closing, so events from the old connection stop reaching this
        /// wrapper's subscribers; each Open call runs this as its first step.
        /// </summary>
        public void Close()
        {
            if (_CBus != null)
            {
                _CBus.OnMessageReceived -= _CBus_OnMessageReceived;
                _CBus.OnStatusReportReceived -= _CBus_OnStatusReportReceived;
                _CBus.Close();
            }
        }
        /// <summary>
        /// Returns false when no connection was opened; on the serial connection, a successful Init
        /// is what attaches the receive handler and starts monitoring.
        /// </summary>
        public bool Init(bool cyclicMonitoring, int timeout, int checkInterval)
        {
            bool bRes=false;
            if (_CBus != null)
            {
                bRes = _CBus.Init(cyclicMonitoring, timeout, checkInterval);
            }
            return bRes;
        }

        public bool SetMMI(bool enable)
        {
            bool bRes = false;
            if (_CBus != null)
            {
                bRes = _CBus.SetMMI(enable);
            }
            return bRes;
        }


        /// <summary>
        /// The result comes from the connection; on the serial one, false also means an unsupported
        /// application or command.
        /// </summary>
        public bool SendLightingComamnd(byte[] network, byte application, byte cmd, byte group, byte rampToValue)
        {
            bool bRes = false;
            if (_CBus != null)
                bRes = _CBus.SendLightingCommand(network, application, cmd, group, rampToValue);

            return bRes;
        }

        public bool SendTriggerCommand(byte[] network, byte application, byte cmd, byte group, byte value)
        {
            bool bRes = false;
            if (_CBus != null)
                bRes = _CBus.SendTriggerCommand(network, application, cmd, group, value);

            return bRes;
        }

        public bool SendEnableCommand(byte[] network, byte application, byte cmd, byte group, byte value)
        {
            bool bRes = false;
            if (_CBus != null)
                bRes = _CBus.SendEnableCommand(network, application, cmd, group, value);

            return bRes;
        }
        
        
        /// <summary>
        /// Nothing reports whether the request was sent.
        /// </summary>
        public void RequestLevel(byte[] network, byte application, byte start_group)
        {
            if (_CBus != null)
                _CBus.RequestLevel(network, application, start_group);
        }
    }
}
