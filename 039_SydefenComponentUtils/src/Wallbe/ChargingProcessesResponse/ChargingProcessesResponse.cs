/*
 * Maps the JSON of a charging-process listing to typed classes with Newtonsoft.Json, and back.
 * FromJson and the ToJson extension share Converter.Settings. Its custom converters translate the
 * string codes of Command, TypeEnum and ReferenceEnum to enum values. They also read a reference
 * that may be either the code "OCPP" or a GUID into ReferenceUnion. An unknown code makes its
 * converter throw rather than fall back to a default, so one new value in the JSON fails the whole
 * call.
 */
namespace Sydefen.ComponentUtils.Wallbe.ChargingProcessesResponse {
    using System;
    using System.Net;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// One page of charging processes: Content holds the records, and Page the size, number and
    /// totals reported with them.
    /// </summary>
    public class ChargingProcessesResponse {
        [JsonProperty("content")]
        public List<Content> Content { get; set; }

        [JsonProperty("page")]
        public Page Page { get; set; }

        /// <summary>
        /// Deserializes with Converter.Settings so the custom enum and reference converters apply;
        /// a code they do not know makes the call throw.
        /// </summary>
        public static ChargingProcessesResponse FromJson(string json) => JsonConvert.DeserializeObject<ChargingProcessesResponse>(json, Converter.Settings);
    }

    /// <summary>
    /// Nullable numbers and flags stay null when their key is missing, whereas the Guid and
    /// DateTimeOffset members then keep Guid.Empty and DateTimeOffset.MinValue.
    /// </summary>
    public class Content {
        [JsonProperty("metadata")]
        public Metadata Metadata { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("shortId")]
        public long? ShortId { get; set; }

        [JsonProperty("chargingStationId")]
        public Guid ChargingStationId { get; set; }

        [JsonProperty("chargingPointId")]
        public Guid ChargingPointId { get; set; }

        [JsonProperty("startedAt")]
        public DateTimeOffset StartedAt { get; set; }

        [JsonProperty("endedAt")]
        public DateTimeOffset EndedAt { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("statusSince")]
        public DateTimeOffset StatusSince { get; set; }

        [JsonProperty("authorization")]
        public Authorization Authorization { get; set; }

        [JsonProperty("terminationInformation")]
        public List<TerminationInformation> TerminationInformation { get; set; }

        [JsonProperty("meterStart")]
        public long? MeterStart { get; set; }

        [JsonProperty("meterStop")]
        public long? MeterStop { get; set; }

        [JsonProperty("maxEnergy")]
        public long? MaxEnergy { get; set; }

        [JsonProperty("totalEnergy")]
        public long? TotalEnergy { get; set; }

        [JsonProperty("currentEnergy")]
        public long? CurrentEnergy { get; set; }

        [JsonProperty("currentPower")]
        public long? CurrentPower { get; set; }

        [JsonProperty("signedChargingRecords")]
        public SignedChargingRecords SignedChargingRecords { get; set; }

        [JsonProperty("tariff")]
        public Tariff Tariff { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("totalCost")]
        public long? TotalCost { get; set; }

        [JsonProperty("currentStateOfCharge")]
        public float? CurrentStateOfCharge { get; set; }

        [JsonProperty("totalNetCost")]
        public long? TotalNetCost { get; set; }

        [JsonProperty("initiationFailed")]
        public bool? InitiationFailed { get; set; }

        [JsonProperty("privateCharging")]
        public bool? PrivateCharging { get; set; }
    }

