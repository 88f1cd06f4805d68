using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CMS;
using Sydefen.Definitions.CMS;
using Sydefen.Definitions.Modbus;

namespace Component.Tests
{
    /// <summary>
    /// The CMS circuit monitor component as the runtime drives it, reading a control unit that a
    /// Modbus TCP slave on this machine stands for: a sensor's current (hundredths of an ampere in
    /// its register) reaches the channel's current point, its power at the phase voltage and its
    /// upper limit signal.
    /// </summary>
    [TestFixture]
    public class CMSTests
    {
        [Test]
        public void ReadsASensorsCurrentWithItsPowerAndLimit()
        {
            using (M2MTests.MeterPeer unit = new M2MTests.MeterPeer())
            {
                // TRMS current of sensor 2: 12.34 A
                unit.Registers[(int)CMS_Offsets.Rms + 1] = 1234;
                RecordingFacade facade = new RecordingFacade();
                Semaphore current = new Semaphore(0, 1000);
                Semaphore power = new Semaphore(0, 1000);
                Semaphore upperLimit = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Oven_Current [A]" && value is double && (double)value == 12.34)
                    {
                        current.Release();
                    }
                    if (name == "Oven_Power [W]" && value is double && (double)value == 2838.2)
                    {
                        power.Release();
                    }
                    if (name == "Oven_UpperLimit" && value is bool && (bool)value)
                    {
                        upperLimit.Release();
                    }
                };
                CMSComponent cms = ComponentRun.Start(new CMSComponent(), facade, configure: c =>
                {
                    CMSChannelList channels = new CMSChannelList();
                    channels.Add("1", new CMSChannel { ID = 1, Name = "Oven", DeviceID = 1, SensorID = 2, Type = CurrentTypes.Trms, PowerLineType = PowerLineType.L1, UpperLimit = 10 });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { ConnectionType = ConnectionTypes.TCPUDP, TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)unit.Port });
                    ComponentRun.Set(c, "Autostart", true);
                });
                try
                {
                    cms.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(current.WaitOne(30000), Is.True, "the sensor's current reached its point");
                    Assert.That(power.WaitOne(30000), Is.True, "the power at 230 V reached its point");
                    Assert.That(upperLimit.WaitOne(30000), Is.True, "the upper limit was reported");
                }
                finally
                {
                    ComponentRun.Stop(cms);
                }
            }
        }

        [Test]
        public void ReadsASensorsCurrentWhileTheFirstSensorReportsAnError()
        {
            using (M2MTests.MeterPeer unit = new M2MTests.MeterPeer())
            {
                // Sensor 1 answers "sensor id error" (0x7FFF), sensor 2 carries 12.34 A
                unit.Registers[(int)CMS_Offsets.Rms] = 0x7FFF;
                unit.Registers[(int)CMS_Offsets.Rms + 1] = 1234;
                RecordingFacade facade = new RecordingFacade();
                Semaphore current = new Semaphore(0, 1000);
                facade.ValueSent += (name, value) =>
                {
                    if (name == "Oven_Current [A]" && value is double && (double)value == 12.34)
                    {
                        current.Release();
                    }
                };
                CMSComponent cms = ComponentRun.Start(new CMSComponent(), facade, configure: c =>
                {
                    CMSChannelList channels = new CMSChannelList();
                    channels.Add("1", new CMSChannel { ID = 1, Name = "Oven", DeviceID = 1, SensorID = 2, Type = CurrentTypes.Trms, PowerLineType = PowerLineType.L1 });
                    ComponentRun.Set(c, "Channels", channels);
                    ComponentRun.Set(c, "Connection", new Connection { ConnectionType = ConnectionTypes.TCPUDP, TcpUdp_IpAddress = "127.0.0.1", TcpUdp_Port = (ushort)unit.Port });
                    ComponentRun.Set(c, "Autostart", true);
                });
                try
                {
                    cms.SendValuesAfterAllComponentsAreTurnedOn();
                    Assert.That(current.WaitOne(30000), Is.True, "sensor 2's current reached its point");
                }
                finally
                {
                    ComponentRun.Stop(cms);
                }
            }
        }
    }
}
