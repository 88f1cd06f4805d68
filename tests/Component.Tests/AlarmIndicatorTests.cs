using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.AlarmIndicator;
using Sydefen.DataPackets;
using Sydefen.Definitions.AlarmIndicator;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The alarm indicator as the runtime drives it: faults and acknowledgements arriving on its
    /// shared properties move its alarm state, which its views are sent.
    /// </summary>
    [TestFixture]
    public class AlarmIndicatorTests
    {
        private static AlarmIndicatorComponent Start(RecordingViews views, bool confirmEnd)
        {
            AlarmIndicatorComponent indicator = new AlarmIndicatorComponent();
            indicator.ID = new PPCID(1, 2, 14);
            indicator.CommunicationFacade = new RecordingFacade();
            indicator.RTValueStore = new MemoryRTValueStore();
            indicator.ViewCommunication = views;
            indicator.InitStaticProperties();
            indicator.SetValue("ChangePage", false);
            indicator.SetValue("ConfirmAlarmEnded", confirmEnd);
            indicator.AfterLoad();
            indicator.TurnOn();
            return indicator;
        }

        private static AlarmIndicatorStates Receive(AlarmIndicatorComponent indicator, RecordingViews views, string spName, bool value)
        {
            indicator.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
            return ((AlarmIndicatorTCDP)views.Data[views.Data.Count - 1]).AlarmState;
        }

        [Test]
        public void AFaultWaitsForItsAcknowledgementAndEndsWithoutOne()
        {
            RecordingViews views = new RecordingViews();
            AlarmIndicatorComponent indicator = Start(views, false);
            try
            {
                Assert.That(Receive(indicator, views, "Alarmmeldung", true), Is.EqualTo(AlarmIndicatorStates.Error));
                Assert.That(Receive(indicator, views, "Quittierung", true), Is.EqualTo(AlarmIndicatorStates.Confirmed));
                Assert.That(Receive(indicator, views, "Alarmmeldung", false), Is.EqualTo(AlarmIndicatorStates.AlarmGone));
            }
            finally
            {
                indicator.TurnOff();
                indicator.Dispose();
            }
        }

        [Test]
        public void WithTheEndToAcknowledgeAnEndedFaultWaitsForTheAcknowledgement()
        {
            RecordingViews views = new RecordingViews();
            AlarmIndicatorComponent indicator = Start(views, true);
            try
            {
                Assert.That(Receive(indicator, views, "Alarmmeldung", true), Is.EqualTo(AlarmIndicatorStates.Error));
                Assert.That(Receive(indicator, views, "Alarmmeldung", false), Is.EqualTo(AlarmIndicatorStates.ConfirmationNeededBlinking));
                Assert.That(Receive(indicator, views, "Quittierung", true), Is.EqualTo(AlarmIndicatorStates.AlarmGone));
            }
            finally
            {
                indicator.TurnOff();
                indicator.Dispose();
            }
        }

        [Test]
        public void WithoutAcknowledgementsAFaultAfterAClearIsShownActiveUntilItEnds()
        {
            RecordingViews views = new RecordingViews();
            AlarmIndicatorComponent indicator = Start(views, false);
            try
            {
                ComponentRun.Set(indicator, "ConfirmAlarmTriggered", false);
                Receive(indicator, views, "Alarmmeldung", false);
                Assert.That(Receive(indicator, views, "Alarmmeldung", true), Is.EqualTo(AlarmIndicatorStates.Confirmed));
                Assert.That(Receive(indicator, views, "Alarmmeldung", false), Is.EqualTo(AlarmIndicatorStates.AlarmGone));
            }
            finally
            {
                indicator.TurnOff();
                indicator.Dispose();
            }
        }
    }
}
