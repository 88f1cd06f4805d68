using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentUtils.Lightware;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Lightware LW2 (classic ASCII) wrapper against a matrix on this machine: a TCP peer that
    /// answers the serial number request.
    /// </summary>
    [TestFixture]
    public class LightwareTests
    {
        [Test, Timeout(30000)]
        public void AStatusAndTheSerialNumberInOnePacketAreBothRead()
        {
            TcpListener matrix = new TcpListener(IPAddress.Loopback, 0);
            matrix.Start();
            int port = ((IPEndPoint)matrix.LocalEndpoint).Port;
            Thread device = new Thread(() =>
            {
                using (TcpClient client = matrix.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] request = new byte[64];
                    stream.Read(request, 0, request.Length);
                    byte[] answer = Encoding.ASCII.GetBytes("(ALL 2 LU 1 3)\r\nSN12345\r\n");
                    stream.Write(answer, 0, answer.Length);
                    try
                    {
                        while (stream.Read(request, 0, request.Length) > 0)
                        {
                        }
                    }
                    catch
                    {
                    }
                }
            }) { IsBackground = true };
            device.Start();

            LightwareWrapper_LW2 wrapper = new LightwareWrapper_LW2("127.0.0.1", port, 0);
            Dictionary<int, OutputStates> states = null;
            wrapper.OnStatus += (args) => states = args.states;
            try
            {
                bool ok = wrapper.Connect(out string serial, out string error, true);

                Assert.That(ok, Is.True, error);
                Assert.That(serial, Is.EqualTo("SN12345"));
                Assert.That(states, Is.Not.Null);
                Assert.That(states[1].input, Is.EqualTo(2));
                Assert.That(states[2].locked, Is.True);
                Assert.That(states[4].input, Is.EqualTo(3));
            }
            finally
            {
                wrapper.Close();
                matrix.Stop();
            }
        }
    }
}
