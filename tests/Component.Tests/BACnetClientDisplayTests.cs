using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.BACnetClientDisplay;
using Sydefen.DataPackets;
using Sydefen.Definitions.BacNet;

namespace Component.Tests
{
    /// <summary>
    /// The BACnet client display as the runtime drives it: what the BACnet client component sends
    /// reaches the views (what a client sent does not come back to them), and a view's data goes
    /// out as the client's.
    /// </summary>
    [TestFixture]
    public class BACnetClientDisplayTests
    {
        [Test]
        public void ComponentDataReachesTheViewsAndViewDataGoesOutAsTheClients()
        {
            RecordingFacade net = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            BACnetClientDisplayComponent display = ComponentRun.Start(new BACnetClientDisplayComponent(), net, views);
            try
            {
                ComponentRun.Receive(display, "BACnetClient", new BACnetClientToDisplayData { Sender = BACnetClientDataSender.Component, TestText = "AHU 1" });
                ComponentRun.Receive(display, "BACnetClient", new BACnetClientToDisplayData { Sender = BACnetClientDataSender.Client, TestText = "echo" });

                BACnetClientDisplayTCDP shown = views.Data.OfType<BACnetClientDisplayTCDP>().Single();
                Assert.That(shown.Data.TestText, Is.EqualTo("AHU 1"));

                display.DataReceivedFromViewModel(new BACnetClientDisplayTCDP(display.ID) { ClientID = 3 });

                BACnetClientToDisplayData sent = (BACnetClientToDisplayData)net.SentOn("BACnetClient").Single();
                Assert.That(sent.Sender, Is.EqualTo(BACnetClientDataSender.Client));
                Assert.That(sent.ClientID, Is.EqualTo(3));
            }
            finally
            {
                ComponentRun.Stop(display);
            }
        }
    }
}
