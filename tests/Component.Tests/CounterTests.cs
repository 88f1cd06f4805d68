using System;
using System.Threading;
using NUnit.Framework;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.Counter;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The counter driven as the runtime drives a component: created, its static properties
    /// initialised, turned on, values arriving on its Input shared property from the net.
    /// </summary>
    [TestFixture]
    public class CounterTests
    {
        private static CounterComponent StartCounter(RecordingFacade facade, MemoryRTValueStore store)
        {
            CounterComponent counter = new CounterComponent();
            counter.ID = new PPCID(1, 2, 3);
            counter.AutoIncrementID = 7;
            counter.CommunicationFacade = facade;
            counter.RTValueStore = store;
            counter.InitStaticProperties();
            counter.AfterLoad();
            counter.TurnOn();
            return counter;
        }

        private static void Receive(CounterComponent counter, string spName, object value)
        {
            counter.SharedProperties.GetSharedPropertyByInternalName(spName).ReceiveValue(value, DateTime.Now);
        }

        [Test]
        public void CountsRisingEdgesOfInputAndSendsCount()
        {
            RecordingFacade facade = new RecordingFacade();
            CounterComponent counter = StartCounter(facade, new MemoryRTValueStore());
            try
            {
                Receive(counter, "Input", true);
                Receive(counter, "Input", true);
                Receive(counter, "Input", false);
                Receive(counter, "Input", true);

                Assert.That(facade.SentOn("Count"), Is.EqualTo(new object[] { 1, 2 }));
                Assert.That(facade.SentOn("CountAbs"), Is.EqualTo(new object[] { 1, 2, 3 }));
                Assert.That(facade.SentOn("CountStateLess"), Is.EqualTo(new object[] { 1, 2, 3, 4 }));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void CountGoesOnFromTheStoredRuntimeValueAfterARestart()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            CounterComponent first = StartCounter(new RecordingFacade(), store);
            Receive(first, "Input", true);
            Receive(first, "Input", false);
            Receive(first, "Input", true);
            first.TurnOff();
            first.Dispose();

            RecordingFacade facade = new RecordingFacade();
            CounterComponent second = StartCounter(facade, store);
            try
            {
                second.SendValuesAfterAllComponentsAreTurnedOn();
                Receive(second, "Input", false);
                Receive(second, "Input", true);

                Assert.That(facade.SentOn("Count"), Is.EqualTo(new object[] { 2, 3 }));
            }
            finally
            {
                second.TurnOff();
                second.Dispose();
            }
        }

        [Test]
        public void ResetSetsTheCountBackToZero()
        {
            RecordingFacade facade = new RecordingFacade();
            CounterComponent counter = StartCounter(facade, new MemoryRTValueStore());
            try
            {
                Receive(counter, "Input", true);
                Receive(counter, "Reset", true);
                Receive(counter, "Input", false);
                Receive(counter, "Input", true);

                Assert.That(facade.SentOn("Count"), Is.EqualTo(new object[] { 1, 0, 1 }));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void BorderReachedTurnsTrueOnATimerTickOnceTheTotalOnHoursReachTheBorder()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            store.SetValue(9, "TimeOn", "1.02:00:00");
            RecordingFacade facade = new RecordingFacade();
            CounterComponent counter = ComponentRun.Start(new CounterComponent(), facade, store: store,
                configure: c => ComponentRun.Set(c, "TriggerTimeInMs", 1000));
            try
            {
                counter.SendValuesAfterAllComponentsAreTurnedOn();
                ManualResetEvent reached = new ManualResetEvent(false);
                facade.ValueSent += (name, value) => { if (name == "BorderReached" && true.Equals(value)) reached.Set(); };

                ComponentRun.Set(counter, "BorderForTrigger", 25);
                Receive(counter, "Input", true);

                Assert.That(reached.WaitOne(5000), Is.True);
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }

        [Test]
        public void PropertyWithWrongTypeIsRefusedWithTheCastError()
        {
            CounterComponent counter = StartCounter(new RecordingFacade(), new MemoryRTValueStore());
            try
            {
                string error = string.Empty;

                bool taken = counter.TriggerValue("BorderForTrigger", "12", ref error);

                Assert.That(taken, Is.False);
                Assert.That(error, Does.Contain("InvalidCastException"));
                Assert.That(counter.BorderForTrigger, Is.EqualTo(0));

                error = string.Empty;
                Assert.That(counter.TriggerValue("BorderForTrigger", 12, ref error), Is.True);
                Assert.That(counter.BorderForTrigger, Is.EqualTo(12));
            }
            finally
            {
                counter.TurnOff();
                counter.Dispose();
            }
        }
    }
}
