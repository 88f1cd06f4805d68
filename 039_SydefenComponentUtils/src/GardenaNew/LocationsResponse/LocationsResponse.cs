/*
 * Newtonsoft model of the reply that lists all locations. The JSON data array is mapped to
 * Locations, and each entry carries its type, its id and a name with a timestamp. Unlike the
 * single-location model, it includes no device ids.
 */
namespace Sydefen.ComponentUtils.GardenaNew.LocationsResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class LocationsResponse
    {
        /// <summary>
        /// The JSON key data maps to Locations; a missing key leaves it null, which GetLocations
        /// treats as failure.
        /// </summary>
        [JsonProperty("data")]
        public Data[] Locations { get; set; }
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
    }

    public partial class Name
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("timestamp")]
        public DateTimeOffset Timestamp { get; set; }
    }

    public partial class LocationsResponse
    {
        public static LocationsResponse FromJson(string json) => JsonConvert.DeserializeObject<LocationsResponse>(json, Converter.Settings);
    }   
}
