using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using NUnit.Framework;
using Sydefen.Definitions.Calendar;

namespace Component.Tests
{
    /// <summary>
    /// The calendar's appointments as its component reads them: whether one runs, when the next
    /// starts and ends, and an output's offset applied to a copy. (The component itself is not run:
    /// its outputs hold a WPF colour, which Mono does not load.)
    /// </summary>
    [TestFixture]
    public class CalendarTests
    {
        [Test]
        public void AWeeklyAppointmentRunsAndComesAgainOnItsWeekDaysOnly()
        {
            // Monday 4 March 2024, 6:30 to 8:00, every Monday and Wednesday.
            Appointment apt = StaticAppointmentFactory.CreateAppointment(AppointmentType.Pattern, new DateTime(2024, 3, 4, 6, 30, 0), new DateTime(2024, 3, 4, 8, 0, 0), "Weekly");
            apt.RecurrenceInfo.Type = RecurrenceType.Weekly;
            apt.RecurrenceInfo.WeekDays = WeekDays.Monday | WeekDays.Wednesday;
            CalendarAppointment weekly = new CalendarAppointment { Name = "W", Appointment = new ExtendedAppointment("W", apt) };
            ExtendedAppointment occurrence = null;
            DateTime start = DateTime.MinValue, end = DateTime.MinValue;

            Assert.That(weekly.IsCurrentlyRunning(new DateTime(2024, 3, 6, 7, 0, 0), ref occurrence, ref start, ref end), Is.True);
            Assert.That(start, Is.EqualTo(new DateTime(2024, 3, 6, 6, 30, 0)));
            Assert.That(weekly.IsCurrentlyRunning(new DateTime(2024, 3, 7, 7, 0, 0), ref occurrence, ref start, ref end), Is.False);

            // From a Thursday the next start is the coming Monday; the next end of a running one is its own.
            Assert.That(weekly.HasNextStart(new DateTime(2024, 3, 7, 7, 0, 0), ref occurrence, ref start, ref end), Is.True);
            Assert.That(start, Is.EqualTo(new DateTime(2024, 3, 11, 6, 30, 0)));
            Assert.That(weekly.HasNextEnd(new DateTime(2024, 3, 11, 7, 0, 0), ref occurrence, ref start, ref end), Is.True);
            Assert.That(end, Is.EqualTo(new DateTime(2024, 3, 11, 8, 0, 0)));

            // An output's start offset of one day moves a copy, not the appointment.
            CalendarAppointment shifted = (CalendarAppointment)weekly.Clone();
            shifted.ApplyStartOffset(-1);
            Assert.That(shifted.Appointment.DevXpressAppointment.Start, Is.EqualTo(new DateTime(2024, 3, 3, 6, 30, 0)));
            Assert.That(weekly.Appointment.DevXpressAppointment.Start, Is.EqualTo(new DateTime(2024, 3, 4, 6, 30, 0)));
        }
    }
}
