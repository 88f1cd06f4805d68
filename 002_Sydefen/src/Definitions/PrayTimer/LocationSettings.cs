using System;

namespace Sydefen.Definitions.PrayTimer
{
    /// <summary>
    /// Place the prayer timer computes the times for: latitude and longitude in degrees, as the
    /// editor's text (a comma or a dot as decimal separator).
    /// </summary>
    [Serializable]
    public class LocationSettings : ICloneable
    {
        /// <summary>
        /// Latitude in degrees, north positive.
        /// </summary>
        public string Latitude { get; set; } = string.Empty;

        /// <summary>
        /// Longitude in degrees, east positive.
        /// </summary>
        public string Longitude { get; set; } = string.Empty;

        public object Clone()
        {
            return new LocationSettings() { Latitude = Latitude, Longitude = Longitude };
        }
    }
}
