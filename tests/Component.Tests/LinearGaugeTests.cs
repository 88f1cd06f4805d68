using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LinearGauge;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The linear gauge as the runtime drives it: a value received on "Wertanzeige" is scaled,
    /// shown by its views and sets the output of the range it falls in.
    /// </summary>
    [TestFixture]
    public class LinearGaugeTests
    {
        [Test]
        public void ScaledValueIsShownAndSetsTheOutputOfItsRange()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            LinearGaugeComponent gauge = new LinearGaugeComponent();
            gauge.ID = new PPCID(1, 2, 7);
            gauge.CommunicationFacade = facade;
            gauge.RTValueStore = new MemoryRTValueStore();
            gauge.ViewCommunication = views;
            gauge.InitStaticProperties();
            gauge.SetValue("Factor", 2.0);
            gauge.AfterLoad();
            gauge.TurnOn();
            try
            {
                // 30 * 2 = 60: the second range (50 to 75 by default).
                gauge.SharedProperties.GetSharedPropertyByInternalName("Wertanzeige").ReceiveValue(30, DateTime.Now);

                Assert.That(((GaugeTCDP)views.Data[views.Data.Count - 1]).Value, Is.EqualTo(60.0));
                Assert.That(facade.SentOn("Interval 1"), Is.EqualTo(new object[] { false }));
                Assert.That(facade.SentOn("Interval 2"), Is.EqualTo(new object[] { true }));
                Assert.That(facade.SentOn("Interval 3"), Is.EqualTo(new object[] { false }));

                // Outside every range all outputs go false.
                gauge.SharedProperties.GetSharedPropertyByInternalName("Wertanzeige").ReceiveValue(-1, DateTime.Now);
                Assert.That(facade.SentOn("Interval 2"), Is.EqualTo(new object[] { true, false }));
            }
            finally
            {
                gauge.TurnOff();
                gauge.Dispose();
            }
        }
    }
}
