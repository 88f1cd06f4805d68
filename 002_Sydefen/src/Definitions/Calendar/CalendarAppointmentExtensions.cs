using System;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// The form of CalendarAppointment.IsCurrentlyRunning that the OCPP component and the sun
    /// forecast's placer call: the occurrence and its times given back by out (the calendar and
    /// Feig components call the instance method by ref; C# cannot overload on ref and out alone).
    /// </summary>
    public static class CalendarAppointmentExtensions
    {
        public static bool IsCurrentlyRunning(this CalendarAppointment appointment, DateTime now, out ExtendedAppointment occurrence, out DateTime start, out DateTime end)
        {
            occurrence = null;
            start = DateTime.MinValue;
            end = DateTime.MinValue;
            return appointment.IsCurrentlyRunning(now, ref occurrence, ref start, ref end);
        }
    }
}
