/*
 * Describes the per-device part of a devices JSON payload for Newtonsoft.Json: identification
 * labels, and a State object holding program, timing, temperature, signal, remote-control and
 * eco-feedback readings. TypeClass entries pair a raw number with localized text and are reused
 * throughout State. Serialize.ToJson writes a string-keyed dictionary of device responses with the
 * shared Converter.Settings. The local DecodeArrayConverter mirrors the one in the device-ident
 * namespace and passes each swids item through ParseStringConverter.
 */
namespace Sydefen.ComponentUtils.Torrito.DevicesResponse
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using ParseStringConverter = Sydefen.ComponentUtils.Chirp.ProfileResponse.ParseStringConverter;

    public class DeviceIdentLabel
    {
        [JsonProperty("fabNumber")]
        public string FabNumber { get; set; }

        /// <summary>
        /// Kept as a plain string here, unlike the long? in the device-ident model, so its text is
        /// taken as-is with no numeric conversion.
        /// </summary>
        [JsonProperty("fabIndex")]
        public string FabIndex { get; set; }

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
        /// <summary>
        /// With NullValueHandling.Ignore, a null value is left out when writing, and a null in the
        /// input leaves the property unset. Unit behaves the same way, while value_raw and
        /// value_localized write explicit nulls.
        /// </summary>
        [JsonProperty("key_localized", NullValueHandling = NullValueHandling.Ignore)]
        public string KeyLocalized { get; set; }

        [JsonProperty("value_raw")]
        public long? ValueRaw { get; set; }

        [JsonProperty("value_localized")]
        public string ValueLocalized { get; set; }

        [JsonProperty("unit", NullValueHandling = NullValueHandling.Ignore)]
        public string Unit { get; set; }
    }

    public class XkmIdentLabel
    {
        [JsonProperty("techType")]
        public string TechType { get; set; }

        [JsonProperty("releaseVersion")]
        public string ReleaseVersion { get; set; }
    }

    public class State
    {
        [JsonProperty("ProgramID")]
        public TypeClass ProgramId { get; set; }

        [JsonProperty("status")]
        public TypeClass Status { get; set; }

        [JsonProperty("programType")]
        public TypeClass ProgramType { get; set; }

        [JsonProperty("programPhase")]
        public TypeClass ProgramPhase { get; set; }

        /// <summary>
        /// These time arrays carry no converter, so they use the serializer's default long[]
        /// handling; only swids goes through DecodeArrayConverter.
        /// </summary>
        [JsonProperty("remainingTime")]
        public long[] RemainingTime { get; set; }

        [JsonProperty("startTime")]
        public long[] StartTime { get; set; }

        /// <summary>
        /// A list of TypeClass entries rather than a single one; temperature and plateStep share
        /// this shape.
        /// </summary>
        [JsonProperty("targetTemperature")]
        public TypeClass[] TargetTemperature { get; set; }

        [JsonProperty("temperature")]
        public TypeClass[] Temperature { get; set; }

        /// <summary>
        /// Nullable bools stay null when the payload omits the key, so a missing signal is
        /// distinguishable from false.
        /// </summary>
        [JsonProperty("signalInfo")]
        public bool? SignalInfo { get; set; }

        [JsonProperty("signalFailure")]
        public bool? SignalFailure { get; set; }

        [JsonProperty("signalDoor")]
        public bool? SignalDoor { get; set; }

        [JsonProperty("remoteEnable")]
        public RemoteEnable RemoteEnable { get; set; }

        [JsonProperty("light")]
        public long? Light { get; set; }

        [JsonProperty("elapsedTime")]
        public long[] ElapsedTime { get; set; }

        [JsonProperty("spinningSpeed")]
        public TypeClass SpinningSpeed { get; set; }

        [JsonProperty("dryingStep")]
        public TypeClass DryingStep { get; set; }

        [JsonProperty("ventilationStep")]
        public TypeClass VentilationStep { get; set; }

        [JsonProperty("plateStep")]
        public TypeClass[] PlateStep { get; set; }

        [JsonProperty("ecoFeedback")]
        public EcoFeedback EcoFeedback { get; set; }

        [JsonProperty("batteryLevel")]
        public long? BatteryLevel { get; set; }
    }

    public class EcoFeedback
    {
        [JsonProperty("currentWaterConsumption")]
        public CurrentConsumption CurrentWaterConsumption { get; set; }

        [JsonProperty("currentEnergyConsumption")]
        public CurrentConsumption CurrentEnergyConsumption { get; set; }

        [JsonProperty("waterforecast")]
        public long? Waterforecast { get; set; }

        [JsonProperty("energyforecast")]
        public long? Energyforecast { get; set; }
    }

    public class CurrentConsumption
    {
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Declared as float? rather than long?, so fractional consumption values are kept, and a
        /// missing value stays null.
        /// </summary>
        [JsonProperty("value")]
        public float? Value { get; set; }
    }

    public class RemoteEnable
    {
        [JsonProperty("fullRemoteControl")]
        public bool? FullRemoteControl { get; set; }

        [JsonProperty("smartGrid")]
        public bool? SmartGrid { get; set; }

        [JsonProperty("mobileStart")]
        public bool? MobileStart { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Serializes a whole dictionary keyed by string, applying the same Converter.Settings used
        /// for this namespace's types.
        /// </summary>
        public static string ToJson(this Dictionary<string, DevicesResponse> self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Same options as the device-ident settings: metadata-like properties stay ordinary data,
        /// date-like strings stay strings, and dates without a zone are read as UTC.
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

    internal class DecodeArrayConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long[]);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // Steps from StartArray onto the first element. An empty array ends the loop at once
            // and returns an empty long[].
            reader.Read();
            var value = new List<long>();
            while (reader.TokenType != JsonToken.EndArray)
            {
                var converter = ParseStringConverter.Singleton;
                var arrayItem = (long)converter.ReadJson(reader, typeof(long), null, serializer);
                value.Add(arrayItem);
                // Advances past the element just converted; this relies on the element converter
                // leaving the reader where it found it.
                reader.Read();
            }
            return value.ToArray();
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            var value = (long[])untypedValue;
            // Opens the array, then writes each item through ParseStringConverter in order before
            // closing it.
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
