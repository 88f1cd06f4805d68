using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ChangeUser;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The user switch as the runtime drives it: credentials arriving on its shared property go to
    /// the view; the user and group its view logs in are sent on its outputs.
    /// </summary>
    [TestFixture]
    public class ChangeUserTests
    {
        [Test]
        public void CredentialsGoToTheViewAndTheLoggedInUserComesOut()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            ChangeUserComponent component = new ChangeUserComponent();
            component.ID = new PPCID(1, 2, 17);
            component.CommunicationFacade = facade;
            component.RTValueStore = new MemoryRTValueStore();
            component.ViewCommunication = views;
            component.InitStaticProperties();
            component.AfterLoad();
            component.TurnOn();
            try
            {
                component.SharedProperties.GetSharedPropertyByInternalName("SPInCredentials").ReceiveValue("anna;secret", DateTime.Now);
                Assert.That(((ChangeUserTCDP)views.Data[0]).Credentials, Is.EqualTo("anna;secret"));

                component.DataReceivedFromViewModel(new ChangeUserTCDP { ID = component.ID, User = "anna", Group = "staff" });
                Assert.That(facade.SentOn("SPOutUserName"), Is.EqualTo(new object[] { "anna" }));
                Assert.That(facade.SentOn("SPOutGroupName"), Is.EqualTo(new object[] { "staff" }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }
    }
}
