using System;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.CalendarEditor;
using Sydefen.DataPackets;
using Sydefen.Definitions.Calendar;

namespace Component.Tests
{
    /// <summary>
    /// The calendar editor as the runtime drives it: the appointments edited in a view go to the
    /// calendar component as the view's data. (The other way, to the views, converts the outputs,
    /// whose colour is a WPF colour that Mono does not load.)
    /// </summary>
    [TestFixture]
    public class CalendarEditorTests
    {
        [Test]
        public void LockStateFromTheNetReachesTheViews()
        {
            RecordingViews views = new RecordingViews();
            CalendarEditorComponent editor = ComponentRun.Start(new CalendarEditorComponent(), new RecordingFacade(), views);
            try
            {
                ComponentRun.Receive(editor, "LockUsage", true);

                Assert.That(views.Data.ConvertAll(p => ((CalendarEditorTCDP)p).LockUsage), Is.EqualTo(new bool?[] { true }));
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }

        [Test]
        public void AppointmentsEditedInAViewReachTheCalendar()
        {
            RecordingFacade net = new RecordingFacade();
            CalendarEditorComponent editor = ComponentRun.Start(new CalendarEditorComponent(), net);
            try
            {
                Appointment apt = StaticAppointmentFactory.CreateAppointment(AppointmentType.Normal,
                    new DateTime(2024, 3, 4, 6, 30, 0), new DateTime(2024, 3, 4, 8, 0, 0), "Comfort");
                CalendarAppointment edited = new CalendarAppointment { Name = "A2", Appointment = new ExtendedAppointment("A2", apt) };
                CalendarEditorTCDP edit = new CalendarEditorTCDP(editor.ID) { ClientID = 4 };
                edit.Data.Appointments = new[] { CalendarAppointmentConverter.GetCalendarAppointmentPacket(edited) }.ToList();

                editor.DataReceivedFromViewModel(edit);

                CalendarToEditorData toCalendar = (CalendarToEditorData)net.SentOn("Calendar").Single();
                Assert.That(toCalendar.Sender, Is.EqualTo(CalendarDataSender.VisualizationClient));
                Assert.That(toCalendar.ClientID, Is.EqualTo(4));
                Assert.That(toCalendar.Appointments.Keys, Is.EqualTo(new[] { "A2" }));
                Assert.That(toCalendar.Appointments["A2"].Appointment.DevXpressAppointment.Subject, Is.EqualTo("Comfort"));
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }
    }
}
