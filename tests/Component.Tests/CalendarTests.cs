using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using NUnit.Framework;
using Sydefen.Definitions.Calendar;

namespace Component.Tests
{
    /// <summary>
    /// The calendar's appointments as its component reads them: whether one runs, when the next
    /// starts and ends, an output's offset applied to a copy, and their stored form. (The component
    /// itself is not run: its outputs hold a WPF colour, which Mono does not load, so even its empty
    /// output list cannot be walked there.)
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

        [Test]
        public void StoredAppointmentsComeBackWithTheirTimesTextsAndRecurrenceAndRunAsBefore()
        {
            // The calendar keeps its list in the runtime configuration database (its export, backup
            // and import write the same XML of the list): a weekly pattern of five Mondays and
            // Wednesdays from Monday 4 March 2024, and a single all-day appointment.
            Appointment apt = StaticAppointmentFactory.CreateAppointment(AppointmentType.Pattern, new DateTime(2024, 3, 4, 6, 30, 0), new DateTime(2024, 3, 4, 8, 0, 0), "Weekly");
            apt.Description = "Living room";
            apt.LabelId = 2;
            apt.RecurrenceInfo.Type = RecurrenceType.Weekly;
            apt.RecurrenceInfo.WeekDays = WeekDays.Monday | WeekDays.Wednesday;
            apt.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
            apt.RecurrenceInfo.OccurrenceCount = 5;
            Appointment single = StaticAppointmentFactory.CreateAppointment(AppointmentType.Normal, new DateTime(2024, 3, 9), new DateTime(2024, 3, 10), "Cleaning");
            single.AllDay = true;
            single.Location = "Office";
            Guid output = Guid.NewGuid();
            CalendarAppointmentList list = new CalendarAppointmentList();
            list.AddCandidate(new CalendarAppointment("W", new ExtendedAppointment("W", apt), true, false, output, string.Empty, string.Empty, string.Empty));
            list.AddCandidate(new CalendarAppointment { Name = "S", Appointment = new ExtendedAppointment("S", single) });

            CalendarAppointmentList back;
            using (TempConfigStore store = new TempConfigStore())
            {
                store.Manager.SetValue(9, "CalendarAppointments", list);
                back = (CalendarAppointmentList)store.Manager.GetValue(9, "CalendarAppointments");
            }

            Assert.That(back.Keys, Is.EqualTo(new[] { "W", "S" }));
            ExtendedAppointment weekly = back["W"].Appointment;
            Assert.That(new object[] { weekly.Name, weekly.OutputId, weekly.SendStartValue, weekly.SendEndValue }, Is.EqualTo(new object[] { "W", output, true, false }));
            Appointment app = weekly.DevXpressAppointment;
            Assert.That(new object[] { app.Type, app.Start, app.End, app.Subject, app.Description, app.LabelId }, Is.EqualTo(new object[] { AppointmentType.Pattern, apt.Start, apt.End, "Weekly", "Living room", 2 }));
            Assert.That(app.RecurrenceInfo.ToXml(), Is.EqualTo(apt.RecurrenceInfo.ToXml()));
            app = back["S"].Appointment.DevXpressAppointment;
            Assert.That(new object[] { app.Type, app.Start, app.End, app.AllDay, app.Location }, Is.EqualTo(new object[] { AppointmentType.Normal, single.Start, single.End, true, "Office" }));

            // The restored pattern runs on its days and ends with its fifth occurrence (18 March).
            ExtendedAppointment occurrence = null;
            DateTime start = DateTime.MinValue, end = DateTime.MinValue;
            Assert.That(back["W"].IsCurrentlyRunning(new DateTime(2024, 3, 13, 7, 0, 0), ref occurrence, ref start, ref end), Is.True);
            Assert.That(back["W"].HasNextStart(new DateTime(2024, 3, 14, 7, 0, 0), ref occurrence, ref start, ref end), Is.True);
            Assert.That(start, Is.EqualTo(new DateTime(2024, 3, 18, 6, 30, 0)));
            Assert.That(back["W"].HasNextStart(new DateTime(2024, 3, 18, 7, 0, 0), ref occurrence, ref start, ref end), Is.False);
        }
    }
}
