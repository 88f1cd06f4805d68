using System;

namespace Sydefen.Definitions.Weather
{
    /// <summary>
    /// The place the weather component asks the weather for: the name the user searched for and its
    /// latitude and longitude in degrees, as the location editor shows them (text).
    /// </summary>
    [Serializable]
    public class WeatherLocactionData : ICloneable
    {
        public string Location { get; set; } = string.Empty;

        public string LocationLatitude { get; set; } = string.Empty;

        public string LocationLongitude { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
