using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using NUnit.Framework;
using Sydefen.Utils.PowerShade;

namespace Utils.Tests
{
    /// <summary>
    /// 027's PowerShade wrapper against a shade gateway on this machine (UDP): Connect asks the
    /// gateway (index 0) for its serial and reads the 64-bit number from the reply's two halves.
    /// </summary>
    [TestFixture]
    public class PowerShadeTests
    {
        [Test]
        public void ConnectReadsTheGatewaysSerialFromItsReply()
        {
            using (var gateway = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)gateway.Client.LocalEndPoint).Port;
                var answered = Task.Run(() =>
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = gateway.Receive(ref sender);
                    byte[] reply = new byte[128];
                    reply[4] = request[4];          // Op: get serial number
                    reply[5] = request[5];          // Sequence
                    reply[6] = request[6];          // DeviceIndex: the gateway
                    BitConverter.GetBytes(5u).CopyTo(reply, 12);    // SerialNumberLOW
                    BitConverter.GetBytes(1u).CopyTo(reply, 16);    // SerialNumberHIGH
                    // The wrapper opens its wait for the reply just after sending; a gateway
                    // answers over the network, not within the same microsecond.
                    System.Threading.Thread.Sleep(300);
                    gateway.Send(reply, reply.Length, sender);
                    return request;
                });

                using (var wrapper = new PowerShadeWrapper("127.0.0.1", "127.0.0.1", port, 0, 0, null))
                {
                    string serial, error;
                    bool connected = wrapper.Connect(out serial, out error, true);

                    Assert.IsTrue(answered.Wait(10000), "the gateway got no request");
                    byte[] sent = answered.Result;
                    Assert.AreEqual(8, sent.Length, "a query without payload is the 8-byte header");
                    Assert.AreEqual((byte)PowerShadeFrame.ModelPowerShade.UART_UDP_GET_SERIAL_NUMBER, sent[4]);
                    Assert.IsTrue(connected, error);
                    Assert.AreEqual("4294967301", serial);
                }
            }
        }
    }
}
