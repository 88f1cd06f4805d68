using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.SimpleCalendar;
using Sydefen.DataPackets;
using Sydefen.Definitions.Calendar;

namespace Component.Tests
{
    /// <summary>
    /// The simple calendar as the runtime drives it: it keeps one appointment of the linked
    /// calendar and puts the view's edits of it into the calendar's data it sends back. (The way
    /// to the views is left out: its packet holds the outputs, whose colour is a WPF colour that
    /// Mono does not load.)
    /// </summary>
    [TestFixture]
    public class SimpleCalendarTests
    {
        [Test]
        public void TheViewsAppointmentGoesIntoTheCalendarsDataAndItsDeletionLeavesIt()
        {
            RecordingFacade net = new RecordingFacade();
            SimpleCalendarComponent calendar = ComponentRun.Start(new SimpleCalendarComponent(), net);
            try
            {
                // The calendar's data: one appointment of its own.
                ComponentRun.Receive(calendar, "Calendar", CalendarData(CalendarDataSender.CalendarComponent, Appointment("A1", "Office")));

                // The view saves the simple calendar's appointment.
                CalendarEditorTCDP edit = new CalendarEditorTCDP(calendar.ID) { ClientID = 3 };
                edit.Data.Appointments = new List<CalendarAppointmentPacket> { CalendarAppointmentConverter.GetCalendarAppointmentPacket(Appointment("S1", "Heating")) };
                calendar.DataReceivedFromViewModel(edit);

                CalendarToEditorData toCalendar = (CalendarToEditorData)net.SentOn("Calendar").Last();
                Assert.That(toCalendar.Appointments.Keys, Is.EquivalentTo(new[] { "A1", "S1" }));
                Assert.That(toCalendar.IsSimpleCalendarPacket, Is.True);
                Assert.That(toCalendar.ClientID, Is.EqualTo(3));
                Assert.That(calendar.SimpleCalendarAppointment.Name, Is.EqualTo("S1"));

                // The view changes it: the changed one replaces it.
                ComponentRun.Receive(calendar, "Calendar", CalendarData(CalendarDataSender.CalendarComponent, Appointment("A1", "Office"), Appointment("S1", "Heating")));
                edit = new CalendarEditorTCDP(calendar.ID) { ClientID = 3 };
                edit.Data.Appointments = new List<CalendarAppointmentPacket> { CalendarAppointmentConverter.GetCalendarAppointmentPacket(Appointment("S1", "Heating on")) };
                calendar.DataReceivedFromViewModel(edit);

                toCalendar = (CalendarToEditorData)net.SentOn("Calendar").Last();
                Assert.That(toCalendar.Appointments.Keys, Is.EquivalentTo(new[] { "A1", "S1" }));
                Assert.That(toCalendar.Appointments["S1"].Appointment.DevXpressAppointment.Subject, Is.EqualTo("Heating on"));

                // The view deletes it: it leaves the calendar's data.
                CalendarEditorTCDP delete = new CalendarEditorTCDP(calendar.ID) { ClientID = 3 };
                delete.Data.Appointments = new List<CalendarAppointmentPacket>();
                calendar.DataReceivedFromViewModel(delete);

                toCalendar = (CalendarToEditorData)net.SentOn("Calendar").Last();
                Assert.That(toCalendar.Appointments.Keys, Is.EquivalentTo(new[] { "A1" }));
                Assert.That(calendar.SimpleCalendarAppointment, Is.Null);
            }
            finally
            {
                ComponentRun.Stop(calendar);
            }
        }

        private static CalendarToEditorData CalendarData(CalendarDataSender sender, params CalendarAppointment[] appointments)
        {
            CalendarToEditorData data = new CalendarToEditorData { Sender = sender, Appointments = new CalendarAppointmentList() };
            foreach (CalendarAppointment appointment in appointments)
            {
                data.Appointments.AddCandidate(appointment);
            }
            return data;
        }

        private static CalendarAppointment Appointment(string name, string subject)
        {
            Appointment apt = StaticAppointmentFactory.CreateAppointment(AppointmentType.Normal,
                new DateTime(2024, 3, 4, 6, 30, 0), new DateTime(2024, 3, 4, 8, 0, 0), subject);
            return new CalendarAppointment { Name = name, Appointment = new ExtendedAppointment(name, apt) };
        }
    }
}
