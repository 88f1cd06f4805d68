/*
 * Converts calendar appointments to and from CalendarAppointmentPacket by copying values field by
 * field. A CalendarAppointment wraps an ExtendedAppointment, which wraps a DevExpress appointment,
 * and the packet flattens both layers into one object. The reverse method rebuilds the layers in
 * order: name first, then the ExtendedAppointment with a newly created DevExpress appointment,
 * then the remaining values.
 */
using System;
using DevExpress.XtraScheduler.Compatibility;
using Sydefen.Definitions.Calendar;

namespace Sydefen.DataPackets
{
    public static class CalendarAppointmentConverter
    {
		public static CalendarAppointmentPacket GetCalendarAppointmentPacket(CalendarAppointment appointment)
        {
			CalendarAppointmentPacket packet = new CalendarAppointmentPacket();
            // The appointment's Name travels as the packet's UniqueName and is restored as Name.
            packet.UniqueName = appointment.Name;
            packet.OutputId = appointment.Appointment.OutputId;
            packet.SendStartValue = appointment.Appointment.SendStartValue;
            packet.SendEndValue = appointment.Appointment.SendEndValue;
			// Description, times, type, label and subject come from the wrapped DevExpress
			// appointment; the other values come from the ExtendedAppointment itself.
			packet.Description = appointment.Appointment.DevXpressAppointment.Description;
			packet.EndTime = appointment.Appointment.DevXpressAppointment.End;
			packet.EventType = appointment.Appointment.DevXpressAppointment.Type;
			packet.Label = appointment.Appointment.DevXpressAppointment.LabelId;
			packet.StartTime = appointment.Appointment.DevXpressAppointment.Start;
			packet.Subject = appointment.Appointment.DevXpressAppointment.Subject;
			packet.RecurrenceInfoXml = appointment.Appointment.ReccurrenceInfoXml;
			packet.SyncOutlook = appointment.Appointment.SyncOutlook;
			packet.iCalImport = appointment.Appointment.iCalImport;
			packet.LocationField = appointment.Appointment.LocationField;
			
            return packet;
        }
		
		public static CalendarAppointment GetCalendarAppointment(CalendarAppointmentPacket packet)
        {
            CalendarAppointment appointment = new CalendarAppointment();
            appointment.Name = packet.UniqueName;
			// Name must already be set because the ExtendedAppointment is built from it, and the
			// event type is not assigned later but handed to
			// StaticAppointmentFactory.CreateAppointment, so the DevExpress appointment exists
			// with that type before the following assignments write onto it.
			appointment.Appointment = new ExtendedAppointment(appointment.Name, StaticAppointmentFactory.CreateAppointment(packet.EventType));
			appointment.Appointment.OutputId = packet.OutputId;
			appointment.Appointment.SendStartValue = packet.SendStartValue;
			appointment.Appointment.SendEndValue = packet.SendEndValue;
			
			appointment.Appointment.DevXpressAppointment.Description = packet.Description;
			appointment.Appointment.DevXpressAppointment.Start = packet.StartTime;
			appointment.Appointment.DevXpressAppointment.End = packet.EndTime;
			appointment.Appointment.DevXpressAppointment.LabelId = packet.Label;
			appointment.Appointment.DevXpressAppointment.Subject = packet.Subject;
			appointment.Appointment.ReccurrenceInfoXml = packet.RecurrenceInfoXml;

			appointment.Appointment.SendStartValue = packet.SendStartValue;
			appointment.Appointment.SendEndValue = packet.SendEndValue;
			appointment.Appointment.SyncOutlook = packet.SyncOutlook;
			appointment.Appointment.iCalImport = packet.iCalImport;
			appointment.Appointment.LocationField = packet.LocationField;
			
			
            return appointment;
        }
    }
}
