using System.Linq;
using LibreHardwareMonitor.Hardware;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.HardwareMonitor;
using Sydefen.DataPackets.HardwareMonitor;
using Sydefen.Definitions.HardwareMonitor;

namespace Component.Tests
{
    /// <summary>
    /// The hardware monitor as the runtime drives it: the sensor list its view sends is published on
    /// the data points (a CPU value with its minimum and maximum, the second drive under its
    /// suffix) and handed on to the views.
    /// </summary>
    [TestFixture]
    public class HardwareMonitorTests
    {
        private static HardwareSensor Sensor(HardwareType hardware, string hardwareName, SensorType type, string name, double value, double min = 0, double max = 0)
        {
            return new HardwareSensor
            {
                HwType = hardware, HwName = hardwareName, HardwareSensorType = type, HardwareSensorName = name,
                dHardwareSensorValue = value, dHardwareSensorMin = min, dHardwareSensorMax = max
            };
        }

        [Test]
        public void PublishesTheSensorsAViewSends()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            HardwareMonitorComponent monitor = ComponentRun.Start(new HardwareMonitorComponent(), facade, views);
            try
            {
                SensorList sensors = new SensorList
                {
                    Sensor(HardwareType.Cpu, "Generic CPU", SensorType.Load, "CPU Total", 42, 5, 97),
                    Sensor(HardwareType.Storage, "sda", SensorType.Load, "Used Space", 10),
                    Sensor(HardwareType.Storage, "sdb", SensorType.Load, "Used Space", 75)
                };
                HardwareMonitorDataPacket packet = new HardwareMonitorDataPacket(monitor.ID) { Action = HwMonitorPacketAction.SERVER_UPDATE, SensorValueList = sensors };

                monitor.DataReceivedFromViewModel(packet);

                Assert.That(Last(facade, "SpOutCPULoadTotal"), Is.EqualTo(42.0));
                Assert.That(Last(facade, "SpOutCPULoadTotalMin"), Is.EqualTo(5.0));
                Assert.That(Last(facade, "SpOutCPULoadTotalMax"), Is.EqualTo(97.0));
                Assert.That(Last(facade, "SpOutHDDName_1"), Is.EqualTo("sdb"));
                Assert.That(Last(facade, "SpOutHDDLoadUsedSpace_1"), Is.EqualTo(75.0));
                Assert.That(Last(facade, "SpOutHDDLoadUsedSpace"), Is.EqualTo(10.0));
                Assert.That(views.Data, Has.Member(packet), "the list handed on to the views");
            }
            finally
            {
                ComponentRun.Stop(monitor);
            }
        }

        private static object Last(RecordingFacade facade, string name)
        {
            return facade.Sent.Where(s => s.Key == name).Select(s => s.Value).LastOrDefault();
        }
    }
}
