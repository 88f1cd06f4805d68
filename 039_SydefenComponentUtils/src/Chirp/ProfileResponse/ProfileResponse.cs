/*
 * JSON model for a single device-profile response, with FromJson and ToJson helpers that share one
 * settings object. IDs that arrive as JSON strings are read into long through
 * ParseStringConverter, which ProfilesResponse also uses. Date strings are left unparsed by the
 * reader and converted to DateTimeOffset by the ISO converter, which assumes UTC when no offset is
 * given.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Chirp.ProfileResponse
{
    public class ProfileResponse
    {
        [JsonProperty("deviceProfile")]
        public DeviceProfile DeviceProfile { get; set; }

        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

		public static ProfileResponse FromJson(string json) => JsonConvert.DeserializeObject<ProfileResponse>(json, Converter.Settings);
	}

    public class DeviceProfile
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Arrives as a JSON string; ParseStringConverter turns it into a long and writes it back
        /// as a string.
        /// </summary>
        [JsonProperty("organizationID")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long OrganizationId { get; set; }

        [JsonProperty("networkServerID")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NetworkServerId { get; set; }

        [JsonProperty("supportsClassB")]
        public bool SupportsClassB { get; set; }

        [JsonProperty("classBTimeout")]
        public long ClassBTimeout { get; set; }

        [JsonProperty("pingSlotPeriod")]
        public long PingSlotPeriod { get; set; }

        [JsonProperty("pingSlotDR")]
        public long PingSlotDr { get; set; }

        [JsonProperty("pingSlotFreq")]
        public long PingSlotFreq { get; set; }

        [JsonProperty("supportsClassC")]
        public bool SupportsClassC { get; set; }

        [JsonProperty("classCTimeout")]
        public long ClassCTimeout { get; set; }

        [JsonProperty("macVersion")]
        public string MacVersion { get; set; }

        [JsonProperty("regParamsRevision")]
        public string RegParamsRevision { get; set; }

        [JsonProperty("rxDelay1")]
        public long RxDelay1 { get; set; }

        [JsonProperty("rxDROffset1")]
        public long RxDrOffset1 { get; set; }

        [JsonProperty("rxDataRate2")]
        public long RxDataRate2 { get; set; }

        [JsonProperty("rxFreq2")]
        public long RxFreq2 { get; set; }

        /// <summary>
        /// Left untyped, so each element keeps whatever form Json.NET produces for its token.
        /// </summary>
        [JsonProperty("factoryPresetFreqs")]
        public  object[] FactoryPresetFreqs { get; set; }

        [JsonProperty("maxEIRP")]
        public long MaxEirp { get; set; }

        [JsonProperty("maxDutyCycle")]
        public long MaxDutyCycle { get; set; }

        [JsonProperty("supportsJoin")]
        public bool SupportsJoin { get; set; }

        [JsonProperty("rfRegion")]
        public string RfRegion { get; set; }

        [JsonProperty("supports32BitFCnt")]
        public bool Supports32BitFCnt { get; set; }

        [JsonProperty("payloadCodec")]
        public string PayloadCodec { get; set; }

        [JsonProperty("payloadEncoderScript")]
        public string PayloadEncoderScript { get; set; }

        [JsonProperty("payloadDecoderScript")]
        public string PayloadDecoderScript { get; set; }

        [JsonProperty("geolocBufferTTL")]
        public long GeolocBufferTtl { get; set; }

        [JsonProperty("geolocMinBufferSize")]
        public long GeolocMinBufferSize { get; set; }

        [JsonProperty("tags")]
        public Tags Tags { get; set; }

        [JsonProperty("uplinkInterval")]
        public string UplinkInterval { get; set; }
    }

    /// <summary>
    /// Has no members, so any JSON object under 'tags' deserializes to an empty instance with its
    /// keys dropped, and ToJson writes it back as an empty object.
    /// </summary>
    public  class Tags
    {
    }

    public static class Serialize
    {
        public static string ToJson(this ProfileResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// With MetadataPropertyHandling.Ignore, keys such as $type and $id are not read as
        /// metadata. DateParseHandling.None stops the reader from turning date strings into
        /// DateTime, so the ISO converter sees the original text and offset.
        /// </summary>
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


    //Needed to read the OrganizationId/NetworkServerID etc.
    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        /// <summary>
        /// A JSON null gives null; any other token is read as a string and must parse as Int64, so
        /// "42" gives 42 and "abc" throws.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            if (Int64.TryParse(value, out l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }

        /// <summary>
        /// Writes the number back as a JSON string, so a value read from "42" is written as "42",
        /// the same form it arrived in.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            long Value = (long)untypedValue;
            serializer.Serialize(writer, Value.ToString());
            return;
        }

        /// <summary>
        /// Shared instance; the JsonConverter attributes above create their own instances from the
        /// type.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
