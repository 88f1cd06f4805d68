using System;
using System.Drawing;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.EisTouchLightBar;
using Sydefen.DataPackets;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.EisTouchLightBar;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The light bar controller as the runtime (the server) drives it: a value on a channel's
    /// shared property sends the channel's colour to the light bars of the chosen machines.
    /// </summary>
    [TestFixture]
    public class EisTouchLightBarTests
    {
        private RecordingViews _Layer;

        [SetUp]
        public void SetUp()
        {
            _Layer = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = _Layer;
        }

        [TearDown]
        public void TearDown()
        {
            LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
        }

        [Test]
        public void AChannelsValueSendsItsColourToTheChosenMachines()
        {
            EisTouchLightBarController controller = new EisTouchLightBarController();
            controller.ID = new PPCID(1, 2, 19);
            controller.CommunicationFacade = new RecordingFacade();
            controller.RTValueStore = new MemoryRTValueStore();
            controller.InitStaticProperties();
            TouchLightBarChannel alarm = new TouchLightBarChannel { ID = 1, Name = "Alarm", ChannelColor = Color.FromArgb(255, 20, 0) };
            alarm.SelectedClientMachines.Add(new SelectedUser { UserName = "PanelB", Selected = true });
            TouchLightBarChannelList channels = new TouchLightBarChannelList();
            channels.Add("1", alarm);
            controller.SetValue("MachineNames", new EisTouchMachineList { "PanelA", "PanelB" });
            controller.SetValue("Channels", channels);
            controller.InitDynamicProperties();
            controller.AfterLoad();
            controller.TurnOn();
            try
            {
                controller.SharedProperties.GetSharedPropertyByInternalName("Alarm").ReceiveValue(1, DateTime.Now);

                EisTouchRgbPacket sent = (EisTouchRgbPacket)_Layer.Commands[0];
                Assert.That(sent.RGB, Is.EqualTo(new byte[] { 255, 20, 0 }));
                Assert.That(sent.ClientMachineNameList, Is.EqualTo(new[] { "PanelB" }));
            }
            finally
            {
                controller.TurnOff();
                controller.Dispose();
            }
        }
    }
}
