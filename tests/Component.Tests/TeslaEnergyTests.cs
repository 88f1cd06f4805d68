using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.TeslaEnergy;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.TeslaEnergy;

namespace Component.Tests
{
    /// <summary>
    /// The Tesla energy gateway reader as the runtime drives it: a gateway configured in the
    /// editor (its Modbus unit), the driver on, the gateway's registers read over Modbus TCP from
    /// a Modbus slave on this machine (the project's own slave) and sent on the channel's outputs.
    /// </summary>
    [TestFixture]
    public class TeslaEnergyTests
    {
        [Test]
        public void GatewayRegistersAreReadAndSentOnTheChannelsOutputs()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Connection slaveConnection = new Connection
            {
                ConnectionType = ConnectionTypes.TCPUDP,
                IpMode = ModbusModesAll.MasterTCP,
                TcpUdp_IpAddress = "127.0.0.1",
                TcpUdp_Port = (ushort)port,
            };
            ModbusSlaveWrapper gateway = new ModbusSlaveWrapper(1, slaveConnection, 2000);
            Assert.That(gateway.AddSlaveToNetwork(out string error), Is.True, error);
            // Protocol version 3 and 2 blocks, then the firmware version as text ("1.2").
            Assert.That(gateway.WriteHoldingRegister(100, new ushort[] { 3, 2, 0x312E, 0x3200 }), Is.True);

            RecordingFacade facade = new RecordingFacade();
            Semaphore blockRead = new Semaphore(0, 1000);
            facade.ValueSent += (name, value) => { if (name == "PW#_Config_NumBlocks") blockRead.Release(); };
            TeslaEnergyChannelList channels = new TeslaEnergyChannelList();
            channels.Add("PW", new TeslaEnergyChannel { Name = "PW", DeviceID = 1 });
            TeslaEnergyComponent reader = ComponentRun.Start(new TeslaEnergyComponent(), facade, configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("Connection", new Connection
                {
                    ConnectionType = ConnectionTypes.TCPUDP,
                    IpMode = ModbusModesAll.TCP,
                    TcpUdp_IpAddress = "127.0.0.1",
                    TcpUdp_Port = (ushort)port,
                });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                reader.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(blockRead.WaitOne(20000), Is.True, "configuration block read: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(facade.SentOn("PW#_Config_ProtocolVersion")[0], Is.EqualTo((ushort)3));
                Assert.That(facade.SentOn("PW#_Config_NumBlocks")[0], Is.EqualTo((ushort)2));
            }
            finally
            {
                ComponentRun.Stop(reader);
                gateway.Close();
            }
        }

        [Test]
        public void ANegativeBatteryPowerIsSentAsANegativeNumber()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Connection slaveConnection = new Connection
            {
                ConnectionType = ConnectionTypes.TCPUDP,
                IpMode = ModbusModesAll.MasterTCP,
                TcpUdp_IpAddress = "127.0.0.1",
                TcpUdp_Port = (ushort)port,
            };
            ModbusSlaveWrapper gateway = new ModbusSlaveWrapper(1, slaveConnection, 2000);
            Assert.That(gateway.AddSlaveToNetwork(out string error), Is.True, error);
            // The battery charges with 1000 W: -1000 as two words, high word first.
            Assert.That(gateway.WriteHoldingRegister(300, new ushort[] { 0xFFFF, 0xFC18 }), Is.True);

            RecordingFacade facade = new RecordingFacade();
            Semaphore powerRead = new Semaphore(0, 1000);
            facade.ValueSent += (name, value) => { if (name == "PW#_BatteryMeter_Power3PH") powerRead.Release(); };
            TeslaEnergyChannelList channels = new TeslaEnergyChannelList();
            channels.Add("PW", new TeslaEnergyChannel { Name = "PW", DeviceID = 1 });
            TeslaEnergyComponent reader = ComponentRun.Start(new TeslaEnergyComponent(), facade, configure: c =>
            {
                c.SetValue("Channels", channels);
                c.SetValue("Connection", new Connection
                {
                    ConnectionType = ConnectionTypes.TCPUDP,
                    IpMode = ModbusModesAll.TCP,
                    TcpUdp_IpAddress = "127.0.0.1",
                    TcpUdp_Port = (ushort)port,
                });
                c.SetValue("DriverOnOff", true);
            });
            try
            {
                reader.SendValuesAfterAllComponentsAreTurnedOn();

                Assert.That(powerRead.WaitOne(20000), Is.True, "battery meter block read: " + string.Join(" | ", facade.SentOn("Debug")));
                Assert.That(Convert.ToInt64(facade.SentOn("PW#_BatteryMeter_Power3PH")[0]), Is.EqualTo(-1000));
            }
            finally
            {
                ComponentRun.Stop(reader);
                gateway.Close();
            }
        }
    }
}
