/*
 * Copies calendar output settings between CalendarOutput and CalendarOutputPacket, one property at
 * a time in both directions. Three names differ across the boundary: ID and Id, OutputColor and
 * Color, AppointmentVisible and AppointmentsVisible; SelectedUsers is passed across as it stands.
 */
using Sydefen.Definitions.Calendar;

namespace Sydefen.DataPackets
{
    public static class CalendarOutputConverter
    {
		public static CalendarOutputPacket GetCalendarOutputPacket(CalendarOutput output)
        {
            CalendarOutputPacket packet = new CalendarOutputPacket
            {
                Id = output.ID,
                Name = output.Name,
                Color = output.OutputColor,
                SelectedUsers = output.SelectedUsers,
                AppointmentsVisible = output.AppointmentVisible
            };

            return packet;
        }
		
		public static CalendarOutput GetCalendarOutput(CalendarOutputPacket packet)
        {
            CalendarOutput output = new CalendarOutput
            {
                ID = packet.Id,
                Name = packet.Name,
                OutputColor = packet.Color,
                SelectedUsers = packet.SelectedUsers,
                AppointmentVisible = packet.AppointmentsVisible
            };

            return output;
        }
    }
}
