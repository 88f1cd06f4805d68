using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.ChangeCulture;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The culture switch as the runtime drives it: a culture name arriving on its shared property
    /// is sent to the view of the client that sent it.
    /// </summary>
    [TestFixture]
    public class ChangeCultureTests
    {
        [Test]
        public void AKnownCultureNameGoesToTheViewAndAnUnknownOneDoesNot()
        {
            RecordingViews views = new RecordingViews();
            ChangeCultureComponent component = new ChangeCultureComponent();
            component.ID = new PPCID(1, 2, 16);
            component.CommunicationFacade = new RecordingFacade();
            component.RTValueStore = new MemoryRTValueStore();
            component.ViewCommunication = views;
            component.InitStaticProperties();
            component.AfterLoad();
            component.TurnOn();
            try
            {
                component.SharedProperties.GetSharedPropertyByInternalName("SPChangeCulture").ReceiveValue("DE-de", DateTime.Now);
                component.SharedProperties.GetSharedPropertyByInternalName("SPChangeCulture").ReceiveValue("xx-nowhere", DateTime.Now);

                Assert.That(views.Data.Count, Is.EqualTo(1));
                Assert.That(((ChangeCultureDataPacket)views.Data[0]).ci.Name, Is.EqualTo("de-DE"));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }
    }
}
