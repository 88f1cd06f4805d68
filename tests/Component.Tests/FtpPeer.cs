using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Component.Tests
{
    /// <summary>
    /// A small FTP server on a free port: logs anyone in, takes every folder as existing,
    /// keeps what is stored and serves the given content for every file name, or none
    /// (passive data connections, EPSV or PASV).
    /// </summary>
    public sealed class FtpPeer : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Thread _thread;
        public readonly List<KeyValuePair<string, byte[]>> Stored = new List<KeyValuePair<string, byte[]>>();

        private readonly byte[] _content;

        public FtpPeer(byte[] content = null)
        {
            _content = content;
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Session(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Session(TcpClient client)
        {
            TcpListener data = null;
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    Action<string> reply = text => { byte[] b = Encoding.ASCII.GetBytes(text + "\r\n"); stream.Write(b, 0, b.Length); };
                    reply("220 ready");
                    string cwd = "/";
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        string arg = line.Length > verb.Length ? line.Substring(verb.Length + 1) : string.Empty;
                        switch (verb)
                        {
                            case "USER": reply("331 password"); break;
                            case "PASS": reply("230 logged in"); break;
                            case "PWD": reply("257 \"" + cwd + "\""); break;
                            case "CWD": cwd = arg; reply("250 ok"); break;
                            case "MKD": reply("257 created"); break;
                            case "SIZE": reply(_content == null ? "550 no file" : "213 " + _content.Length); break;
                            case "EPSV":
                            case "PASV":
                                data = new TcpListener(IPAddress.Loopback, 0);
                                data.Start();
                                int port = ((IPEndPoint)data.LocalEndpoint).Port;
                                reply(verb == "EPSV" ? "229 passive (|||" + port + "|)" : "227 passive (127,0,0,1," + (port / 256) + "," + (port % 256) + ")");
                                break;
                            case "STOR":
                                reply("150 send");
                                using (TcpClient dataClient = data.AcceptTcpClient())
                                using (MemoryStream received = new MemoryStream())
                                {
                                    dataClient.GetStream().CopyTo(received);
                                    lock (Stored)
                                    {
                                        Stored.Add(new KeyValuePair<string, byte[]>(arg, received.ToArray()));
                                    }
                                }
                                data.Stop();
                                reply("226 stored");
                                break;
                            case "RETR":
                                reply("150 sending");
                                using (TcpClient dataClient = data.AcceptTcpClient())
                                {
                                    dataClient.GetStream().Write(_content, 0, _content.Length);
                                }
                                data.Stop();
                                reply("226 sent");
                                break;
                            case "QUIT": reply("221 bye"); return;
                            default: reply("200 ok"); break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                data?.Stop();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
