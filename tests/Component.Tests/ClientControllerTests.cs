using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ClientController;
using Sydefen.DataPackets;
using Sydefen.Definitions.ClientController;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.EisTouchLightBar;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The client controller as the runtime (the server) drives it: a value on a channel's shared
    /// property sends the channel's action to the client machines chosen for it.
    /// </summary>
    [TestFixture]
    public class ClientControllerTests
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
        public void AChannelsValueSendsItsActionToTheChosenMachines()
        {
            ClientControllerComponent controller = new ClientControllerComponent();
            controller.ID = new PPCID(1, 2, 18);
            controller.CommunicationFacade = new RecordingFacade();
            controller.RTValueStore = new MemoryRTValueStore();
            controller.InitStaticProperties();
            EisTouchMachineList machines = new EisTouchMachineList { "PanelA", "PanelB", "PanelC" };
            ClientControllerChannel channel = new ClientControllerChannel { ID = 1, Name = "Screens off", Action = ClientControllerAction.MonitorOff };
            channel.SelectedClientMachines.Add(new SelectedUser { UserName = "PanelA", Selected = true });
            channel.SelectedClientMachines.Add(new SelectedUser { UserName = "Retired", Selected = true });
            ClientControllerChannelList channels = new ClientControllerChannelList();
            channels.Add("1", channel);
            controller.SetValue("MachineNames", machines);
            controller.SetValue("Channels", channels);
            controller.InitDynamicProperties();
            controller.AfterLoad();
            controller.TurnOn();
            try
            {
                controller.SharedProperties.GetSharedPropertyByInternalName("Screens off").ReceiveValue(true, DateTime.Now);

                ClientControllerPacket sent = (ClientControllerPacket)_Layer.Commands[0];
                Assert.That(sent.Action, Is.EqualTo(ClientControllerAction.MonitorOff));
                // Machines no longer known are dropped when the project is loaded.
                Assert.That(sent.ClientMachineNameList, Is.EqualTo(new[] { "PanelA" }));
            }
            finally
            {
                controller.TurnOff();
                controller.Dispose();
            }
        }
    }
}
