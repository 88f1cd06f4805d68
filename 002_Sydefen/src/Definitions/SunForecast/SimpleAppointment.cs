using System;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// An appointment of a channel as the forecast places it: start, end, the calendar entry's
    /// name, subject and description, and whether it was forced (placed without enough sun).
    /// </summary>
    [Serializable]
    public class SimpleAppointment
    {
        public SimpleAppointment()
        {
        }

        public SimpleAppointment(DateTime start, DateTime end, string name, string subject, string description)
        {
            Start = start;
            End = end;
            Name = name;
            Subject = subject;
            Description = description;
        }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public string Name { get; set; } = "";

        public string Subject { get; set; } = "";

        public string Description { get; set; } = "";

        public bool Forced { get; set; }

        /// <summary>
        /// The moment lies in the appointment (from its start, before its end).
        /// </summary>
        public bool IsCurrentlyRunning(DateTime now)
        {
            return Start <= now && now < End;
        }

        public bool IsAlreadyFinished(DateTime now)
        {
            return End <= now;
        }
    }
}
