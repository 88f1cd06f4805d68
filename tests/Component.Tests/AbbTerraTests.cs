using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The ABB Terra charger component started by the runtime against a charger peer on loopback
    /// UDP (127.0.0.2) that answers each datagram at its own port on the sender's address.
    /// </summary>
    [TestFixture]
    public class AbbTerraTests
    {
        [Test]
        public void ConnectsToAChargerThatAnswersItsIdentify()
        {
            UdpClient charger = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0));
            int port = ((IPEndPoint)charger.Client.LocalEndPoint).Port;
            string first = null;
            Thread peer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        string command = Encoding.ASCII.GetString(charger.Receive(ref from));
                        first = first ?? command;
                        byte[] answer = Encoding.ASCII.GetBytes("TCH-OK :done");
                        charger.Send(answer, answer.Length, new IPEndPoint(from.Address, port));
                    }
                }
                catch (SocketException)
                {
                    // closed at the end of the test
                }
                catch (ObjectDisposedException)
                {
                }
            });
            peer.IsBackground = true;
            peer.Start();
            try
            {
                using (SolutionRun run = new SolutionRun())
                {
                    PPCID id = run.Add(new AbbTerraTypeInfo(), "RemoteIpAddress", "127.0.0.2", "RemotePort", port, "DriverOnOff", true);
                    run.Start();
                    SharedProperty debug = SolutionRun.Get(id).SharedProperties.GetSharedPropertyByInternalName("Debug");
                    SharedProperty state = SolutionRun.Get(id).SharedProperties.GetSharedPropertyByInternalName("DriverState");

                    Assert.That(HttpListenerTests.WaitFor(() => Equals(state.LastValue, true)), Is.True, "connected: " + debug.LastValue);
                    Assert.That(first, Is.EqualTo("i"));
                }
            }
            finally
            {
                charger.Close();
            }
        }
    }
}
