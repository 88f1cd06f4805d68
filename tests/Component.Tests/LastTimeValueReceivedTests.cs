using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LastTimeValueReceived;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The last-time-value-received component as the runtime drives it: each value arriving on
    /// its input sends the arrival time as text; set to OnlyIfValueChanged, a repeated value sends
    /// nothing.
    /// </summary>
    [TestFixture]
    public class LastTimeValueReceivedTests
    {
        [Test]
        public void OnlyAChangedValueSendsItsArrivalTime()
        {
            RecordingFacade facade = new RecordingFacade();
            LastTimeValueReceivedComponent component = new LastTimeValueReceivedComponent();
            component.ID = new PPCID(1, 2, 6);
            component.CommunicationFacade = facade;
            component.InitStaticProperties();
            string error = string.Empty;
            component.TriggerValue("DateFormatString", "HH:mm:ss", ref error);
            component.TriggerValue("OnlyIfValueChanged", true, ref error);
            component.AfterLoad();
            component.TurnOn();
            try
            {
                var input = component.SharedProperties.GetSharedPropertyByInternalName("SPInputLastTime");
                input.ReceiveValue(5, new DateTime(2024, 3, 1, 8, 0, 0));
                input.ReceiveValue(5, new DateTime(2024, 3, 1, 8, 0, 10));
                input.ReceiveValue(6, new DateTime(2024, 3, 1, 8, 0, 20));

                Assert.That(facade.SentOn("SPOutputLastTime"), Is.EqualTo(new object[] { "08:00:00", "08:00:20" }));
            }
            finally
            {
                component.TurnOff();
                component.Dispose();
            }
        }
    }
}
