/*
 * Newtonsoft model of the single-location reply read by GetLocationDevices. data holds the
 * location's type, id and attributes, and the attributes give its name and its device ids, each
 * with a timestamp. The classes live in their own namespace, so the same names in
 * LocationsResponse do not clash. FromJson deserializes with the shared Converter.Settings.
 */
namespace Sydefen.ComponentUtils.GardenaNew.LocationResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class LocationResponse
    {
        /// <summary>
        /// GetLocationDevices treats a null Data as failure.
        /// </summary>
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    public partial class Data
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("attributes")]
        public Attributes Attributes { get; set; }
    }

    public partial class Attributes
    {
        [JsonProperty("name")]
        public Name Name { get; set; }

        [JsonProperty("devices")]
        public Devices Devices { get; set; }
    }

    public partial class Devices
    {
        /// <summary>
        /// Device ids of the location, as strings.
        /// </summary>
        [JsonProperty("value")]
        public string[] Value { get; set; }

        [JsonProperty("timestamp")]
        public System.DateTimeOffset Timestamp { get; set; }
    }

    public partial class Name
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("timestamp")]
        public System.DateTimeOffset Timestamp { get; set; }
    }

    public partial class LocationResponse
    {
        public static LocationResponse FromJson(string json) => JsonConvert.DeserializeObject<LocationResponse>(json, Converter.Settings);
    }
}
