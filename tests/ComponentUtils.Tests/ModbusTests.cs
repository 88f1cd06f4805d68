using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NModbus;
using NUnit.Framework;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions.Modbus;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Modbus slave of the slave component (a TCP listener on this machine) served to a
    /// Modbus TCP master of the same library over loopback.
    /// </summary>
    [TestFixture]
    public class ModbusTests
    {
        [Test]
        public void TcpMasterReadsAndWritesTheSlavesHoldingRegisters()
        {
            int port = FreePort();
            Connection connection = new Connection
            {
                ConnectionType = ConnectionTypes.TCPUDP,
                IpMode = ModbusModesAll.MasterTCP,
                TcpUdp_IpAddress = "127.0.0.1",
                TcpUdp_Port = (ushort)port,
            };
            ModbusSlaveWrapper slave = new ModbusSlaveWrapper(7, connection, 2000);
            List<ModbusSlaveMessageReceivedEventArgs> writes = new List<ModbusSlaveMessageReceivedEventArgs>();
            slave.OnMessageReceived += args =>
            {
                if (args.storageEventArgsUShort?.Operation == PointOperation.Write)
                    lock (writes) writes.Add(args);
            };
            try
            {
                Assert.That(slave.AddSlaveToNetwork(out string error), Is.True, error);
                Assert.That(slave.WriteHoldingRegister(10, new ushort[] { 1234, 40000 }), Is.True);
                lock (writes) writes.Clear();

                using (TcpClient client = Connect(port))
                using (IModbusMaster master = new ModbusFactory().CreateMaster(client))
                {
                    master.Transport.ReadTimeout = 2000;
                    Assert.That(master.ReadHoldingRegisters(7, 10, 2), Is.EqualTo(new ushort[] { 1234, 40000 }));

                    master.WriteMultipleRegisters(7, 20, new ushort[] { 5, 6, 7 });
                    Assert.That(master.ReadHoldingRegisters(7, 19, 5), Is.EqualTo(new ushort[] { 0, 5, 6, 7, 0 }));
                }

                lock (writes)
                {
                    Assert.That(writes, Has.Count.EqualTo(1));
                    Assert.That(writes[0].slaveId, Is.EqualTo(7));
                    Assert.That(writes[0].target, Is.EqualTo(FunctionTarget.HoldingRegister));
                    Assert.That(writes[0].storageEventArgsUShort.StartingAddress, Is.EqualTo(20));
                }
            }
            finally
            {
                slave.Close();
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The slave network starts listening on its own thread: connect once it accepts.
        /// </summary>
        private static TcpClient Connect(int port)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (true)
            {
                TcpClient client = new TcpClient();
                try
                {
                    client.Connect(IPAddress.Loopback, port);
                    return client;
                }
                catch (SocketException) when (DateTime.Now < end)
                {
                    client.Close();
                    Thread.Sleep(50);
                }
            }
        }
    }
}
