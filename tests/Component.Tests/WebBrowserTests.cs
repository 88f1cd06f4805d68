using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.WebBrowser;
using Sydefen.DataPackets;
using Sydefen.Definitions.Webbrowser;

namespace Component.Tests
{
    /// <summary>
    /// The web browser as the runtime drives it: an address on SP_Url makes the views navigate
    /// there, and a page the view loads shows on SP_Loading and comes back on SP_Url.
    /// </summary>
    [TestFixture]
    public class WebBrowserTests
    {
        [Test]
        public void AddressSteersTheViewsAndLoadingIsReported()
        {
            RecordingFacade net = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            WebBrowserComponent browser = ComponentRun.Start(new WebBrowserComponent(), net, views);
            try
            {
                ComponentRun.Receive(browser, "SP_Url", "http://example.invalid/page");
                ComponentRun.Receive(browser, "SP_Back", false);
                ComponentRun.Receive(browser, "SP_Back", true);
                WebBrowserTCDP[] sent = views.Data.OfType<WebBrowserTCDP>().ToArray();
                Assert.That(sent.Length, Is.EqualTo(2));
                Assert.That(sent[0].ActionRequest, Is.EqualTo(WebbrowserToViewCommands.NavigateUrl));
                Assert.That(sent[0].URL, Is.EqualTo("http://example.invalid/page"));
                Assert.That(sent[1].ActionRequest, Is.EqualTo(WebbrowserToViewCommands.Back));

                browser.CommandReceivedFromViewModel(new WebBrowserCommandPacket { ID = browser.ID, Action = WebbrowserToComponentCommands.BeginDocumentLoad });
                Assert.That(net.SentOn("SP_Loading").Last(), Is.EqualTo(true));
                browser.CommandReceivedFromViewModel(new WebBrowserCommandPacket { ID = browser.ID, Action = WebbrowserToComponentCommands.EndDocumentLoad, Parameter = "http://example.invalid/next" });
                Assert.That(net.SentOn("SP_Loading").Last(), Is.EqualTo(false));
                Assert.That(net.SentOn("SP_Url").Single(), Is.EqualTo("http://example.invalid/next"));
            }
            finally
            {
                ComponentRun.Stop(browser);
            }
        }
    }
}
