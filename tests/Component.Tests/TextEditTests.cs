using NUnit.Framework;
using Sydefen.ComponentProvider.Components.TextEdit;
using Sydefen.DataPackets;
using Sydefen.Definitions.TextEdit;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The text field as the runtime drives it: text typed in a view, text from the net, the
    /// trigger that makes the views send their text.
    /// </summary>
    [TestFixture]
    public class TextEditTests
    {
        private RecordingViews _Layer;

        [SetUp]
        public void ConnectViews()
        {
            _Layer = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = _Layer;
        }

        [TearDown]
        public void DisconnectViews()
        {
            LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
        }

        [Test]
        public void TypedTextIsSentKeptAndSentAgainAtTheNextStart()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            RecordingFacade facade = new RecordingFacade();
            TextEditComponent first = ComponentRun.Start(new TextEditComponent(), facade, store: store);
            first.DataReceivedFromViewModel(new TextEditTCDP(first.ID) { Text = "Hello", ClientID = 4 });
            ComponentRun.Stop(first);

            Assert.That(facade.SentOn("Text"), Is.EqualTo(new object[] { "Hello" }));
            Assert.That(((TextEditTCDP)_Layer.Data[0]).Text, Is.EqualTo("Hello"));

            RecordingFacade second = new RecordingFacade();
            TextEditComponent restarted = ComponentRun.Start(new TextEditComponent(), second, store: store,
                configure: c => ComponentRun.Set(c, "SendStateAtStartup", true));
            restarted.SendValuesAfterAllComponentsAreTurnedOn();
            ComponentRun.Stop(restarted);

            Assert.That(second.SentOn("Text"), Is.EqualTo(new object[] { "Hello" }));
        }

        [Test]
        public void TextFromTheNetIsShownUnlessTheNetIsLocked()
        {
            RecordingViews views = new RecordingViews();
            TextEditComponent component = ComponentRun.Start(new TextEditComponent(), new RecordingFacade(), views);
            ComponentRun.Receive(component, "Text", "from net");
            ComponentRun.Set(component, "LockNet", true);
            ComponentRun.Receive(component, "Text", "ignored");
            ComponentRun.Stop(component);

            Assert.That(views.Data.ConvertAll(p => ((TextEditTCDP)p).Text), Is.EqualTo(new[] { "from net" }));
        }

        [Test]
        public void LockStateFromTheNetReachesTheViews()
        {
            RecordingViews views = new RecordingViews();
            TextEditComponent component = ComponentRun.Start(new TextEditComponent(), new RecordingFacade(), views);
            ComponentRun.Receive(component, "LockUsage", true);
            TextEditTCDP actual = (TextEditTCDP)component.GetActualValue(4);
            ComponentRun.Stop(component);

            Assert.That(views.Data.ConvertAll(p => ((TextEditTCDP)p).LockUsageValue), Is.EqualTo(new bool?[] { true }));
            Assert.That(actual.LockUsageValue, Is.True);
        }

        [Test]
        public void TriggerAsksTheViewsForTheirTextOnlyOnTheConfiguredValue()
        {
            TextEditComponent component = ComponentRun.Start(new TextEditComponent(), new RecordingFacade(),
                configure: c => ComponentRun.Set(c, "PropertySendTrigger", SendTrigger.SendAfterWriteTrue));
            ComponentRun.Receive(component, "SendTrigger", false);
            ComponentRun.Receive(component, "SendTrigger", true);
            ComponentRun.Stop(component);

            Assert.That(_Layer.Commands.Count, Is.EqualTo(1));
            Assert.That(((TextEditCommandPacket)_Layer.Commands[0]).SendTriggered, Is.True);
        }
    }
}
