using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LightScene;
using Sydefen.ComponentProvider.Components.LightSceneDisplay;
using Sydefen.DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.LightScene;

namespace Component.Tests
{
    /// <summary>
    /// The light scene display as the runtime drives it: a scene recalled in its view is asked of
    /// the light scene component its shared property is connected to, which recalls the scene.
    /// </summary>
    [TestFixture]
    public class LightSceneDisplayTests
    {
        [Test]
        public void SceneRecalledInTheViewIsRecalledByTheLightScene()
        {
            RecordingFacade sceneNet = new RecordingFacade();
            LightSceneComponent scenes = new LightSceneComponent();
            scenes.ID = new PPCID(1, 2, 16);
            scenes.CommunicationFacade = sceneNet;
            scenes.RTValueStore = new MemoryRTValueStore();
            scenes.InitStaticProperties();
            LightSceneChannelList channels = new LightSceneChannelList();
            channels.Add("1", new LightSceneChannel("Ceiling") { ID = 1 });
            scenes.Property_Channels = channels;
            scenes.InitDynamicProperties();
            scenes.AfterLoad();
            scenes.TurnOn();
            scenes.SharedProperties.GetSharedPropertyByInternalName("Ceiling").ReceiveValue(new DataPoint8BitUnsignedValue(60), DateTime.Now);
            scenes.SharedProperties.GetSharedPropertyByInternalName("SaveName").ReceiveValue("Reading", DateTime.Now);
            scenes.SharedProperties.GetSharedPropertyByInternalName("SaveSceneXXX").ReceiveValue(3, DateTime.Now);

            RecordingFacade displayNet = new RecordingFacade();
            LightSceneDisplayComponent display = new LightSceneDisplayComponent();
            display.ID = new PPCID(1, 2, 17);
            display.CommunicationFacade = displayNet;
            display.RTValueStore = new MemoryRTValueStore();
            display.ViewCommunication = new RecordingViews();
            display.InitStaticProperties();
            display.AfterLoad();
            display.TurnOn();
            try
            {
                display.CommandReceivedFromViewModel(new LightSceneActionCommandPacket(display.ID) { Action = LightSceneActionCommandPacket.ActionType.ActionRecall, LightSceneID = 3 });

                Assert.That(displayNet.SentOn("LightSceneDisplaySP").Count, Is.EqualTo(1), "request sent");
                LightSceneToEditorData request = (LightSceneToEditorData)displayNet.SentOn("LightSceneDisplaySP")[0];
                // The net carries the request to the light scene's editor shared property.
                scenes.SharedProperties.GetSharedPropertyByInternalName("LightSceneEditor").ReceiveValue(request, DateTime.Now);

                Assert.That(sceneNet.SentOn("Ceiling").Count, Is.EqualTo(1), "scene recalled");
                Assert.That(((DataPointValue)sceneNet.SentOn("Ceiling")[0]).ToByte(null), Is.EqualTo(60));
                Assert.That(((DataPointValue)sceneNet.SentOn("LightScene_CurrentSceneNumber")[0]).ToInt32(null), Is.EqualTo(3));
            }
            finally
            {
                display.TurnOff();
                display.Dispose();
                scenes.TurnOff();
                scenes.Dispose();
            }
        }

        [Test]
        public void AChannelRefreshKeepsTheScenesANewClientGets()
        {
            LightSceneDisplayComponent display = new LightSceneDisplayComponent();
            display.ID = new PPCID(1, 2, 18);
            display.CommunicationFacade = new RecordingFacade();
            display.RTValueStore = new MemoryRTValueStore();
            display.ViewCommunication = new RecordingViews();
            display.InitStaticProperties();
            display.AfterLoad();
            display.TurnOn();
            try
            {
                display.SharedProperties.GetSharedPropertyByInternalName("LightSceneDisplaySP").ReceiveValue(new LightSceneToEditorData
                {
                    Action = LightSceneToEditorData.LightSceneEditorActionRequests.UpdateAllData,
                    LightScenes = new List<LightSceneConfig> { new LightSceneConfig("Reading", 3) }
                }, DateTime.Now);
                display.SharedProperties.GetSharedPropertyByInternalName("LightSceneDisplaySP").ReceiveValue(new LightSceneToEditorData
                {
                    Action = LightSceneToEditorData.LightSceneEditorActionRequests.PassActualChesultToConnectedElements
                }, DateTime.Now);

                LightSceneDisplayTCDP packet = (LightSceneDisplayTCDP)display.GetActualValue(1);
                Assert.That(packet.LightScenes.Select(s => s.Name), Is.EqualTo(new[] { "Reading" }));
            }
            finally
            {
                display.TurnOff();
                display.Dispose();
            }
        }
    }
}
