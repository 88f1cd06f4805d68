using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.MJpegDecoder;
using Sydefen.ComponentProvider.ViewModelVisible.MJpegDecoder;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MJpegDecoder;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The MJPEG decoder as the runtime drives it: a camera address received with user and
    /// password goes to its views as camera settings; the settings a view reports go out as an
    /// address.
    /// </summary>
    [TestFixture]
    public class MJpegDecoderTests
    {
        [Test]
        public void CameraAddressGoesToTheViewAsSettingsAndBack()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = views;
            MJpegDecoderComponent decoder = new MJpegDecoderComponent();
            decoder.ID = new PPCID(1, 2, 12);
            decoder.CommunicationFacade = facade;
            decoder.RTValueStore = new MemoryRTValueStore();
            decoder.ViewCommunication = views;
            decoder.InitStaticProperties();
            decoder.AfterLoad();
            decoder.TurnOn();
            try
            {
                decoder.SharedProperties.GetSharedPropertyByInternalName("SPInVideoSourceUrl").ReceiveValue("admin:secret@127.0.0.1:8080/video.mjpg", DateTime.Now);

                MJpegDecoderTCDP shown = (MJpegDecoderTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.DataTypeSended, Is.EqualTo(SendedData.Setting));
                Assert.That(shown.Setting.Username, Is.EqualTo("admin"));
                Assert.That(shown.Setting.Password, Is.EqualTo("secret"));
                Assert.That(shown.Setting.Url, Is.EqualTo("http://127.0.0.1:8080/video.mjpg"));

                decoder.DataReceivedFromViewModel(shown);
                Assert.That(facade.SentOn("SPOutCameraUrl"), Is.EqualTo(new object[] { "http://admin:secret@127.0.0.1:8080/video.mjpg" }));
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                decoder.TurnOff();
                decoder.Dispose();
            }
        }

        [Test]
        public void PasswordWithAnAtSignGoesOutEscaped()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = views;
            MJpegDecoderComponent decoder = ComponentRun.Start(new MJpegDecoderComponent(), facade, views, new MemoryRTValueStore());
            try
            {
                ComponentRun.Receive(decoder, "SPInVideoSourceUrl", "admin:p%40ss@127.0.0.1:8080/video.mjpg");

                MJpegDecoderTCDP shown = (MJpegDecoderTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.Setting.Password, Is.EqualTo("p@ss"));

                decoder.DataReceivedFromViewModel(shown);
                Assert.That(facade.SentOn("SPOutCameraUrl"), Is.EqualTo(new object[] { "http://admin:p%40ss@127.0.0.1:8080/video.mjpg" }));
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                ComponentRun.Stop(decoder);
            }
        }

        [Test]
        public void StoredCameraAddressGoesToTheViewAgainAfterARestart()
        {
            RecordingViews views = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = views;
            MemoryRTValueStore store = new MemoryRTValueStore();
            MJpegDecoderComponent before = ComponentRun.Start(new MJpegDecoderComponent(), new RecordingFacade(), views, store);
            ComponentRun.Receive(before, "SPInVideoSourceUrl", "admin:secret@127.0.0.1:8080/video.mjpg");
            ComponentRun.Stop(before);
            MJpegDecoderComponent decoder = ComponentRun.Start(new MJpegDecoderComponent(), new RecordingFacade(), views, store);
            try
            {
                decoder.SendValuesAfterAllComponentsAreTurnedOn();

                MJpegDecoderTCDP shown = (MJpegDecoderTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.DataTypeSended, Is.EqualTo(SendedData.SendAllData));
                Assert.That(shown.Setting, Is.Not.Null);
                Assert.That(shown.Setting.Url, Is.EqualTo("http://127.0.0.1:8080/video.mjpg"));
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                ComponentRun.Stop(decoder);
            }
        }

        /// <summary>
        /// A video running when its page was left runs again on return, also when other pages
        /// were shown in between.
        /// </summary>
        [Test]
        public void AVideoRunningWhenItsPageWasLeftRunsAgainAfterTwoOtherPages()
        {
            MJpegDecoderViewModel view = new MJpegDecoderViewModel();
            view.InitStaticProperties();
            view.ID = new PPCID(1, 2, 12);
            view.IsPaused = false;

            view.PageSwitchOccurs(new PPCID(1, 3, 0), false);
            view.PageSwitchOccurs(new PPCID(1, 4, 0), false);
            view.PageSwitchOccurs(new PPCID(1, 2, 0), false);

            Assert.That(view.IsPaused, Is.False);
        }
    }
}
