using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of a device that speaks a line protocol over TCP: listens on this
    /// machine, takes one connection and answers each line it receives through a given function
    /// (null: no answer). The lines received are kept; Sent counts them with a semaphore.
    /// </summary>
    public sealed class LoopbackPeer : IDisposable
    {
        private readonly TcpListener _Listener;
        private readonly Func<string, string> _Answer;
        private readonly char _LineEnd;
        private readonly List<string> _Received = new List<string>();
        private TcpClient _Client;

        public readonly Semaphore LinesReceived = new Semaphore(0, int.MaxValue);

        /// <summary>
        /// Listens on the port (0: any free one); throws SocketException if it is taken.
        /// </summary>
        public LoopbackPeer(int port, Func<string, string> answer, char lineEnd = '\n')
        {
            _Answer = answer;
            _LineEnd = lineEnd;
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
        }

        public List<string> Received
        {
            get
            {
                lock (_Received)
                {
                    return new List<string>(_Received);
                }
            }
        }

        /// <summary>
        /// Sends a text to the connected client (a message the device sends by itself).
        /// </summary>
        public void Send(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            _Client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Waits until the given number of further lines has arrived.
        /// </summary>
        public bool WaitForLines(int count, int timeoutMs = 5000)
        {
            for (int i = 0; i < count; i++)
            {
                if (!LinesReceived.WaitOne(timeoutMs))
                {
                    return false;
                }
            }
            return true;
        }

        private void Serve()
        {
            try
            {
                _Client = _Listener.AcceptTcpClient();
                NetworkStream stream = _Client.GetStream();
                StringBuilder pending = new StringBuilder();
                byte[] buffer = new byte[1024];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    int end;
                    while ((end = pending.ToString().IndexOf(_LineEnd)) >= 0)
                    {
                        string line = pending.ToString(0, end).TrimEnd('\r', '\n');
                        pending.Remove(0, end + 1);
                        lock (_Received)
                        {
                            _Received.Add(line);
                        }
                        string answer = _Answer == null ? null : _Answer(line);
                        if (answer != null)
                        {
                            byte[] bytes = Encoding.ASCII.GetBytes(answer);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        LinesReceived.Release();
                    }
                }
            }
            catch (Exception)
            {
                // The test has ended and closed the peer.
            }
        }

        public void Dispose()
        {
            _Listener.Stop();
            if (_Client != null)
            {
                _Client.Close();
            }
        }
    }
}
