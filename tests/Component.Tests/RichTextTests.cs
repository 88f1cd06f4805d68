using System;
using System.IO;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.RichText;
using Sydefen.DataPackets;
using Sydefen.Definitions.RichText;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.ConfigDBManager;

namespace Component.Tests
{
    /// <summary>
    /// The rich text as the runtime drives it: connected to the runtime configuration store, text
    /// edited in a view, the dispatch trigger.
    /// </summary>
    [TestFixture]
    public class RichTextTests
    {
        private string _Folder;
        private RecordingViews _Layer;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "RichTextTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_Folder);
            _Layer = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = _Layer;
        }

        [TearDown]
        public void TearDown()
        {
            LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
            Directory.Delete(_Folder, true);
        }

        private RichTextComponent Start(RecordingFacade facade, ConfigDbAccessManager config, SendTrigger trigger)
        {
            RichTextComponent component = new RichTextComponent();
            component.ConnectToRTConfigDataStore(config);
            return ComponentRun.Start(component, facade,
                configure: c => ComponentRun.Set(c, "PropertySendTrigger", trigger));
        }

        [Test]
        public void EditedTextIsKeptInTheConfigurationStoreAndSentOnTheTrigger()
        {
            string db = Path.Combine(_Folder, "RTConfig.EisDB");
            ConfigDbAccessManager config = new ConfigDbAccessManager();
            config.Initialize(db);
            RichTextComponent first = Start(new RecordingFacade(), config, SendTrigger.ByAllTrigger);
            first.DataReceivedFromViewModel(new RichTextTCDP(first.ID) { Rtf = "{\\rtf1 Hi}", PlainText = "Hi", HtmlText = "<p>Hi</p>" });
            ComponentRun.Stop(first);
            config.Dispose();

            ConfigDbAccessManager reopened = new ConfigDbAccessManager();
            reopened.Initialize(db);
            RecordingFacade facade = new RecordingFacade();
            RichTextComponent second = Start(facade, reopened, SendTrigger.OnEachFalseTrigger);
            try
            {
                ComponentRun.Receive(second, "SpInDispatchTrigger", true);
                ComponentRun.Receive(second, "SpInDispatchTrigger", false);

                RichTextTCDP shown = (RichTextTCDP)second.GetActualValue(1);
                Assert.That(shown.Rtf, Is.EqualTo("{\\rtf1 Hi}"));
                Assert.That(facade.SentOn("SpOutHtmlText"), Is.EqualTo(new object[] { "<p>Hi</p>" }));
                Assert.That(facade.SentOn("SpOutRtfText"), Is.EqualTo(new object[] { "Hi" }));
                Assert.That(((RichEditCommandPacket)_Layer.Commands[0]).SendRequest, Is.True);
            }
            finally
            {
                ComponentRun.Stop(second);
                reopened.Dispose();
            }
        }
    }
}
