namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// An appointment of a calendar under its unique name.
    /// </summary>
    public class CalendarAppointment
    {
        public string Name { get; set; }

        public ExtendedAppointment Appointment { get; set; }
    }
}
