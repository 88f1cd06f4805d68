using NUnit.Framework;
using Sydefen.ComponentProvider.Components.EspaMaster;

namespace Component.Tests
{
    /// <summary>
    /// The ESPA 4.4.4 master as the runtime drives it, without a serial port here: what its
    /// Active data point and settings do to the link.
    /// </summary>
    [TestFixture]
    public class EspaMasterTests
    {
        [Test]
        public void ActiveOpensTheLinkAfterAutostartIsSwitchedOnAtRuntime()
        {
            RecordingFacade facade = new RecordingFacade();
            EspaMasterComponent espa = ComponentRun.Start(new EspaMasterComponent(), facade);
            try
            {
                ComponentRun.Set(espa, "Autostart", true);
                ComponentRun.Receive(espa, "Active", true);
                // No port is set, so the open is tried and reported as failed.
                Assert.That(HttpListenerTests.WaitFor(() => facade.SentOn("DebugError").Count > 0), Is.True, "link opened");
            }
            finally
            {
                ComponentRun.Stop(espa);
            }
        }
    }
}
