using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine
{
    /// <summary>
    /// A UDP socket on one end point: each datagram is decoded (v3 ones with the users of the
    /// registry) and handed on as a message; answers go out on the same socket.
    /// </summary>
    public sealed class ListenerBinding : IListenerBinding, IDisposable
    {
        private readonly UserRegistry _users;
        private Socket _socket;
        private Thread _thread;

        public ListenerBinding(UserRegistry users, IPEndPoint endpoint)
        {
            _users = users;
            Endpoint = endpoint;
        }

        public IPEndPoint Endpoint { get; }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public event EventHandler<ExceptionRaisedEventArgs> ExceptionRaised;

        public void Start()
        {
            _socket = new Socket(Endpoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(Endpoint);
            _thread = new Thread(Receive) { IsBackground = true, Name = "SNMP listener " + Endpoint };
            _thread.Start();
        }

        public void Stop()
        {
            _socket?.Close();
            _socket = null;
        }

        public void SendResponse(ISnmpMessage response, EndPoint receiver)
        {
            byte[] bytes = response.ToBytes();
            _socket?.SendTo(bytes, receiver);
        }

        public Task SendResponseAsync(ISnmpMessage response, EndPoint receiver)
        {
            return Task.Run(() => SendResponse(response, receiver));
        }

        private void Receive()
        {
            Socket socket = _socket;
            byte[] buffer = new byte[65535];
            while (socket == _socket && socket != null)
            {
                EndPoint remote = new IPEndPoint(Endpoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                int count;
                try
                {
                    count = socket.ReceiveFrom(buffer, ref remote);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException e)
                {
                    if (socket != _socket)
                        return;
                    ExceptionRaised?.Invoke(this, new ExceptionRaisedEventArgs(e));
                    continue;
                }

                byte[] datagram = new byte[count];
                Buffer.BlockCopy(buffer, 0, datagram, 0, count);
                try
                {
                    foreach (ISnmpMessage message in MessageFactory.ParseMessages(datagram, _users))
                        MessageReceived?.Invoke(this, new MessageReceivedEventArgs((IPEndPoint)remote, message, this));
                }
                catch (Exception e)
                {
                    ExceptionRaised?.Invoke(this, new ExceptionRaisedEventArgs(e));
                }
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
