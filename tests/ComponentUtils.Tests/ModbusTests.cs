using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions.Modbus;

namespace ComponentUtils.Tests
{
    /// <summary>
    /// The Modbus slave of the slave component (a TCP listener on this machine) served to a
    /// Modbus TCP master of the master components (over the same Modbus library) on loopback.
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

                IPConnection masterConnection = new IPConnection { Ip = "127.0.0.1", Port = port, Mode = ModbusModesAll.TCP, Timeout = 1000 };
                ModbusMasterNModbus master = ModbusMasterNModbus.GetControl(ModbusModesAll.TCP, masterConnection, out int instanceId, out Guid subscriber);
                try
                {
                    Assert.That(OpenWhenListening(master), Is.True);
                    short[] registers = new short[2];
                    Assert.That(master.ReadHoldingRegisters(7, 10, 2, registers), Is.EqualTo(Result.SUCCESS));
                    Assert.That(registers, Is.EqualTo(new short[] { 1234, unchecked((short)40000) }));

                    Assert.That(master.WriteMultipleRegisters(7, 20, 3, new short[] { 5, 6, 7 }), Is.EqualTo(Result.SUCCESS));
                    registers = new short[5];
                    Assert.That(master.ReadHoldingRegisters(7, 19, 5, registers), Is.EqualTo(Result.SUCCESS));
                    Assert.That(registers, Is.EqualTo(new short[] { 0, 5, 6, 7, 0 }));

                    Assert.That(master.ReadHoldingRegisters(8, 10, 1, new short[1]), Is.Not.EqualTo(Result.SUCCESS), "no slave 8 on the network");
                }
                finally
                {
                    master.Close(subscriber);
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

        [Test]
        public void WriteBeforeOpenReportsTheConnectionClosed()
        {
            IPConnection connection = new IPConnection { Ip = "127.0.0.1", Port = FreePort(), Mode = ModbusModesAll.TCP, Timeout = 1000 };
            ModbusMasterNModbus master = ModbusMasterNModbus.GetControl(ModbusModesAll.TCP, connection, out int instanceId, out Guid subscriber);
            try
            {
                Assert.That(master.WriteSingleRegister(1, 10, 5), Is.EqualTo(Result.ISCLOSED));
                Assert.That(master.IsConnected(), Is.False);
            }
            finally
            {
                master.Close(subscriber);
            }
        }

        [Test]
        public void ClosingARefusedDuplicateSlaveKeepsTheFirstOne()
        {
            Connection connection = new Connection
            {
                ConnectionType = ConnectionTypes.TCPUDP,
                IpMode = ModbusModesAll.MasterTCP,
                TcpUdp_IpAddress = "127.0.0.1",
                TcpUdp_Port = (ushort)FreePort(),
            };
            ModbusSlaveWrapper first = new ModbusSlaveWrapper(7, connection, 2000);
            ModbusSlaveWrapper duplicate = new ModbusSlaveWrapper(7, connection, 2000);
            try
            {
                Assert.That(first.AddSlaveToNetwork(out string error), Is.True, error);
                Assert.That(duplicate.AddSlaveToNetwork(out error), Is.False);
                duplicate.Close();
                Assert.That(first.WriteHoldingRegister(10, new ushort[] { 1 }), Is.True);
            }
            finally
            {
                first.Close();
            }
        }

        [Test]
        public void ClientSlaveConnectsOnceItsMasterListens()
        {
            int port = FreePort();
            Connection connection = new Connection
            {
                ConnectionType = ConnectionTypes.TCPUDP,
                IpMode = ModbusModesAll.ClientSlave,
                TcpUdp_IpAddress = "127.0.0.1",
                TcpUdp_Port = (ushort)port,
            };
            Assert.That(() => new ModbusSlaveWrapper(7, connection, 2000).AddSlaveToNetwork(out string refusedError), Throws.InstanceOf<SocketException>(), "no master listens yet");

            TcpListener master = new TcpListener(IPAddress.Loopback, port);
            master.Start();
            ModbusSlaveWrapper slave = new ModbusSlaveWrapper(7, connection, 2000);
            try
            {
                Assert.That(slave.AddSlaveToNetwork(out string error), Is.True, error);
                using (TcpClient accepted = master.AcceptTcpClient())
                {
                    Assert.That(accepted.Connected, Is.True);
                }
            }
            finally
            {
                slave.Close();
                master.Stop();
            }
        }

        [Test]
        public void PackedStringOfOddLengthKeepsItsLastCharacter()
        {
            short[] words = ModbusWrapperHelperFunctions.EncodeValue("abc", ModbusValueTypes.MODBUS_PACKED_STRING);

            // The characters as a read builds them: two per word, high byte first.
            object[] chars = new object[words.Length * 2];
            for (int i = 0; i < words.Length; i++)
            {
                chars[i * 2] = (char)((words[i] & 0xFF00) >> 8);
                chars[i * 2 + 1] = (char)(words[i] & 0x00FF);
            }
            Assert.That(ModbusWrapperHelperFunctions.GetCastedValue(chars, ModbusValueTypes.MODBUS_PACKED_STRING), Is.EqualTo("abc"));
        }

        [Test]
        public void PlainStringForAStringChannelIsKept()
        {
            Assert.That(ModbusWrapperHelperFunctions.GetCastedValue("hello", ModbusValueTypes.MODBUS_STRING), Is.EqualTo("hello"));
        }

        [Test]
        public void Real64ValueKeepsItsDoublePrecision()
        {
            Assert.That(ModbusWrapperHelperFunctions.GetCastedValue(0.1, ModbusValueTypes.MODBUS_REAL64_BA), Is.EqualTo(0.1));
            Assert.That(ModbusWrapperHelperFunctions.GetCastedValue(-1e300, ModbusValueTypes.MODBUS_REAL64_BA), Is.EqualTo(-1e300));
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
        /// The slave network starts listening on its own thread: open once it accepts.
        /// </summary>
        private static bool OpenWhenListening(ModbusMasterNModbus master)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!master.Open(out string info) && DateTime.Now < end)
                Thread.Sleep(50);
            return master.IsConnected();
        }
    }
}
