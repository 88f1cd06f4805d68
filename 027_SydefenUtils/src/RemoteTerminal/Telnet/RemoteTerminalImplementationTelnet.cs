using System;
using System.Threading.Tasks;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.Utils.RemoteTerminal.Telnet
{
    /// <summary>
    /// Telnet backend of the remote terminal: connects lazily, logs in when a user name is given
    /// (the server's prompts end in ":"), sends each command as a line and takes what the server
    /// writes back until it falls silent as the command's response.
    /// </summary>
    class RemoteTerminalImplementationTelnet : IRemoteTerminal
    {
        /// <summary>Milliseconds to wait for the first bytes of a response or a prompt.</summary>
        private const int ResponseTimeout = 5000;

        private readonly string _host;
        private readonly int _port;
        private readonly string _user;
        private readonly string _password;
        private TelnetConnection _connection;
        private readonly object _lock = new object();

        public event RemoteTerminalResultDelegate OnAssyncResult;

        public RemoteTerminalImplementationTelnet(string host, int port, string user, string password)
        {
            _host = host;
            _port = port;
            _user = user;
            _password = password;
        }

        public bool SendCommand(string command, out string response, out string errorMessage)
        {
            bool ok = false;
            response = "";
            errorMessage = "";
            try
            {
                lock (_lock)
                {
                    if (ConnectAndCheckConnection(out errorMessage))
                    {
                        // What the server wrote before the command (a prompt) is not its response.
                        _connection.Read();
                        if (_connection.WriteLine(command, true, out errorMessage))
                        {
                            response = ReadResponse();
                            ok = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return ok;
        }

        public bool SendCommandAssync(string command, out string errorMessage, int channelId = -1)
        {
            errorMessage = "";
            bool connected;
            lock (_lock)
            {
                connected = ConnectAndCheckConnection(out errorMessage);
            }
            if (connected)
            {
                Task.Factory.StartNew(() =>
                {
                    string response, error;
                    SendCommand(command, out response, out error);
                    OnAssyncResult?.Invoke(new RemoteTerminalResultEventArgs { result = response, channelId = channelId });
                });
            }
            return connected;
        }

        public bool ConnectAndCheckConnection(out string errorMessage)
        {
            errorMessage = "";
            try
            {
                lock (_lock)
                {
                    if (_connection != null && _connection.IsConnected)
                    {
                        return true;
                    }
                    Disconnect();
                    _connection = new TelnetConnection(_host, _port);
                    if (!string.IsNullOrEmpty(_user))
                    {
                        // The login waits a second for each prompt.
                        string response;
                        if (!_connection.Login(_user, _password, 1000, out response, out errorMessage))
                        {
                            Disconnect();
                            return false;
                        }
                    }
                    return _connection.IsConnected;
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                Disconnect();
            }
            return false;
        }

        public void Disconnect()
        {
            lock (_lock)
            {
                if (_connection != null)
                {
                    _connection.Close();
                    _connection = null;
                }
            }
        }

        /// <summary>
        /// Waits up to ResponseTimeout for the server to write, then reads until it falls silent.
        /// </summary>
        private string ReadResponse()
        {
            string response = "";
            DateTime until = DateTime.Now.AddMilliseconds(ResponseTimeout);
            while (response.Length == 0 && DateTime.Now < until && _connection.IsConnected)
            {
                response = _connection.Read() ?? "";
            }
            return response;
        }
    }
}
