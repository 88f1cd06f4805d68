using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Utils.EspaXHost;

namespace Utils.Tests
{
    /// <summary>
    /// The ESPA-X client as the ESPA-X host component drives it (Init, later Close), against a
    /// local server that answers every request and sends its system state now and then.
    /// </summary>
    [TestFixture]
    public class EspaXHostWrapperTests
    {
        [Test]
        public void CloseLogsOutWithTheServersAnswer()
        {
            using (EspaXPeer peer = new EspaXPeer())
            {
                Connection con = new Connection { Server = "127.0.0.1", Port = peer.Port, User = "u", Password = "p", Timeout = 5000 };
                EspaXHostWrapper wrapper = new EspaXHostWrapper(con, "Test", "Sydefen SCADA", 60);
                List<string> changes = new List<string>();
                wrapper.OnConnectionChanged += args => { lock (changes) changes.Add(args.info); };
                string error;
                Assert.That(wrapper.Init(out error), Is.True, error);

                wrapper.Close();

                lock (changes)
                {
                    Assert.That(changes, Has.Member("Logout succeed."));
                }
            }
        }

        /// <summary>
        /// Takes one client; answers each REQ.X with RSP.X (same invoke id, code 200), sends its
        /// system state every 200 ms and closes the connection after the logout answer.
        /// </summary>
        private sealed class EspaXPeer : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private uint _number;

            public EspaXPeer()
            {
                _listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            private static bool ReadFully(NetworkStream stream, byte[] buffer, int count)
            {
                int done = 0;
                while (done < count)
                {
                    int n = stream.Read(buffer, done, count - done);
                    if (n <= 0) return false;
                    done += n;
                }
                return true;
            }

            private void Send(NetworkStream stream, string element, string attributes, string children)
            {
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><ESPA-X xmlns=\"http://ns.espa-x.org/espa-x\" version=\"1.00\">" +
                    "<" + element + attributes + "><CP-SESSION>S1</CP-SESSION>" + children + "</" + element + "></ESPA-X>");
                lock (this)
                {
                    int length = body.Length + 10;
                    uint number = _number++;
                    byte[] header = new byte[] { (byte)'E', (byte)'X', 0, 0, (byte)(length >> 8), (byte)length, 0, 0, (byte)(number >> 8), (byte)number };
                    stream.Write(header, 0, header.Length);
                    stream.Write(body, 0, body.Length);
                }
            }

            private void Serve()
            {
                try
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        using (new Timer(_ => { try { Send(stream, "IND.S-STATE", "", ""); } catch (Exception) { } }, null, 200, 200))
                        {
                            byte[] header = new byte[10];
                            while (ReadFully(stream, header, 10))
                            {
                                byte[] body = new byte[(header[4] << 8 | header[5]) - 10];
                                if (!ReadFully(stream, body, body.Length)) return;
                                Match request = Regex.Match(Encoding.UTF8.GetString(body), "<REQ\\.([A-Z-]+) invokeID=\"(\\d+)\"");
                                Send(stream, "RSP." + request.Groups[1].Value, " invokeID=\"" + request.Groups[2].Value + "\"", "<CP-RESPCODE>200</CP-RESPCODE>");
                                if (request.Groups[1].Value == "LOGOUT") return;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            public void Dispose()
            {
                _listener.Stop();
            }
        }
    }
}
