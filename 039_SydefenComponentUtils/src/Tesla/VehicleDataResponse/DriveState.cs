using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// The drive state object of the vehicle data: position, heading, speed and gear. Every value type is nullable: a key
    /// the service leaves out stays null.
    /// </summary>
    public class DriveState
    {
        [JsonProperty("gps_as_of")]
        public long? GpsAsOf { get; set; }

        [JsonProperty("heading")]
        public long? Heading { get; set; }

        [JsonProperty("latitude")]
        public double? Latitude { get; set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; set; }

        [JsonProperty("native_latitude")]
        public double? NativeLatitude { get; set; }

        [JsonProperty("native_location_supported")]
        public long? NativeLocationSupported { get; set; }

        [JsonProperty("native_longitude")]
        public double? NativeLongitude { get; set; }

        [JsonProperty("native_type")]
        public string NativeType { get; set; }

        [JsonProperty("power")]
        public double? Power { get; set; }

        [JsonProperty("shift_state")]
        public string ShiftState { get; set; }

        [JsonProperty("speed")]
        public double? Speed { get; set; }
    }
}
