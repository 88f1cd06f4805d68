/*
 * Deserializes a {"rooms":[...]} reply into RoomsResponse.Rooms with Newtonsoft.Json, and
 * serializes it back through the ToJson extension. Both directions use the Converter settings
 * below, which match the other response types.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.Rooms_Response
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class RoomsResponse
    {
        /// <summary>
        /// Left null when the key is absent, which GetRooms treats as failure.
        /// </summary>
        [JsonProperty("rooms")]
        public string[] Rooms { get; set; }

        public static RoomsResponse FromJson(string json) => JsonConvert.DeserializeObject<RoomsResponse>(json, Sydefen.ComponentUtils.FrogBlue.Responses.Rooms_Response.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this RoomsResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.Rooms_Response.Converter.Settings);
    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
