using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.MarqueeText;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MarqueeText;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The marquee text as the runtime drives it: text and direction received on its shared
    /// properties go to its views; a text edited in a view goes out on "Text".
    /// </summary>
    [TestFixture]
    public class MarqueeTextTests
    {
        [Test]
        public void TextAndDirectionReceivedAreShownAndViewEditsAreSent()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            MarqueeTextComponent marquee = new MarqueeTextComponent();
            marquee.ID = new PPCID(1, 2, 8);
            marquee.CommunicationFacade = facade;
            marquee.RTValueStore = new MemoryRTValueStore();
            marquee.ViewCommunication = views;
            marquee.InitStaticProperties();
            marquee.AfterLoad();
            marquee.TurnOn();
            try
            {
                marquee.SharedProperties.GetSharedPropertyByInternalName("Text").ReceiveValue("Welcome", DateTime.Now);
                // Direction codes 1 to 4: left, right, up, down.
                marquee.SharedProperties.GetSharedPropertyByInternalName("Direction").ReceiveValue(4, DateTime.Now);

                MarqueeTextTCDP shown = (MarqueeTextTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.Data.Text, Is.EqualTo("Welcome"));
                Assert.That(shown.Data.Direction, Is.EqualTo(Directions.Down));

                MarqueeTextTCDP edited = new MarqueeTextTCDP(marquee.ID);
                edited.Data.Text = "Closed";
                edited.Data.Speed = 5;
                marquee.DataReceivedFromViewModel(edited);
                Assert.That(facade.SentOn("Text"), Is.EqualTo(new object[] { "Closed" }));
            }
            finally
            {
                marquee.TurnOff();
                marquee.Dispose();
            }
        }

        [Test]
        public void SpeedReceivedKeepsTheShownTextAndDirection()
        {
            RecordingViews views = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = views;
            MarqueeTextComponent marquee = new MarqueeTextComponent();
            marquee.ID = new PPCID(1, 2, 9);
            marquee.CommunicationFacade = new RecordingFacade();
            marquee.RTValueStore = new MemoryRTValueStore();
            marquee.ViewCommunication = views;
            marquee.InitStaticProperties();
            marquee.AfterLoad();
            marquee.TurnOn();
            try
            {
                marquee.SharedProperties.GetSharedPropertyByInternalName("Text").ReceiveValue("Welcome", DateTime.Now);
                marquee.SharedProperties.GetSharedPropertyByInternalName("Direction").ReceiveValue(2, DateTime.Now);
                marquee.SharedProperties.GetSharedPropertyByInternalName("Speed").ReceiveValue(20.0, DateTime.Now);

                MarqueeTextTCDP shown = (MarqueeTextTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.Data.Speed, Is.EqualTo(20.0));
                Assert.That(shown.Data.Text, Is.EqualTo("Welcome"));
                Assert.That(shown.Data.Direction, Is.EqualTo(Directions.ScrollRight));
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                marquee.TurnOff();
                marquee.Dispose();
            }
        }
    }
}