    public class Authorization {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("reference")]
        public Guid Reference { get; set; }
    }

    public class Metadata {
        [JsonProperty("tenantId")]
        public string TenantId { get; set; }

        [JsonProperty("lastModifiedAt")]
        public DateTimeOffset LastModifiedAt { get; set; }
    }

    public class SignedChargingRecords {
        /// <summary>
        /// Bound to the JSON key "required" despite its longer property name.
        /// </summary>
        [JsonProperty("required")]
        public bool? SignedChargingRecordsRequired { get; set; }
    }

    public class Tariff {
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class TerminationInformation {
        [JsonProperty("timestamp")]
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// Read and written through TypeEnumConverter, which accepts only "SERVICE" and "USER".
        /// </summary>
        [JsonProperty("type")]
        public TypeEnum Type { get; set; }

        /// <summary>
        /// Holds either the code "OCPP" or a GUID; ReferenceUnionConverter tries the code first,
        /// then the GUID.
        /// </summary>
        [JsonProperty("reference")]
        public ReferenceUnion Reference { get; set; }

        [JsonProperty("additionalProperties")]
        public AdditionalProperties AdditionalProperties { get; set; }
    }

    public class AdditionalProperties {
        /// <summary>
        /// When serializing, a null Cause is left out of the object instead of being written as
        /// null.
        /// </summary>
        [JsonProperty("cause", NullValueHandling = NullValueHandling.Ignore)]
        public string Cause { get; set; }

        /// <summary>
        /// Nullable so that a JSON null maps to null; CommandConverter returns null for that token.
        /// </summary>
        [JsonProperty("command")]
        public Command? Command { get; set; }
    }

    public class Page {
        [JsonProperty("size")]
        public long? Size { get; set; }

        [JsonProperty("number")]
        public long? Number { get; set; }

        [JsonProperty("totalElements")]
        public long? TotalElements { get; set; }

        [JsonProperty("totalPages")]
        public long? TotalPages { get; set; }
    }

    /// <summary>
    /// The converter and the implicit conversions each set exactly one field and leave the other
    /// null; writing checks Enum before Uuid.
    /// </summary>
    public struct ReferenceUnion {
        public ReferenceEnum? Enum;
        public Guid? Uuid;

        /// <summary>
        /// These conversions let code assign ReferenceEnum.Ocpp or a Guid straight to a
        /// ReferenceUnion.
        /// </summary>
        public static implicit operator ReferenceUnion(ReferenceEnum Enum) => new ReferenceUnion { Enum = Enum };
        public static implicit operator ReferenceUnion(Guid Uuid) => new ReferenceUnion { Uuid = Uuid };
    }

    public static class Serialize {
        /// <summary>
        /// Serializes with the same settings as FromJson, so the output uses the same string codes
        /// the reader accepts.
        /// </summary>
        public static string ToJson(this ChargingProcessesResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter {
        /// <summary>
        /// MetadataPropertyHandling.Ignore makes keys such as $type ordinary properties instead of
        /// serializer instructions. DateParseHandling.None keeps date-like text as strings in the
        /// reader. String members such as Status therefore keep the raw text. The date members are
        /// converted by IsoDateTimeConverter, which treats times without an offset as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = {
                CommandConverter.Singleton,
                ReferenceUnionConverter.Singleton,
                ReferenceEnumConverter.Singleton,
                TypeEnumConverter.Singleton,
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }

    /// <summary>
    /// Maps the three Command names in the JSON to enum values and back; the match is exact and
    /// case-sensitive, so "stopTransaction" would throw.
    /// </summary>
    internal class CommandConverter : JsonConverter {
        public override bool CanConvert(Type t) => t == typeof(Command) || t == typeof(Command?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer) {
            // JSON null yields null for a nullable Command member.
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            switch (value) {
                case "RemoteStopTransaction":
                    return Command.RemoteStopTransaction;
                case "StatusNotification":
                    return Command.StatusNotification;
                case "StopTransaction":
                    return Command.StopTransaction;
            }
            throw new Exception("Cannot unmarshal type Command");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer) {
            if (untypedValue == null) {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (Command)untypedValue;
            switch (value) {
                case Command.RemoteStopTransaction:
                    serializer.Serialize(writer, "RemoteStopTransaction");
                    return;
                case Command.StatusNotification:
                    serializer.Serialize(writer, "StatusNotification");
                    return;
                case Command.StopTransaction:
                    serializer.Serialize(writer, "StopTransaction");
                    return;
            }
            throw new Exception("Cannot marshal type Command");
        }

        /// <summary>
        /// Shared instance registered in Converter.Settings; the converter keeps no state, so one
        /// instance serves every call.
        /// </summary>
        public static readonly CommandConverter Singleton = new CommandConverter();
    }

    internal class ReferenceUnionConverter : JsonConverter {
        public override bool CanConvert(Type t) => t == typeof(ReferenceUnion) || t == typeof(ReferenceUnion?);

        /// <summary>
        /// Accepts a String token, or a Date token in case date parsing is on. "OCPP" becomes the
        /// enum case. Any text Guid.TryParse accepts becomes the Uuid case. Anything else, JSON
        /// null included, throws.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer) {
            switch (reader.TokenType) {
                case JsonToken.String:
                case JsonToken.Date:
                    var stringValue = serializer.Deserialize<string>(reader);
                    if (stringValue == "OCPP") {
                        return new ReferenceUnion { Enum = ReferenceEnum.Ocpp };
                    }
                    Guid g;
                    if (Guid.TryParse(stringValue, out g)) {
                        return new ReferenceUnion { Uuid = g };
                    }
                    break;
            }
            throw new Exception("Cannot unmarshal type ReferenceUnion");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer) {
            // "OCPP" is written when Enum is Ocpp; otherwise Uuid is written in "D" form, 32 hex
            // digits in hyphenated 8-4-4-4-12 groups; a union with neither set throws.
            var value = (ReferenceUnion)untypedValue;
            if (value.Enum != null && value.Enum == ReferenceEnum.Ocpp) {
                serializer.Serialize(writer, "OCPP");
                return;
            }
            if (value.Uuid != null) {
                serializer.Serialize(writer, value.Uuid.Value.ToString("D", CultureInfo.InvariantCulture));
                return;
            }
            throw new Exception("Cannot marshal type ReferenceUnion");
        }

        public static readonly ReferenceUnionConverter Singleton = new ReferenceUnionConverter();
    }

    /// <summary>
    /// Only the code "OCPP" is known; any other string throws on read and any other value throws on
    /// write.
    /// </summary>
    internal class ReferenceEnumConverter : JsonConverter {
        public override bool CanConvert(Type t) => t == typeof(ReferenceEnum) || t == typeof(ReferenceEnum?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            if (value == "OCPP") {
                return ReferenceEnum.Ocpp;
            }
            throw new Exception("Cannot unmarshal type ReferenceEnum");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer) {
            if (untypedValue == null) {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (ReferenceEnum)untypedValue;
            if (value == ReferenceEnum.Ocpp) {
                serializer.Serialize(writer, "OCPP");
                return;
            }
            throw new Exception("Cannot marshal type ReferenceEnum");
        }

        public static readonly ReferenceEnumConverter Singleton = new ReferenceEnumConverter();
    }

    /// <summary>
    /// Maps "SERVICE" and "USER" to TypeEnum.Service and TypeEnum.User and back; null passes
    /// through as null and any other code throws.
    /// </summary>
    internal class TypeEnumConverter : JsonConverter {
        public override bool CanConvert(Type t) => t == typeof(TypeEnum) || t == typeof(TypeEnum?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            switch (value) {
                case "SERVICE":
                    return TypeEnum.Service;
                case "USER":
                    return TypeEnum.User;
            }
            throw new Exception("Cannot unmarshal type TypeEnum");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer) {
            if (untypedValue == null) {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (TypeEnum)untypedValue;
            switch (value) {
                case TypeEnum.Service:
                    serializer.Serialize(writer, "SERVICE");
                    return;
                case TypeEnum.User:
                    serializer.Serialize(writer, "USER");
                    return;
            }
            throw new Exception("Cannot marshal type TypeEnum");
        }

        public static readonly TypeEnumConverter Singleton = new TypeEnumConverter();
    }
}
