using System;
using System.IO;
using System.Xml.Serialization;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SwitchText;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SwitchText;

namespace Component.Tests
{
    /// <summary>
    /// The switch text as the runtime drives it: loaded with its preset texts, values arriving on
    /// its shared properties, the text to show sent to its views.
    /// </summary>
    [TestFixture]
    public class SwitchTextTests
    {
        private static void Receive(SwitchTextComponent component, string spName, object value)
        {
            component.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        private static object Shown(RecordingViews views, Type type)
        {
            ObjectSurrogate value = ((SwitchTextTCDP)views.Data[views.Data.Count - 1]).ValueReceived;
            Assert.That(value.Type, Is.EqualTo(type.ToString()));
            return new XmlSerializer(type).Deserialize(new StringReader(value.Value));
        }

        [Test]
        public void ReceivedNumberIsShownAsItsPresetText()
        {
            RecordingViews views = new RecordingViews();
            SwitchTextComponent component = new SwitchTextComponent();
            component.ID = new PPCID(1, 2, 5);
            component.CommunicationFacade = new RecordingFacade();
            component.RTValueStore = new MemoryRTValueStore();
            component.ViewCommunication = views;
            component.InitStaticProperties();
            TextChannelList texts = new TextChannelList();
            texts.Add("1", new TextChannel { Number = 2, Text = "Automatic" });
            component.SetValue("TextList", texts);
            component.SetValue("ShowTextFromList", true);
            component.AfterLoad();
            component.TurnOn();
            try
            {
                Receive(component, "Eingangswert", true);
                // The part after "$%&" is the value; "2,6" reads as 2.6, which counts as 2.
                Receive(component, "Wertanzeige", "Mode$%&2,6");

                SwitchTextTCDP shown = (SwitchTextTCDP)views.Data[views.Data.Count - 1];
                Assert.That(shown.ID, Is.EqualTo(new PPCID(1, 2, 5)));
                Assert.That(shown.State, Is.EqualTo(SwitchTextState.Switch1));
                Assert.That(Shown(views, typeof(string)), Is.EqualTo("Automatic"));

                // A number without a preset text is shown as received.
                Receive(component, "Wertanzeige", 5);
                Assert.That(Shown(views, typeof(int)), Is.EqualTo(5));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }
    }
}
