using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Sydefen.ComponentUtils.IEC60870;
using Sydefen.Definitions.IEC60870Server;
using CauseOfTransmission = lib60870.CS101.CauseOfTransmission;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The IEC 60870-5-104 slave on a free port of this machine: information objects queued for
    /// the master.
    /// </summary>
    [TestFixture]
    public class IEC60870Tests
    {
        [Test]
        public void ADoublePointHeldAsAByteIsQueued()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Connection connection = new Connection { Subtype = IEC60870SubType.Slave104, st104_LocalIp = "127.0.0.1", st104_Port = port };

            using (IEC60870_SlaveWrapper slave = new IEC60870_SlaveWrapper(connection, new ChannelList()))
            {
                Assert.That(slave.Init(out string error), Is.True, error);
                InformationObjectInfo info = new InformationObjectInfo { ioa = 100, typeId = TypeID.M_DP_NA_1, value = (byte)2 };

                Assert.DoesNotThrow(() => slave.EnqueueObject(info, CauseOfTransmission.SPONTANEOUS));
            }
        }
    }
}
