/*
 * Wraps an SSH or Telnet IRemoteTerminal behind one API that turns exceptions into false plus an
 * error message and re-raises the implementation's asynchronous command results. Connect records
 * that a connection is wanted and, given a positive interval, starts a timer. The timer
 * periodically calls ConnectAndCheckConnection and raises OnConnection only when the state differs
 * from the last one seen. Disconnect clears that wish and stops the timer, so later ticks do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace Sydefen.Utils.RemoteTerminal
{
    public class RemoteTerminal
    {
        private IRemoteTerminal _client;
        private System.Timers.Timer _connectioncheckTimer;

        public event RemoteTerminalResultDelegate OnAssyncResult;
        public event RemoteTerminalConnectionDelegate OnConnection;

        List<string> ExistingFolders = new List<string>();
        /// <summary>
        /// True from Connect until a Disconnect with a client; timer ticks skip the check while it
        /// is false.
        /// </summary>
        bool _shouldBeConnected;
        /// <summary>
        /// Connection state last seen from the implementation; OnConnection fires only on a change
        /// from this value.
        /// </summary>
        bool _lastConnectionState;

        /// <summary>
        /// RenciSsh (SSH) or Telnet.
        /// </summary>
        public RemoteTerminal(TermianlType type, string host, int port, string user, string password)
        {
            // A type other than these two leaves _client null, and the subscription below then
            // throws a NullReferenceException.
            switch (type)
            {
                case TermianlType.RenciSsh:
                    _client = new RemoteTerminalImplementationRenciSsh(host, port, user, password);
                    break;
                case TermianlType.Telnet:
                    _client = new Telnet.RemoteTerminalImplementationTelnet(host, port, user, password);
                    break;
            }

            _client.OnAssyncResult += _client_OnAssyncResult;
        }

        /// <summary>
        /// The timer is disabled while the check runs because System.Timers.Timer raises Elapsed on
        /// thread-pool threads, and a slow connect could otherwise overlap the next tick; it is
        /// re-enabled afterwards.
        /// </summary>
        private void _connectioncheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_connectioncheckTimer != null)
            {
                _connectioncheckTimer.Enabled = false;
            }

            if (_client != null && _shouldBeConnected)
            {
                bool connState;
                string errorMessage;

                connState = _client.ConnectAndCheckConnection(out errorMessage);

                if(connState != _lastConnectionState)
                {
                    OnConnection?.Invoke(new RemoteTerminalConnectiontEventArgs { connected = connState });
                }

                _lastConnectionState = connState;
            }

            if (_connectioncheckTimer != null)
            {
                _connectioncheckTimer.Enabled = true;
            }
        }

        void _client_OnAssyncResult(RemoteTerminalResultEventArgs args)
        {
            OnAssyncResult?.Invoke(args);
        }

        public void ClearExistingFolderCache()
        {
            ExistingFolders.Clear();
        }
        
        /// <summary>
        /// Stores the first state in _lastConnectionState without raising OnConnection, so the
        /// timer reports only later changes. An interval of zero or less starts no timer. If an
        /// exception occurs, the previous state is returned along with its message.
        /// </summary>
        public bool Connect(out string errorMessage, int connectioncheckInterval = -1)
        {
            errorMessage = "";
            _shouldBeConnected = true;

            try
            {
                if(connectioncheckInterval > 0)
                {
                    _connectioncheckTimer = new System.Timers.Timer();
                    _connectioncheckTimer.Interval = connectioncheckInterval;
                    _connectioncheckTimer.Elapsed += _connectioncheckTimer_Elapsed;
                    _connectioncheckTimer.Start();
                }

                if (_client != null)
                {
                    _lastConnectionState = _client.ConnectAndCheckConnection(out errorMessage);
                }
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
            }

            return _lastConnectionState;
        }

        public void Disconnect()
        {
            // Every exception is swallowed, so Disconnect never throws.
            try
            {
                _lastConnectionState = false;
                if(_client != null)
                {
                    if (_connectioncheckTimer != null)
                    {
                        _connectioncheckTimer.Elapsed -= _connectioncheckTimer_Elapsed;
                        _connectioncheckTimer.Stop();
                    }
                    _client.Disconnect();
                    _shouldBeConnected = false;
                }
            }
            catch (Exception)
            {
            }
        }

        public bool SendCommand(string command, out string response, out string errorMessage)
        {
            bool ok = false;
            errorMessage = "";
            response = "";
            try
            {
                if (_client != null)
                {
                    ok = _client.SendCommand(command, out response, out errorMessage);
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
            return ok;
        }

        /// <summary>
        /// channelId is handed to the implementation and comes back in
        /// RemoteTerminalResultEventArgs, letting callers match a result to its command; -1 is used
        /// when none is given.
        /// </summary>
        public bool SendCommandAssync(string command, out string errorMessage, int channelId = -1)
        {
            bool ok = false;
            errorMessage = "";

            try
            {
                if (_client != null)
                {
                    ok = _client.SendCommandAssync(command, out errorMessage, channelId);
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return ok;
        }
    }

    /// <summary>
    /// Payload of OnAssyncResult: the command output and the channelId given to SendCommandAssync.
    /// </summary>
    public class RemoteTerminalResultEventArgs : EventArgs
    {
        public string result;
        public int channelId;
    }

    /// <summary>
    /// connected holds the state the timer check just found.
    /// </summary>
    public class RemoteTerminalConnectiontEventArgs : EventArgs
    {
        public bool connected;
    }
}
