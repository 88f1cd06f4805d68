using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentUtils.DenonHeos;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The HEOS wrapper against a device on this machine that answers each command line at once
    /// with its JSON reply.
    /// </summary>
    [TestFixture]
    public class DenonHeosTests
    {
        [Test]
        public void AReplyThatComesBeforeTheSendReturnsIsTaken()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            int port = ((IPEndPoint)device.LocalEndpoint).Port;
            new Thread(() =>
            {
                using (TcpClient client = device.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string command = line.Replace("heos://", "").Split('?')[0];
                        writer.Write("{\"heos\":{\"command\":\"" + command + "\",\"result\":\"success\",\"message\":\"\"}}\r\n");
                    }
                }
            }) { IsBackground = true }.Start();

            DenonHeosWrapper heos = new DenonHeosWrapper("127.0.0.1", port, 2000, "", "", 0);
            // Whoever logs the sent lines holds the sender a moment, as the device answers.
            heos.OnMessageSent += args => Thread.Sleep(500);
            try
            {
                Assert.That(heos.Open(out string message), Is.True, message);
            }
            finally
            {
                heos.Close();
                device.Stop();
            }
        }
    }
}
