using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using NUnit.Framework;
using Sydefen.DataPackets;
using Sydefen.Definitions.Calendar;

namespace DataPackets.Tests
{
    /// <summary>
    /// Calendar appointments as the calendar editor and the calendar component pass them in
    /// packets: the scheduler appointment flattened into the packet, its recurrence as XML text.
    /// </summary>
    [TestFixture]
    public class CalendarAppointmentConverterTests
    {
        [Test]
        public void RecurringAppointmentComesBackFromItsPacketWithItsRecurrence()
        {
            Appointment weekly = StaticAppointmentFactory.CreateAppointment(AppointmentType.Pattern,
                new DateTime(2024, 3, 4, 6, 30, 0), new DateTime(2024, 3, 4, 8, 0, 0), "Heating comfort");
            weekly.RecurrenceInfo.Type = RecurrenceType.Weekly;
            weekly.RecurrenceInfo.WeekDays = WeekDays.Monday | WeekDays.Friday;
            weekly.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
            weekly.RecurrenceInfo.OccurrenceCount = 10;
            Guid output = Guid.NewGuid();
            CalendarAppointment sent = new CalendarAppointment
            {
                Name = "A1",
                Appointment = new ExtendedAppointment("A1", weekly) { OutputId = output, SendStartValue = true }
            };

            CalendarAppointmentPacket packet = CalendarAppointmentConverter.GetCalendarAppointmentPacket(sent);
            CalendarAppointment received = CalendarAppointmentConverter.GetCalendarAppointment(packet);

            Appointment back = received.Appointment.DevXpressAppointment;
            Assert.That(received.Name, Is.EqualTo("A1"));
            Assert.That(received.Appointment.OutputId, Is.EqualTo(output));
            Assert.That(received.Appointment.SendStartValue && !received.Appointment.SendEndValue, Is.True);
            Assert.That(back.Type, Is.EqualTo(AppointmentType.Pattern));
            Assert.That(back.Start, Is.EqualTo(weekly.Start));
            Assert.That(back.End, Is.EqualTo(weekly.End));
            Assert.That(back.Subject, Is.EqualTo("Heating comfort"));
            Assert.That(back.RecurrenceInfo.WeekDays, Is.EqualTo(WeekDays.Monday | WeekDays.Friday));
            Assert.That(back.RecurrenceInfo.OccurrenceCount, Is.EqualTo(10));
        }
    }
}
