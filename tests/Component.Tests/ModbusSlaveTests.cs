using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ModbusSlave;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The Modbus slave component as the runtime drives it, serving a Modbus TCP master of the
    /// project's Modbus library on loopback: a value the component receives on a channel is read
    /// by the master from the channel's holding register, and a register the master writes comes
    /// out on its channel's point.
    /// </summary>
    [TestFixture]
    public class ModbusSlaveTests
    {
        [Test]
        public void ServesAReceivedValueAndSendsAValueTheMasterWrites()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            RecordingFacade facade = new RecordingFacade();
            Semaphore connected = new Semaphore(0, 1000);
            Semaphore setpoint = new Semaphore(0, 1000);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Connected" && Convert.ToString(value) == "True")
                    connected.Release();
                if (name == "Setpoint" && Convert.ToString(value) == "77")
                    setpoint.Release();
            };
            ModbusSlaveComponent slave = ComponentRun.Start(new ModbusSlaveComponent(), facade, configure: c =>
            {
                ModbusSlaveChannelList channels = new ModbusSlaveChannelList();
                channels.Add("1", new ModbusSlaveChannel
                {
                    ID = 1, Name = "Level", RegisterType = RegisterType.HoldingRegister, AccessType = AccessType.ReadWrite,
                    Address = 10, Count = 1, ValueType = ModbusValueTypes.UInt16
                });
                channels.Add("2", new ModbusSlaveChannel
                {
                    ID = 2, Name = "Setpoint", RegisterType = RegisterType.HoldingRegister, AccessType = AccessType.ReadWrite,
                    Address = 11, Count = 1, ValueType = ModbusValueTypes.UInt16
                });
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "Connection", new Connection
                {
                    ConnectionType = ConnectionTypes.TCPUDP, IpMode = ModbusModesAll.MasterTCP,
                    TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)port
                });
                ComponentRun.Set(c, "DeviceId", (byte)3);
                ComponentRun.Set(c, "DriverOnOff", true);
            });
            try
            {
                slave.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(connected.WaitOne(15000), Is.True, "the slave listens");
                ComponentRun.Receive(slave, "Level", 4321);

                IPConnection masterConnection = new IPConnection { Ip = "127.0.0.1", Port = port, Mode = ModbusModesAll.TCP, Timeout = 2000 };
                ModbusMasterNModbus master = ModbusMasterNModbus.GetControl(ModbusModesAll.TCP, masterConnection, out int instanceId, out Guid subscriber);
                try
                {
                    DateTime end = DateTime.Now.AddSeconds(60);
                    while (!master.Open(out string info) && DateTime.Now < end)
                        Thread.Sleep(50);
                    short[] registers = new short[1];
                    Assert.That(master.ReadHoldingRegisters(3, 10, 1, registers), Is.EqualTo(Result.SUCCESS));
                    Assert.That(registers[0], Is.EqualTo(4321));

                    Assert.That(master.WriteMultipleRegisters(3, 11, 1, new short[] { 77 }), Is.EqualTo(Result.SUCCESS));
                    Assert.That(setpoint.WaitOne(15000), Is.True, "register 11 written by the master sent on Setpoint");
                }
                finally
                {
                    master.Close(subscriber);
                }
            }
            finally
            {
                ComponentRun.Stop(slave);
            }
        }

        private static ModbusSlaveComponent StartSlave(RecordingFacade facade, int port, ModbusSlaveChannel channel)
        {
            return ComponentRun.Start(new ModbusSlaveComponent(), facade, configure: c =>
            {
                ModbusSlaveChannelList channels = new ModbusSlaveChannelList();
                channels.Add("1", channel);
                ComponentRun.Set(c, "Channels", channels);
                ComponentRun.Set(c, "Connection", new Connection
                {
                    ConnectionType = ConnectionTypes.TCPUDP, IpMode = ModbusModesAll.MasterTCP,
                    TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)port
                });
                ComponentRun.Set(c, "DeviceId", (byte)3);
                ComponentRun.Set(c, "DriverOnOff", true);
            });
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static Semaphore Connected(RecordingFacade facade)
        {
            Semaphore connected = new Semaphore(0, 1000);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Connected" && Convert.ToString(value) == "True")
                    connected.Release();
            };
            return connected;
        }

        private static ModbusMasterNModbus OpenMaster(int port, out Guid subscriber)
        {
            IPConnection masterConnection = new IPConnection { Ip = "127.0.0.1", Port = port, Mode = ModbusModesAll.TCP, Timeout = 2000 };
            ModbusMasterNModbus master = ModbusMasterNModbus.GetControl(ModbusModesAll.TCP, masterConnection, out int instanceId, out subscriber);
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!master.Open(out string info) && DateTime.Now < end)
                Thread.Sleep(50);
            return master;
        }

        [Test]
        public void AStringOfOddLengthKeepsItsLastCharacter()
        {
            int port = FreePort();
            RecordingFacade facade = new RecordingFacade();
            Semaphore connected = Connected(facade);
            ModbusSlaveComponent slave = StartSlave(facade, port, new ModbusSlaveChannel
            {
                ID = 1, Name = "Label", RegisterType = RegisterType.HoldingRegister, AccessType = AccessType.ReadWrite,
                Address = 20, Count = 2, ValueType = ModbusValueTypes.AsciiChars
            });
            try
            {
                slave.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(connected.WaitOne(15000), Is.True, "the slave listens");
                ComponentRun.Receive(slave, "Label", "abc");

                ModbusMasterNModbus master = OpenMaster(port, out Guid subscriber);
                try
                {
                    // Each register holds two characters, the second one in its high byte.
                    short[] registers = new short[2];
                    Assert.That(master.ReadHoldingRegisters(3, 20, 2, registers), Is.EqualTo(Result.SUCCESS));
                    Assert.That(registers, Is.EqualTo(new short[] { 0x6261, 0x0063 }));
                }
                finally
                {
                    master.Close(subscriber);
                }
            }
            finally
            {
                ComponentRun.Stop(slave);
            }
        }

        [Test]
        public void ABitSetOnARegisterTheMasterWroteKeepsItsOtherBits()
        {
            int port = FreePort();
            RecordingFacade facade = new RecordingFacade();
            Semaphore connected = Connected(facade);
            Semaphore bit0 = new Semaphore(0, 1000);
            facade.ValueSent += (name, value) =>
            {
                if (name == "Flags.0" && Convert.ToString(value) == "True")
                    bit0.Release();
            };
            ModbusSlaveComponent slave = StartSlave(facade, port, new ModbusSlaveChannel
            {
                ID = 1, Name = "Flags", RegisterType = RegisterType.HoldingRegister, AccessType = AccessType.ReadWrite,
                Address = 30, Count = 1, ValueType = ModbusValueTypes.Int16, BitAccess = true
            });
            try
            {
                slave.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(connected.WaitOne(15000), Is.True, "the slave listens");

                ModbusMasterNModbus master = OpenMaster(port, out Guid subscriber);
                try
                {
                    Assert.That(master.WriteMultipleRegisters(3, 30, 1, new short[] { 1 }), Is.EqualTo(Result.SUCCESS));
                    Assert.That(bit0.WaitOne(15000), Is.True, "bit 0 of register 30 written by the master sent on Flags.0");

                    ComponentRun.Receive(slave, "Flags.3", true);

                    short[] registers = new short[1];
                    Assert.That(master.ReadHoldingRegisters(3, 30, 1, registers), Is.EqualTo(Result.SUCCESS));
                    Assert.That(registers[0], Is.EqualTo(9));
                }
                finally
                {
                    master.Close(subscriber);
                }
            }
            finally
            {
                ComponentRun.Stop(slave);
            }
        }

        [Test]
        public void AChannelRenamedToTheNameOfADeletedChannelKeepsItsPoints()
        {
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed points off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = net;
            ModbusSlaveChannelList channels = new ModbusSlaveChannelList();
            channels.Add("1", new ModbusSlaveChannel { ID = 1, Name = "Level", Address = 10, Count = 2, ValueType = ModbusValueTypes.UInt16 });
            channels.Add("2", new ModbusSlaveChannel { ID = 2, Name = "Setpoint", Address = 20, Count = 2, ValueType = ModbusValueTypes.UInt16 });
            ModbusSlaveComponent slave = ComponentRun.Start(new ModbusSlaveComponent(), net, configure: c => ComponentRun.Set(c, "Channels", channels));
            try
            {
                var setpoint1 = slave.SharedProperties.GetSharedPropertyByInternalName("Setpoint[1]").SPID;
                var setpoint2 = slave.SharedProperties.GetSharedPropertyByInternalName("Setpoint[2]").SPID;

                // Level is deleted and Setpoint takes its name in the same edit.
                ModbusSlaveChannelList edited = new ModbusSlaveChannelList();
                edited.Add("2", new ModbusSlaveChannel { ID = 2, Name = "Level", Address = 20, Count = 2, ValueType = ModbusValueTypes.UInt16 });
                ComponentRun.Set(slave, "Channels", edited);

                Assert.That(slave.SharedProperties.GetSharedPropertyByInternalName("Level[1]")?.SPID, Is.EqualTo(setpoint1));
                Assert.That(slave.SharedProperties.GetSharedPropertyByInternalName("Level[2]")?.SPID, Is.EqualTo(setpoint2));
                Assert.That(slave.SharedProperties.GetSharedPropertyByInternalName("Setpoint[1]"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(slave);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
        }

        [Test]
        public void ARenamedSingleValueChannelKeepsItsPointUnderTheNewName()
        {
            RecordingFacade net = new RecordingFacade();
            ModbusSlaveChannelList channels = new ModbusSlaveChannelList();
            channels.Add("1", new ModbusSlaveChannel { ID = 1, Name = "Level", Address = 10, Count = 1, ValueType = ModbusValueTypes.UInt16 });
            ModbusSlaveComponent slave = ComponentRun.Start(new ModbusSlaveComponent(), net, configure: c => ComponentRun.Set(c, "Channels", channels));
            try
            {
                var level = slave.SharedProperties.GetSharedPropertyByInternalName("Level").SPID;

                ModbusSlaveChannelList edited = new ModbusSlaveChannelList();
                edited.Add("1", new ModbusSlaveChannel { ID = 1, Name = "Height", Address = 10, Count = 1, ValueType = ModbusValueTypes.UInt16 });
                ComponentRun.Set(slave, "Channels", edited);

                Assert.That(slave.SharedProperties.GetSharedPropertyByInternalName("Height")?.SPID, Is.EqualTo(level));
                Assert.That(slave.SharedProperties.GetSharedPropertyByInternalName("Level"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(slave);
            }
        }
    }
}
