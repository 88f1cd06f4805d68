using NUnit.Framework;
using Sydefen.ComponentProvider.Components.PolygonButton;
using Sydefen.DataPackets;

namespace Component.Tests
{
    /// <summary>
    /// The polygon button as the runtime drives it: a button whose value display input is taken
    /// away, clicked in its view.
    /// </summary>
    [TestFixture]
    public class PolygonButtonTests
    {
        [Test]
        public void ClickSwitchesTheOutputWithoutAValueDisplayInput()
        {
            RecordingFacade facade = new RecordingFacade();
            PolygonButtonComponent button = ComponentRun.Start(new PolygonButtonComponent(), facade);
            button.CommandReceivedFromViewModel(new ButtonCommandPacket { Push = true, ClientID = 4 });
            button.CommandReceivedFromViewModel(new ButtonCommandPacket { Push = false, ClientID = 4 });
            ComponentRun.Stop(button);

            Assert.That(button.SharedProperties.GetSharedPropertyByInternalName("Wertanzeige"), Is.Null);
            Assert.That(facade.SentOn("Schaltausgang"), Is.EqualTo(new object[] { true }));
        }
    }
}
