using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LightScene;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.LightScene;

namespace Component.Tests
{
    /// <summary>
    /// The light scene component as the runtime drives it: the values its channels received are
    /// saved as a scene, and recalling the scene sends them again.
    /// </summary>
    [TestFixture]
    public class LightSceneTests
    {
        private static void Receive(LightSceneComponent scenes, string spName, object value)
        {
            scenes.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        [Test]
        public void SavedSceneIsRecalledOnItsChannels()
        {
            RecordingFacade facade = new RecordingFacade();
            LightSceneComponent scenes = new LightSceneComponent();
            scenes.ID = new PPCID(1, 2, 15);
            scenes.CommunicationFacade = facade;
            scenes.RTValueStore = new MemoryRTValueStore();
            scenes.InitStaticProperties();
            LightSceneChannelList channels = new LightSceneChannelList();
            channels.Add("1", new LightSceneChannel("Ceiling") { ID = 1, SortOrder = 0 });
            channels.Add("2", new LightSceneChannel("Desk") { ID = 2, SortOrder = 1 });
            scenes.Property_Channels = channels;
            scenes.InitDynamicProperties();
            scenes.AfterLoad();
            scenes.TurnOn();
            try
            {
                Receive(scenes, "Ceiling", new DataPoint8BitUnsignedValue(80));
                Receive(scenes, "Desk", new DataPointBooleanValue(true));
                Receive(scenes, "SaveName", "Evening");
                Receive(scenes, "SaveSceneXXX", 5);

                Receive(scenes, "Ceiling", new DataPoint8BitUnsignedValue(10));
                Receive(scenes, "Desk", new DataPointBooleanValue(false));
                Receive(scenes, "RecallSceneXXX", 5);

                Assert.That(((DataPointValue)facade.SentOn("Ceiling")[0]).ToByte(null), Is.EqualTo(80));
                Assert.That(((DataPointValue)facade.SentOn("Desk")[0]).ToBoolean(null), Is.True);
                Assert.That(facade.SentOn("LightScene_CurrentSceneName"), Is.EqualTo(new object[] { "Evening" }));
                Assert.That(((DataPointValue)facade.SentOn("LightScene_CurrentSceneNumber")[0]).ToInt32(null), Is.EqualTo(5));
                Assert.That(facade.SentOn("SceneWasChanged"), Is.EqualTo(new object[] { false }));
            }
            finally
            {
                scenes.TurnOff();
                scenes.Dispose();
            }
        }
    }
}
