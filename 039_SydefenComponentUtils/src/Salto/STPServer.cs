/*
 * Accepts TCP connections on a configured local address and port, and hands the text it reads from
 * each client to OnMessage, along with a writer for replying on the same connection. The
 * constructor binds the listener and starts listening at once. Start runs WaitForClients on its
 * own thread, and that loop starts one HandleClient thread for each accepted connection. The
 * accept loop and every client loop share the _isRunning flag and the lock-guarded _clients list,
 * so Close can end the loops and close all open connections. Status messages and exceptions go to
 * OnDebug.
 */
using Sydefen.Definitions.Salto;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sydefen.ComponentUtils.Salto
{
    public class STPServer
    {
        private TcpListener _tcpListener;
        private ConnectionConfig _connection;
        /// <summary>
        /// Start sets this to true and Close sets it to false; the accept loop and each client loop
        /// test it on every pass.
        /// </summary>
        private bool _isRunning;
        public DebugDelegate OnDebug;
        /// <summary>
        /// Called on the client's own handler thread, so handlers for different connections can run
        /// at the same time.
        /// </summary>
        public MessageFromSaltoReceivedDelegate OnMessage;

        /// <summary>
        /// Connections being handled; HandleClient and Close both change it, always while holding a
        /// lock on the list itself.
        /// </summary>
        private List<TcpClient> _clients = new List<TcpClient>();

        public STPServer(ConnectionConfig connection)
        {
            _connection = connection;

            // With no LocalIp the listener binds to every local interface; otherwise LocalIp must
            // parse as an IP address, or IPAddress.Parse throws and no server is built.
            if (String.IsNullOrEmpty(_connection.LocalIp))
                _tcpListener = new TcpListener(IPAddress.Any, (int)_connection.LocalShipPort);
            else
                _tcpListener = new TcpListener(new IPEndPoint(IPAddress.Parse(_connection.LocalIp),
                                                              (int)_connection.LocalShipPort)
                                              );
            // Listening begins here, so clients can connect and queue before Start is called; a
            // port already in use makes the constructor throw.
            _tcpListener.Start();
        }

        /// <summary>
        /// Returns at once, leaving the accepting of connections to a new thread.
        /// </summary>
        public void Start()
        {
            _isRunning = true;

            Thread wfc = new Thread(WaitForClients);
            wfc.Start();
        }

        /// <summary>
        /// If AcceptTcpClient throws, as it does when Close stops the listener, the exception is
        /// swallowed and _isRunning is tested again, so the loop ends after Close.
        /// </summary>
        public void WaitForClients(object obj)
        {
            while (_isRunning)
            {
                try
                {
                    var tcpClient = _tcpListener.AcceptTcpClient();

                    Thread hc = new Thread(HandleClient);
                    hc.Start(tcpClient);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Registers the client, picks the text encoding, reads and dispatches messages until the
        /// peer closes or _isRunning turns false, then unregisters the client.
        /// </summary>
        public void HandleClient(object obj)
        {
            TcpClient tcpClient = (TcpClient)obj;
            lock (_clients)
            {
                _clients.Add(tcpClient);
            }

            // This same DebugEventArgs, with the remote end point, is reused later for exception
            // reports.
            DebugEventArgs de = new DebugEventArgs();
            de.Message = "Client connected. ";
            if (tcpClient != null && tcpClient.Client != null)
                de.EndPoint = tcpClient.Client.RemoteEndPoint;

            OnDebug?.Invoke(de);

            // UTF-8 unless the connection is configured for ISO-8859-1; one encoding both decodes
            // incoming bytes and encodes replies written through sw.
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            if (_connection.ShipEncoding == Definitions.Salto.Encoding.LATIN_ISO_8859_1)
                encoding = System.Text.Encoding.GetEncoding("iso-8859-1");

            // The writer passed to OnMessage wraps this client's stream, so a reply written
            // through it goes back on the same connection.
            var sw = new StreamWriter(tcpClient.GetStream(), encoding);

            var sr = new StreamReader(tcpClient.GetStream(), encoding);

            bool loop = true;
            using (var stream = tcpClient.GetStream())
            {
                while (loop && _isRunning)
                {
                    var response = "";
                    try
                    {
                        // recv starts empty for each message and grows as buffered bytes are
                        // appended.
                        var recv = new byte[0];

                        // read unfinished messages
                        do
                        {
                            // Only bytes already buffered are read. A message that arrives in
                            // pieces is joined by waiting 50 ms and looping while more bytes are
                            // available or a started message is still incomplete on an open
                            // connection.
                            int available = tcpClient.Available;
                            if (available > 0)
                            {
                                // Example: if recv holds 10 bytes and 25 more are available, it is
                                // resized to 35 and the new bytes are copied in from offset 10.
                                byte[] buffer = new byte[available];
                                int read = stream.Read(buffer, 0, available);
                                int s = recv.Length;
                                Array.Resize(ref recv, recv.Length + read);
                                Array.Copy(buffer, 0, recv, s, read);
                            }
                            // All of recv is decoded again on each pass, so a multi-byte character
                            // split across pieces decodes correctly once its last byte has
                            // arrived.
                            response = encoding.GetString(recv, 0, recv.Length);

                            // Check if the complete message has been read
                            if (response.Contains("</RequestCall>"))
                                break;

                            Thread.Sleep(50);
                        }
                        // When nothing has been received, the loop runs only once, so an idle
                        // connection is checked about every 50 ms by the outer loop.
                        while (tcpClient.Available > 0 ||
                               (recv.Length > 0 && !(tcpClient.Client.Poll(0, SelectMode.SelectRead) && tcpClient.Available == 0)));

                        // remote side closed the connection
                        if (recv.Length == 0 && tcpClient.Client.Poll(0, SelectMode.SelectRead) && tcpClient.Available == 0)
                            loop = false;

                        // An empty read is not dispatched. Text without the closing tag is still
                        // passed on when the inner loop stopped for another reason, such as the
                        // peer closing.
                        if (!String.IsNullOrEmpty(response))
                            OnMessage?.Invoke(new MessageFromSaltoReceivedEventArgs()
                            {
                                Message = response,
                                RemoteEndpoint = tcpClient.Client.RemoteEndPoint,
                                StreamWriter = sw
                            });
                    }
                    catch (Exception e)
                    {
                        // An exception is reported but does not end the loop, which goes on while
                        // loop and _isRunning stay true.
                        de.Message = "HandleClient() Exception: " + e.Message;
                        OnDebug?.Invoke(de);
                    }
                }
            }

            // If Close has already cleared the list, Remove finds nothing and the list is left
            // unchanged.
            lock (_clients)
            {
                try
                {
                    _clients.Remove(tcpClient);
                }
                catch { }
            }
        }

        /// <summary>
        /// Clears _isRunning first so the loops can end, stops the listener so a blocked
        /// AcceptTcpClient returns, then closes and forgets every tracked client while holding the
        /// list lock.
        /// </summary>
        internal void Close()
        {
            _isRunning = false;

            _tcpListener.Stop();

            lock (_clients)
            {
                foreach (var client in _clients)
                    client.Close();

                _clients.Clear();
            }
        }
    }
}
