using System;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.EnergyConsumptionCounter;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.EnergyConsumptionCounter;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The energy consumption counter as the runtime drives it: switch telegrams counted by kind,
    /// the energy of each measurement summed, direct values summed against the threshold.
    /// </summary>
    [TestFixture]
    public class EnergyConsumptionCounterTests
    {
        private static EnergyConsumptionCounterComponent Start(RecordingFacade facade)
        {
            EnergyConsumptionCounterComponent counter = new EnergyConsumptionCounterComponent();
            counter.ID = new PPCID(1, 2, 10);
            counter.CommunicationFacade = facade;
            counter.RTValueStore = new MemoryRTValueStore();
            counter.InitStaticProperties();
            counter.AfterLoad();
            counter.TurnOn();
            return counter;
        }

        private static void Receive(EnergyConsumptionCounterComponent counter, string spName, object value)
        {
            counter.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        [Test]
        public void SwitchTelegramsAreCountedAllChangesAndStarts()
        {
            RecordingFacade facade = new RecordingFacade();
            EnergyConsumptionCounterComponent counter = Start(facade);
            try
            {
                Receive(counter, "Input", new DataPointBooleanValue(true));
                Receive(counter, "Input", new DataPointBooleanValue(true));
                Receive(counter, "Input", new DataPointBooleanValue(false));
                Receive(counter, "Input", new DataPointBooleanValue(true));

                Assert.That(facade.SentOn("CounterStateless"), Is.EqualTo(new object[] { 1u, 2u, 3u, 4u }));
                Assert.That(facade.SentOn("CounterAbsolut"), Is.EqualTo(new object[] { 1u, 2u, 3u }));
                Assert.That(facade.SentOn("NumberOfSwitchCycles"), Is.EqualTo(new object[] { 1u, 2u }));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void DirectValuesAreSummedAndReportWhenTheThresholdIsReached()
        {
            RecordingFacade facade = new RecordingFacade();
            EnergyConsumptionCounterComponent counter = Start(facade);
            try
            {
                counter.SetValue("Threshold", 10d);
                Receive(counter, "DirectValue", 4);
                Receive(counter, "DirectValue", 7u);

                Assert.That(facade.SentOn("DirectValueSum"), Is.EqualTo(new object[] { 4d, 11d }));
                Assert.That(facade.SentOn("ThresholdReached"), Is.EqualTo(new object[] { false, true }));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void AMeasurementEndedBySwitchingOffSendsTheEnergySum()
        {
            RecordingFacade facade = new RecordingFacade();
            EnergyConsumptionCounterComponent counter = Start(facade);
            try
            {
                counter.SetValue("Settings", new EnergyConsumptionCounterSettings { EffectivePower = 1.5 });
                // A first Off ends no measurement, as none ran.
                Receive(counter, "Input", new DataPointBooleanValue(false));
                Receive(counter, "Input", new DataPointBooleanValue(true));
                counter.SharedProperties.GetSharedPropertyByInternalName("Input").ReceiveValue(new DataPointBooleanValue(false), DateTime.Now.AddHours(2));

                Assert.That((double)facade.SentOn("EnergySum").Single(), Is.EqualTo(3.0).Within(0.01));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void TheOnHoursStopGrowingOnceSwitchedOff()
        {
            RecordingFacade facade = new RecordingFacade();
            EnergyConsumptionCounterComponent counter = Start(facade);
            try
            {
                DateTime on = DateTime.Now;
                Receive(counter, "Input", new DataPointBooleanValue(true));
                System.Threading.Thread.Sleep(500);
                Receive(counter, "Input", new DataPointBooleanValue(false));
                TimeSpan onTime = DateTime.Now - on;
                int sent = facade.SentOn("OnHours").Count;
                DateTime until = DateTime.Now.AddSeconds(10);
                while (facade.SentOn("OnHours").Count < sent + 2 && DateTime.Now < until)
                {
                    System.Threading.Thread.Sleep(50);
                }

                Assert.That(facade.SentOn("OnHours").Count, Is.GreaterThanOrEqualTo(sent + 2));
                Assert.That((TimeSpan)facade.SentOn("OnHours").Last(), Is.LessThanOrEqualTo(onTime));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void TheHoursCountersAreSentOnceTurnedOn()
        {
            RecordingFacade facade = new RecordingFacade();
            EnergyConsumptionCounterComponent counter = Start(facade);
            try
            {
                Receive(counter, "Input", new DataPointBooleanValue(true));
                DateTime until = DateTime.Now.AddSeconds(5);
                while (facade.SentOn("OnHours").Count == 0 && DateTime.Now < until)
                {
                    System.Threading.Thread.Sleep(50);
                }

                Assert.That(facade.SentOn("OnHours"), Is.Not.Empty);
                Assert.That(facade.SentOn("OnHours")[0], Is.EqualTo(TimeSpan.Zero).Within(TimeSpan.FromSeconds(5)));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }
    }
}
