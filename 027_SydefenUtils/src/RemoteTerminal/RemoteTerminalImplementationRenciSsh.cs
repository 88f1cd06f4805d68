/*
 * Runs shell commands over SSH.NET with password authentication, connecting on demand when the
 * client is not yet connected. SendCommand blocks until the command finishes and returns its
 * standard output, or its error output if there is none. SendCommandAssync starts the command and
 * returns at once; when it completes, CommandEcecuted raises OnAssyncResult with the output and
 * the caller's channel id.
 */
using System;

using Sydefen.Definitions;

using Renci.SshNet;
using Renci.SshNet.Common;

namespace Sydefen.Utils.RemoteTerminal
{
    class RemoteTerminalImplementationRenciSsh : IRemoteTerminal
    {
        private SshClient _client;

        /// <summary>
        /// Bundles the running command with its channel id, because the completion callback
        /// receives only the IAsyncResult and reads both back from AsyncState.
        /// </summary>
        class StateObjectData
        {
            public SshCommand cmd;
            public int channelId;
        }

        public event RemoteTerminalResultDelegate OnAssyncResult;

        // connection
        public RemoteTerminalImplementationRenciSsh(string host, int port, string user, string password)
        {
            PasswordConnectionInfo connectionInfo = new PasswordConnectionInfo(host, port, user, password);
            _client = new SshClient(connectionInfo);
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
                    bool connected = _client.IsConnected;
                    if(!connected)
                    {
                        connected = ConnectAndCheckConnection(out errorMessage);
                    }

                    if(connected)
                    {
                        // RunCommand blocks until the remote command ends.
                        SshCommand cmd = _client.RunCommand(command);
                        // Standard output wins; error text is used only when there is no output at
                        // all, and ok is true even when both are empty or the command failed
                        // remotely.
                        if (!string.IsNullOrEmpty(cmd.Result))
                        {
                            response = cmd.Result;
                        }
                        else if (!string.IsNullOrEmpty(cmd.Error))
                        {
                            response = cmd.Error;
                        }
                        ok = true;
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
            bool ok = false;
            errorMessage = "";
            try
            {
                if (_client != null)
                {
                    bool connected = _client.IsConnected;
                    if (!connected)
                    {
                        connected = ConnectAndCheckConnection(out errorMessage);
                    }

                    if (connected)
                    {
                        SshCommand cmd = _client.CreateCommand(command);
                        StateObjectData stateObjectData = new StateObjectData { cmd = cmd, channelId = channelId };
                        // ok only means the command was started; its output arrives later through
                        // OnAssyncResult.
                        cmd.BeginExecute(CommandEcecuted, stateObjectData);
                        ok = true;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return ok;
        }

        private void CommandEcecuted(IAsyncResult result)
        {
            StateObjectData stateObjectData = (StateObjectData)result.AsyncState;
            // Only cmd.Result is passed on, so error output of an asynchronous command does not
            // reach subscribers.
            OnAssyncResult?.Invoke(new RemoteTerminalResultEventArgs { result = stateObjectData.cmd.Result, channelId = stateObjectData.channelId });
        }
        
        public void Disconnect()
        {
            if (_client != null)
            {
                if (_client.IsConnected)
                {
                    _client.Disconnect();
                }
            }
        }

        /// <summary>
        /// An already connected client returns true without a new connect; otherwise Connect is
        /// tried, and any exception it throws becomes false with its message.
        /// </summary>
        public bool ConnectAndCheckConnection(out string errorMessage)
        {
            bool connected = false;
            errorMessage = "";
            try
            {
                if (_client != null)
                {
                    if (_client.IsConnected)
                    {
                        connected = true;
                    }
                    else
                    {
                        _client.Connect();
                        connected = _client.IsConnected;
                    }
                }
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
            }
            return connected;
        }
    }
}
