using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CircularGauge;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The circular gauge as the runtime drives it: a value arrives, is scaled by the factor and
    /// shown on the views; exactly the output of the band it falls in is true.
    /// </summary>
    [TestFixture]
    public class CircularGaugeTests
    {
        [Test]
        public void TheScaledValueSwitchesOnTheOutputOfItsBand()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            CircularGaugeComponent gauge = new CircularGaugeComponent();
            gauge.ID = new PPCID(1, 2, 13);
            gauge.CommunicationFacade = facade;
            gauge.RTValueStore = new MemoryRTValueStore();
            gauge.ViewCommunication = views;
            gauge.InitStaticProperties();
            gauge.SetValue("Factor", 2.0);
            gauge.AfterLoad();
            gauge.TurnOn();
            try
            {
                // 30 * 2 = 60: band 2 (50 to 75 by default); 3 * 2 = 6: below every band.
                gauge.SharedProperties.GetSharedPropertyByInternalName("Value").ReceiveValue(30, DateTime.Now);
                Assert.That(facade.SentOn("Interval2"), Is.EqualTo(new object[] { true }));
                Assert.That(facade.SentOn("Interval1"), Is.EqualTo(new object[] { false }));
                Assert.That(((GaugeTCDP)views.Data[views.Data.Count - 1]).Value, Is.EqualTo(60.0));

                gauge.SharedProperties.GetSharedPropertyByInternalName("Value").ReceiveValue(3, DateTime.Now);
                Assert.That(facade.SentOn("Interval2"), Is.EqualTo(new object[] { true, false }));
                Assert.That(facade.SentOn("Interval1"), Is.EqualTo(new object[] { false, false }));
            }
            finally
            {
                gauge.TurnOff();
                gauge.Dispose();
            }
        }
    }
}
