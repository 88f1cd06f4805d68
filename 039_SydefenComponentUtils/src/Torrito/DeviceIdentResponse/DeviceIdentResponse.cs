/*
 * Maps a device-identification JSON payload onto typed classes with Newtonsoft.Json. FromJson and
 * the ToJson extension both use the shared Converter.Settings, so reading and writing apply the
 * same options. The fabIndex and matNumber values pass through ParseStringConverter, which is
 * borrowed from another namespace. The swids array is read element by element through
 * DecodeArrayConverter, which hands each item to that same converter.
 */
namespace Sydefen.ComponentUtils.Torrito.DeviceIdentResponse
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using ParseStringConverter = Sydefen.ComponentUtils.Chirp.ProfileResponse.ParseStringConverter;

    //
    // To parse this JSON data, add NuGet 'Newtonsoft.Json' then do:
    //
    //    using Sydefen.ComponentUtils.Torrito.DeviceIdentResponse;
    //
    //    var deviceIdentResponse = DeviceIdentResponse.FromJson(jsonString);

    public class DeviceIdentResponse
    {
        [JsonProperty("type")]
        public TypeClass Type { get; set; }

        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }

        [JsonProperty("deviceIdentLabel")]
        public DeviceIdentLabel DeviceIdentLabel { get; set; }

        [JsonProperty("xkmIdentLabel")]
        public XkmIdentLabel XkmIdentLabel { get; set; }

        /// <summary>
        /// Deserializes with Converter.Settings rather than default settings, so the date and
        /// metadata options below apply to the whole object graph.
        /// </summary>
        public static DeviceIdentResponse FromJson(string json) => JsonConvert.DeserializeObject<DeviceIdentResponse>(json, Converter.Settings);
    }

    public class DeviceIdentLabel
    {
        [JsonProperty("fabNumber")]
        public string FabNumber { get; set; }

        /// <summary>
        /// Declared as long? with a converter, unlike the string-typed fabIndex in the devices
        /// model, so the value is turned into a number by ParseStringConverter.
        /// </summary>
        [JsonProperty("fabIndex")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long? FabIndex { get; set; }

        [JsonProperty("techType")]
        public string TechType { get; set; }

        [JsonProperty("matNumber")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long? MatNumber { get; set; }

        [JsonProperty("swids")]
        [JsonConverter(typeof(DecodeArrayConverter))]
        public long[] Swids { get; set; }
    }

    public class TypeClass
    {
        [JsonProperty("key_localized")]
        public string KeyLocalized { get; set; }

        [JsonProperty("value_raw")]
        public long? ValueRaw { get; set; }

        [JsonProperty("value_localized")]
        public string ValueLocalized { get; set; }
    }

    public class XkmIdentLabel
    {
        [JsonProperty("techType")]
        public string TechType { get; set; }

        [JsonProperty("releaseVersion")]
        public string ReleaseVersion { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this DeviceIdentResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// MetadataPropertyHandling.Ignore treats properties like $type or $id as ordinary data.
        /// DateParseHandling.None keeps date-like strings as strings instead of turning them into
        /// DateTime. The ISO converter with AssumeUniversal reads a date that has no zone as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal },
            },
        };
    }

    /// <summary>
    /// Reads and writes a long[] one element at a time, delegating each element to
    /// ParseStringConverter.Singleton.
    /// </summary>
    internal class DecodeArrayConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long[]);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // The reader arrives on the StartArray token, and this Read moves it onto the first
            // element. For an empty array it lands straight on EndArray, so the loop never runs
            // and an empty long[] is returned.
            reader.Read();
            var value = new List<long>();
            while (reader.TokenType != JsonToken.EndArray)
            {
                var converter = ParseStringConverter.Singleton;
                var arrayItem = (long)converter.ReadJson(reader, typeof(long), null, serializer);
                value.Add(arrayItem);
                // The element conversion leaves the reader on the element it read, so this Read
                // advances to the next token. For [3,7] the loop adds 3, then 7, then stops on
                // EndArray.
                reader.Read();
            }
            return value.ToArray();
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            var value = (long[])untypedValue;
            // Each item is written by ParseStringConverter between the array brackets, so the
            // written form of an element is whatever that converter emits for a long.
            writer.WriteStartArray();
            foreach (var arrayItem in value)
            {
                var converter = ParseStringConverter.Singleton;
                converter.WriteJson(writer, arrayItem, serializer);
            }
            writer.WriteEndArray();
            return;
        }

        public static readonly DecodeArrayConverter Singleton = new DecodeArrayConverter();
    }
}
