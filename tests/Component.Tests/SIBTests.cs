using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SIB;

namespace Component.Tests
{
    /// <summary>
    /// The SIB component as the runtime drives it, with no COM port set: the reconnect timer keeps
    /// trying after the driver is started again on its DriverOnOff input.
    /// </summary>
    [TestFixture]
    public class SIBTests
    {
        [Test]
        public void TheReconnectTimerKeepsTryingAfterTheDriverIsStartedAgain()
        {
            RecordingFacade facade = new RecordingFacade();
            SIBComponent sib = ComponentRun.Start(new SIBComponent(), facade, configure: c => ComponentRun.Set(c, "Active", true));
            try
            {
                sib.SendValuesAfterAllComponentsAreTurnedOn();
                ComponentRun.Set(sib, "Active", false);
                ComponentRun.Receive(sib, "DriverOnOff", true);
                int before = facade.SentOn("ConnectionState").Count;

                // Each reconnect attempt, every 10 s, closes the connection (false on
                // ConnectionState) before the empty port fails to open, so a second false comes
                // only from a timer that re-armed after its first tick.
                DateTime end = DateTime.Now.AddSeconds(30);
                while (facade.SentOn("ConnectionState").Skip(before).Count(v => false.Equals(v)) < 2 && DateTime.Now < end)
                {
                    Thread.Sleep(100);
                }

                Assert.That(facade.SentOn("ConnectionState").Skip(before).Count(v => false.Equals(v)), Is.GreaterThanOrEqualTo(2));
            }
            finally
            {
                ComponentRun.Stop(sib);
            }
        }
    }
}
