using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.Utils.FTP;

namespace Utils.Tests
{
    /// <summary>
    /// The FTP client facade with its plain FTP client, against a local FTP server.
    /// </summary>
    [TestFixture]
    public class FtpClientTests
    {
        [Test]
        public void ADownloadReportsItsProgressInPercent()
        {
            byte[] content = new byte[1024 * 1024];
            new Random(1).NextBytes(content);
            using (FtpPeer peer = new FtpPeer(content))
            {
                FtpClient client = new FtpClient(ClientType.FluentFtpNoEncryption, "127.0.0.1", peer.Port, "u", "p");
                List<int> percents = new List<int>();
                client.OnDownloadStateChanged += args => percents.Add(args.percentDone);
                byte[] data;
                bool connectionError;
                string error;

                Assert.That(client.DownloadFileToMemory("", "/meter.csv", out data, out connectionError, out error), Is.True, error);
                client.Disconnect();

                Assert.That(data, Is.EqualTo(content));
                // The first report comes after the first block of 64 KiB of this 1 MiB file.
                Assert.That(percents[0], Is.LessThan(10));
                Assert.That(percents[percents.Count - 1], Is.EqualTo(100));
            }
        }

        /// <summary>
        /// Logs anyone in and serves one file's content for every name (SIZE and RETR over a
        /// passive data connection).
        /// </summary>
        private sealed class FtpPeer : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly byte[] _content;

            public FtpPeer(byte[] content)
            {
                _content = content;
                _listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            private void Serve()
            {
                TcpListener data = null;
                try
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        Action<string> reply = text => { byte[] b = Encoding.ASCII.GetBytes(text + "\r\n"); stream.Write(b, 0, b.Length); };
                        reply("220 ready");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            switch (line.Split(' ')[0].ToUpperInvariant())
                            {
                                case "USER": reply("331 password"); break;
                                case "PASS": reply("230 logged in"); break;
                                case "SIZE": reply("213 " + _content.Length); break;
                                case "EPSV":
                                    data = new TcpListener(IPAddress.Loopback, 0);
                                    data.Start();
                                    reply("229 passive (|||" + ((IPEndPoint)data.LocalEndpoint).Port + "|)");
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
}
