using System;

namespace Sydefen
{
    /// <summary>
    /// Definitions of the analog clock and the date/time display. In the root namespace Sydefen,
    /// the one its users (Sydefen.DataPackets) see without an import.
    /// </summary>
    public class AnalogClockDef
    {
        /// <summary>
        /// The time zone whose time a clock shows.
        /// </summary>
        [Serializable]
        public class TimeZoneAnalogClock
        {
        }
    }
}
