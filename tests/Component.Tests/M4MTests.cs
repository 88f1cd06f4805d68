using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.M4M;
using Sydefen.Definitions.M4M;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The M4M energy meter component as the runtime drives it, reading a meter that the Modbus TCP
    /// peer of M2MTests on this machine stands for: a 64-bit value of the register map (four
    /// registers, high word first) reaches the meter's point of that value.
    /// </summary>
    [TestFixture]
    public class M4MTests
    {
        [Test]
        public void ReadsTheMetersValuesOntoItsPoints()
        {
            using (M2MTests.MeterPeer meter = new M2MTests.MeterPeer())
            {
                // active energy import 0x12345 (0.01 kWh)
                meter.Registers[20482] = 0x0001;
                meter.Registers[20483] = 0x2345;
                RecordingFacade facade = new RecordingFacade();
                Semaphore energy = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Meter#Active energy import [0.01 kWh]" && Convert.ToString(value) == "74565")
                        energy.Release();
                };
                M4MComponent m4m = ComponentRun.Start(new M4MComponent(), facade, configure: c =>
                {
                    M4MChannelList channels = new M4MChannelList();
                    channels.Add("1", new M4MChannel { ID = 1, Name = "Meter", DeviceID = 1 });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { ConnectionType = ConnectionTypes.TCPUDP, TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)meter.Port });
                    ComponentRun.Set(c, "DriverOnOff", true);
                });
                try
                {
                    m4m.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(energy.WaitOne(30000), Is.True, "the active energy import reached its point");
                }
                finally
                {
                    ComponentRun.Stop(m4m);
                }
            }
        }
    }
}
