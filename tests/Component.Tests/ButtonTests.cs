using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.Button;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The on-screen button as the runtime drives it: presses and releases arriving from its view
    /// as command packets, the switched state sent on its output and shown on its views.
    /// </summary>
    [TestFixture]
    public class ButtonTests
    {
        private static ButtonComponent Start(RecordingFacade facade, RecordingViews views)
        {
            ButtonComponent button = new ButtonComponent();
            button.ID = new PPCID(1, 2, 8);
            button.CommunicationFacade = facade;
            button.RTValueStore = new MemoryRTValueStore();
            button.ViewCommunication = views;
            button.InitStaticProperties();
            button.AfterLoad();
            button.TurnOn();
            return button;
        }

        private static void Click(ButtonComponent button)
        {
            button.CommandReceivedFromViewModel(new ButtonCommandPacket { Push = true, ClientID = 4 });
            button.CommandReceivedFromViewModel(new ButtonCommandPacket { Push = false, ClientID = 4 });
        }

        [Test]
        public void EachClickTogglesTheSwitchOutputAndTheShownState()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            ButtonComponent button = Start(facade, views);
            try
            {
                Click(button);
                Click(button);

                Assert.That(facade.SentOn("Schaltausgang"), Is.EqualTo(new object[] { true, false }));
                Assert.That(facade.SentOn("EIBAusgangAn").Count, Is.EqualTo(1));
                Assert.That(facade.SentOn("EIBAusgangAus").Count, Is.EqualTo(1));
                SwitchButtonTCDP shown = (SwitchButtonTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.ButtonVisibleState, Is.EqualTo(ButtonState.Off));
            }
            finally
            {
                button.TurnOff();
                button.Dispose();
            }
        }

        [Test]
        public void ALockedButtonIgnoresClicks()
        {
            RecordingFacade facade = new RecordingFacade();
            ButtonComponent button = Start(facade, new RecordingViews());
            try
            {
                button.SharedProperties.GetSharedPropertyByInternalName("LockedBySp").ReceiveValue(true, DateTime.Now);
                Click(button);

                Assert.That(facade.SentOn("Schaltausgang"), Is.Empty);

                button.SharedProperties.GetSharedPropertyByInternalName("LockedBySp").ReceiveValue(false, DateTime.Now);
                Click(button);

                Assert.That(facade.SentOn("Schaltausgang"), Is.EqualTo(new object[] { true }));
            }
            finally
            {
                button.TurnOff();
                button.Dispose();
            }
        }
    }
}
