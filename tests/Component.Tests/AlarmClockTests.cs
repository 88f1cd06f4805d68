using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.AlarmClock;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.DataPoint;

namespace Component.Tests
{
    /// <summary>
    /// The alarm clock as the runtime drives it: an activated alarm whose time has just come rings
    /// and switches on its summer output for the output's active time; its daily recurrence comes
    /// from the scheduler's occurrence calculator.
    /// </summary>
    [TestFixture]
    public class AlarmClockTests
    {
        [Test]
        public void AnAlarmWhoseTimeHasComeRingsAndSwitchesItsOutputOn()
        {
            DateTime now = DateTime.Now;
            Assume.That(now.TimeOfDay > TimeSpan.FromMinutes(3) && now.TimeOfDay < new TimeSpan(23, 30, 0), "the alarm lies today");
            AlarmClockOutputList outputs = new AlarmClockOutputList();
            outputs.AddCandidate(new AlarmClockOutput
            {
                ID = 1, Name = "Light", ValueActive = new DataPointBooleanValue(true), ValueNotActive = new DataPointBooleanValue(false),
                TimeOffsetMinutes = -1, ActiveTimeMinutes = 30, ActiveInSummer = true
            });
            RecordingFacade net = new RecordingFacade();
            using (TempConfigStore store = new TempConfigStore())
            {
            AlarmClockComponent clock = ComponentRun.Start(new AlarmClockComponent(), net, configure: c => c.ConnectToRTConfigDataStore(store.Manager));
            try
            {
                ComponentRun.Set(clock, "AlarmTime", now.AddMinutes(-1).ToString("HH:mm"));
                ComponentRun.Set(clock, "AlarmDuration", 10);
                ComponentRun.Set(clock, "Activate", true);
                ComponentRun.Set(clock, "SendStateAtStartup", true);
                ComponentRun.Set(clock, "Outputs", outputs);
                clock.SendValuesAfterAllComponentsAreTurnedOn();
                Assert.That(WaitFor(() => net.SentOn("Alarm").Any(IsOn)), Is.True, "alarm rings");
                Assert.That(WaitFor(() => net.SentOn("Light").Any(IsOn)), Is.True, "output on");
                Assert.That(clock.IsCurrentlyRunning(), Is.True);
                // The next alarm is tomorrow at the same time.
                Assert.That(clock.GetNextAlarmStart().Date, Is.EqualTo(now.Date.AddDays(1)));
            }
            finally
            {
                ComponentRun.Stop(clock);
            }
            }
        }

        [Test]
        public void AnOutputRenamedToADeletedOutputKeepsItsOwnProperties()
        {
            AlarmClockOutputList outputs = new AlarmClockOutputList();
            outputs.AddCandidate(new AlarmClockOutput { ID = 1, Name = "Light", ValueActive = new DataPointBooleanValue(true), ValueNotActive = new DataPointBooleanValue(false) });
            outputs.AddCandidate(new AlarmClockOutput { ID = 2, Name = "Fan", ValueActive = new DataPointBooleanValue(true), ValueNotActive = new DataPointBooleanValue(false) });
            RecordingFacade net = new RecordingFacade();
            // The trimmer takes removed properties off the net through the runtime's facade.
            Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = net;
            using (TempConfigStore store = new TempConfigStore())
            {
            AlarmClockComponent clock = ComponentRun.Start(new AlarmClockComponent(), net, configure: c => c.ConnectToRTConfigDataStore(store.Manager));
            try
            {
                ComponentRun.Set(clock, "Outputs", outputs);
                Sydefen.Definitions.IDs.SharedPropertyID fan = clock.SharedProperties.GetSharedPropertyByInternalName("FanTimeOffset").SPID;

                // The light output is deleted and the fan output takes its name in the same edit.
                AlarmClockOutputList edited = new AlarmClockOutputList();
                edited.AddCandidate(new AlarmClockOutput { ID = 2, Name = "Light", ValueActive = new DataPointBooleanValue(true), ValueNotActive = new DataPointBooleanValue(false) });
                ComponentRun.Set(clock, "Outputs", edited);

                Assert.That(clock.SharedProperties.GetSharedPropertyByInternalName("LightTimeOffset"), Is.Not.Null);
                Assert.That(clock.SharedProperties.GetSharedPropertyByInternalName("LightTimeOffset").SPID, Is.EqualTo(fan));
                Assert.That(clock.SharedProperties.GetSharedPropertyByInternalName("FanTimeOffset"), Is.Null);
            }
            finally
            {
                ComponentRun.Stop(clock);
                Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton = null;
            }
            }
        }

        [Test]
        public void AnAfternoonAlarmTimeFromTheBusKeepsItsHour()
        {
            using (TempConfigStore store = new TempConfigStore())
            {
            AlarmClockComponent clock = ComponentRun.Start(new AlarmClockComponent(), new RecordingFacade(), configure: c => c.ConnectToRTConfigDataStore(store.Manager));
            try
            {
                ComponentRun.Receive(clock, "AlarmTime", new DataPointTimeValue(new DateTime(2001, 1, 1, 15, 30, 0)));
                Assert.That(clock.GetNextAlarmStart().TimeOfDay, Is.EqualTo(new TimeSpan(15, 30, 0)));
            }
            finally
            {
                ComponentRun.Stop(clock);
            }
            }
        }

        private static bool IsOn(object value)
        {
            return value is bool ? (bool)value : value is DataPointBooleanValue && ((DataPointBooleanValue)value).GetBoolean();
        }

        private static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                if (DateTime.Now > until)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
