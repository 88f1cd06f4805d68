using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LightScene;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.LightScene;

namespace Component.Tests
{
    /// <summary>
    /// The light scene component as the runtime drives it: a scene saved before any name was given
    /// is saved under the default scene name of its texts (PDRes).
    /// </summary>
    [TestFixture]
    public class LightSceneDefaultNameTests
    {
        [Test]
        public void SceneSavedWithoutNameIsSavedUnderTheDefaultName()
        {
            RecordingFacade facade = new RecordingFacade();
            LightSceneComponent scenes = ComponentRun.Start(new LightSceneComponent(), facade, configure: c =>
            {
                LightSceneChannelList channels = new LightSceneChannelList();
                channels.Add("1", new LightSceneChannel("Ceiling") { ID = 1 });
                c.Property_Channels = channels;
            });
            try
            {
                ComponentRun.Receive(scenes, "Ceiling", new DataPoint8BitUnsignedValue(40));
                ComponentRun.Receive(scenes, "SaveSceneXXX", 2);
                ComponentRun.Receive(scenes, "RecallSceneXXX", 2);

                string defaultName = Sydefen.Resources.PDRes.GetString("LightScene.DefaultSceneBaseName");
                Assert.That(defaultName, Is.Not.Empty);
                Assert.That(facade.SentOn("LightScene_CurrentSceneName"), Is.EqualTo(new object[] { defaultName }));
            }
            finally
            {
                ComponentRun.Stop(scenes);
            }
        }
    }
}
