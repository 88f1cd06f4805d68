using System;

namespace Sydefen.Definitions.PrayTimer
{
    /// <summary>
    /// The times of one day (only the time of day is meant).
    /// </summary>
    public class PrayTimes
    {
        public DateTime Fajr { get; set; }

        public DateTime Sunrise { get; set; }

        public DateTime Dhuhr { get; set; }

        public DateTime Asr { get; set; }

        public DateTime Sunset { get; set; }

        public DateTime Maghrib { get; set; }

        public DateTime Isha { get; set; }
    }
}
