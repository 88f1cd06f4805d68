using NUnit.Framework;
using Sydefen.ComponentProvider.Components.TouchInput;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The touch input as the runtime drives it: a number entered on a panel, a value from the
    /// net, the trigger that sends the stored value again.
    /// </summary>
    [TestFixture]
    public class TouchInputTests
    {
        [Test]
        public void EnteredNumberIsSentEchoedAndKeptForTheTrigger()
        {
            RecordingViews layer = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = layer;
            RecordingFacade facade = new RecordingFacade();
            MemoryRTValueStore store = new MemoryRTValueStore();
            TouchInputComponent component = ComponentRun.Start(new TouchInputComponent(), facade, store: store);
            try
            {
                component.DataReceivedFromViewModel(new TouchInputValueTCDP(component.ID) { Value = 21.5 });
                ComponentRun.Receive(component, "SpTriggerSendValue", false);
                ComponentRun.Receive(component, "SpTriggerSendValue", true);

                Assert.That(facade.SentOn("Value"), Is.EqualTo(new object[] { 21.5, 21.5 }));
                TouchInputValueTCDP echoed = (TouchInputValueTCDP)layer.Data[0];
                Assert.That(echoed.Action, Is.EqualTo(TouchInputValueTCDP.TouchInputPacketAction.Value));
                Assert.That(store.GetValue(9, "LastValue"), Is.EqualTo(21.5));
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                ComponentRun.Stop(component);
            }
        }

        [Test]
        public void ValueFromTheNetGoesToThePanelNotBackOut()
        {
            RecordingViews views = new RecordingViews();
            RecordingFacade facade = new RecordingFacade();
            TouchInputComponent component = ComponentRun.Start(new TouchInputComponent(), facade, views);
            ComponentRun.Receive(component, "StateInput", 7);
            ComponentRun.Receive(component, "StateInput", "text");
            TouchInputValueTCDP snapshot = (TouchInputValueTCDP)component.GetActualValue(1);
            ComponentRun.Stop(component);

            Assert.That(facade.Sent, Is.Empty);
            Assert.That(views.Data.ConvertAll(p => ((TouchInputValueTCDP)p).Value), Is.EqualTo(new[] { 7.0 }));
            Assert.That(snapshot.Value, Is.EqualTo(7.0));
            Assert.That(snapshot.Action, Is.EqualTo(TouchInputValueTCDP.TouchInputPacketAction.OnLoad));
        }
    }
}
