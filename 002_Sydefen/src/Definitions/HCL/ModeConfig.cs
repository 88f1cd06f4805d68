using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.HCL
{
    /// <summary>
    /// Timing of the light cycle: the mode, the free period and its active time (minutes), or the
    /// daily start and end time.
    /// </summary>
    [Serializable]
    public class ModeConfig : ICloneable
    {
        public Mode Mode { get; set; } = Mode.FreePeriod;

        /// <summary>
        /// A finished free period starts again.
        /// </summary>
        public bool EndlessLoop { get; set; }

        /// <summary>
        /// Length of the free period in minutes.
        /// </summary>
        public int FreePeriod_Period { get; set; } = 1440;

        /// <summary>
        /// Active part of the free period in minutes.
        /// </summary>
        public int FreePeriod_ActiveTime { get; set; } = 1440;

        /// <summary>
        /// Daily start of the active time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan Period24_StartTime { get; set; }

        /// <summary>
        /// Daily end of the active time; before the start it lies on the next day.
        /// </summary>
        [XmlIgnore]
        public TimeSpan Period24_EndTime { get; set; }

        /// <summary>
        /// Period24_StartTime in its saved form (XmlSerializer does not write a TimeSpan).
        /// </summary>
        public long Period24_StartTicks
        {
            get { return Period24_StartTime.Ticks; }
            set { Period24_StartTime = new TimeSpan(value); }
        }

        /// <summary>
        /// Period24_EndTime in its saved form.
        /// </summary>
        public long Period24_EndTicks
        {
            get { return Period24_EndTime.Ticks; }
            set { Period24_EndTime = new TimeSpan(value); }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
