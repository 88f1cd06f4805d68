using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.MediaViewer;
using Sydefen.DataPackets.MediaPlayer;
using Sydefen.DataPackets.MediaViewer;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The media viewer as the runtime drives it: values on its inputs become commands to its
    /// views, the views' reports go out on its outputs.
    /// </summary>
    [TestFixture]
    public class MediaViewerTests
    {
        [Test]
        public void InputsCommandTheViewAndViewReportsAreSent()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            MediaViewerComponent viewer = new MediaViewerComponent();
            viewer.ID = new PPCID(1, 2, 11);
            viewer.CommunicationFacade = facade;
            viewer.RTValueStore = new MemoryRTValueStore();
            viewer.ViewCommunication = views;
            viewer.InitStaticProperties();
            viewer.AfterLoad();
            viewer.TurnOn();
            try
            {
                // The base's mouse-over output is not one of the viewer's.
                Assert.That(viewer.SharedProperties.GetSharedPropertyByInternalName("SpOutMouseOver"), Is.Null);

                viewer.SharedProperties.GetSharedPropertyByInternalName("SpInMediaSource").ReceiveValue("rtsp://127.0.0.1/cam1", DateTime.Now);
                viewer.SharedProperties.GetSharedPropertyByInternalName("SpInVolume").ReceiveValue(40, DateTime.Now);

                MediaPlayerCommandPacket source = (MediaPlayerCommandPacket)views.Commands[0];
                Assert.That(source.Action, Is.EqualTo(MediaPlayerAction.SetSource));
                Assert.That(source.Parameter, Is.EqualTo("rtsp://127.0.0.1/cam1"));
                MediaPlayerCommandPacket volume = (MediaPlayerCommandPacket)views.Commands[1];
                Assert.That(volume.Action, Is.EqualTo(MediaPlayerAction.Volume));
                Assert.That(volume.Parameter, Is.EqualTo(40));

                viewer.CommandReceivedFromViewModel(new MediaViewerCommandPacket(viewer.ID) { Action = MediaViewerAction.MediaEnded });
                viewer.CommandReceivedFromViewModel(new MediaViewerCommandPacket(viewer.ID) { Action = MediaViewerAction.CurrentStreamUrl });
                Assert.That(facade.SentOn("SpOutMediaEnded"), Is.EqualTo(new object[] { true }));
                Assert.That(facade.SentOn("SpOutCurrentMediaSource"), Is.EqualTo(new object[] { "rtsp://127.0.0.1/cam1" }));
            }
            finally
            {
                viewer.TurnOff();
                viewer.Dispose();
            }
        }
    }
}
