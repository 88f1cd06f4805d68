using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SystemInfo;

namespace Component.Tests
{
    /// <summary>
    /// The system info as the runtime drives it: switched on, it reports the machine's memory
    /// (total, used and free in MiB, the used share) and the server process's uptime each second,
    /// for the outputs that are on a net.
    /// </summary>
    [TestFixture]
    public class SystemInfoTests
    {
        [Test]
        public void TheMachinesMemoryIsReported()
        {
            RecordingFacade facade = new RecordingFacade();
            SystemInfoComponent info = ComponentRun.Start(new SystemInfoComponent(), facade, configure: c => c.SetValue("DriverOnOff", true));
            try
            {
                // Only outputs on a net are measured and sent.
                info.SharedProperties.GetSharedPropertyByInternalName("MemTotal").NETID = 1;
                info.SharedProperties.GetSharedPropertyByInternalName("UptimeSeconds").NETID = 2;
                info.SendValuesAfterAllComponentsAreTurnedOn();
                Stopwatch watch = Stopwatch.StartNew();
                while ((facade.SentOn("MemTotal").Count == 0 || facade.SentOn("UptimeSeconds").Count == 0) && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(200);
                }
                int total = Convert.ToInt32(facade.SentOn("MemTotal").Last());
                int used = Convert.ToInt32(facade.SentOn("MemUsed").Last());
                int free = Convert.ToInt32(facade.SentOn("MemFree").Last());
                Assert.That(total, Is.GreaterThan(0));
                Assert.That(used + free, Is.EqualTo(total));
                Assert.That(Convert.ToDouble(facade.SentOn("MemUsedPercentage").Last()), Is.InRange(0.0, 100.0));
                Assert.That(facade.SentOn("UptimeSeconds"), Is.Not.Empty);
            }
            finally
            {
                ComponentRun.Stop(info);
            }
        }

        [Test]
        public void ReportingGoesOnWhenTheCpuWindowChangesAfterTheDriverWasSwitchedOnByItsDataPoint()
        {
            RecordingFacade facade = new RecordingFacade();
            SystemInfoComponent info = ComponentRun.Start(new SystemInfoComponent(), facade, configure: c => c.SetValue("DriverOnOff", false));
            try
            {
                info.SharedProperties.GetSharedPropertyByInternalName("UptimeSeconds").NETID = 2;
                info.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Receive(info, "Sp_DriverOnOff", true);
                Stopwatch watch = Stopwatch.StartNew();
                while (facade.SentOn("UptimeSeconds").Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(200);
                }
                Assert.That(facade.SentOn("UptimeSeconds"), Is.Not.Empty);

                ComponentRun.Set(info, "CpuWindow", 5);
                int before = facade.SentOn("UptimeSeconds").Count;
                watch.Restart();
                while (facade.SentOn("UptimeSeconds").Count == before && watch.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Thread.Sleep(200);
                }
                Assert.That(facade.SentOn("UptimeSeconds").Count, Is.GreaterThan(before));
            }
            finally
            {
                ComponentRun.Stop(info);
            }
        }
    }
}
