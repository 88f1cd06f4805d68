/*
 * Models an event stream as an events list of Event records, read and written with Newtonsoft.Json
 * under shared settings. Each Event holds optional timestamps, an operation id and description, an
 * exit flag, and user and door identifiers with their general purpose fields. Every property is
 * nullable or a reference type and ignores nulls, so a missing key leaves the property null, and
 * nulls are left out when serializing.
 */
namespace Sydefen.ComponentUtils.Salto.EventStream
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class EventStream
    {
        /// <summary>
        /// A missing events key leaves Events null rather than an empty list.
        /// </summary>
        [JsonProperty("events", NullValueHandling = NullValueHandling.Ignore)]
        public List<Event> Events { get; set; }

        public static EventStream FromJson(string json) => JsonConvert.DeserializeObject<EventStream>(json, Sydefen.ComponentUtils.Salto.EventStream.Converter.Settings);
    }

    public class Event
    {
        /// <summary>
        /// Timestamps are parsed from text by the ISO converter in Converter.Settings. Text without
        /// an offset is taken as UTC, so the plain and the UTC fields both come out with offset
        /// zero unless the text carries an offset.
        /// </summary>
        [JsonProperty("EventDateTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? EventDateTime { get; set; }

        [JsonProperty("EventDateTimeUTC", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? EventDateTimeUtc { get; set; }

        [JsonProperty("EventTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? EventTime { get; set; }

        [JsonProperty("EventTimeUTC", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? EventTimeUtc { get; set; }

        /// <summary>
        /// An absent value stays null instead of 0, so callers can tell a missing code from zero.
        /// </summary>
        [JsonProperty("OperationID", NullValueHandling = NullValueHandling.Ignore)]
        public long? OperationId { get; set; }

        [JsonProperty("OperationDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string OperationDescription { get; set; }

        /// <summary>
        /// Null means the key was absent, which is distinct from false.
        /// </summary>
        [JsonProperty("IsExit", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsExit { get; set; }

        [JsonProperty("UserType", NullValueHandling = NullValueHandling.Ignore)]
        public long? UserType { get; set; }

        [JsonProperty("UserName", NullValueHandling = NullValueHandling.Ignore)]
        public string UserName { get; set; }

        [JsonProperty("UserExtID", NullValueHandling = NullValueHandling.Ignore)]
        public string UserExtId { get; set; }

        [JsonProperty("UserGPF1", NullValueHandling = NullValueHandling.Ignore)]
        public string UserGpf1 { get; set; }

        [JsonProperty("UserGPF2", NullValueHandling = NullValueHandling.Ignore)]
        public string UserGpf2 { get; set; }

        [JsonProperty("UserGPF3", NullValueHandling = NullValueHandling.Ignore)]
        public string UserGpf3 { get; set; }

        [JsonProperty("UserGPF4", NullValueHandling = NullValueHandling.Ignore)]
        public string UserGpf4 { get; set; }

        [JsonProperty("UserGPF5", NullValueHandling = NullValueHandling.Ignore)]
        public string UserGpf5 { get; set; }

        [JsonProperty("UserCardSerialNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string UserCardSerialNumber { get; set; }

        [JsonProperty("UserCardID", NullValueHandling = NullValueHandling.Ignore)]
        public string UserCardId { get; set; }

        [JsonProperty("DoorName", NullValueHandling = NullValueHandling.Ignore)]
        public string DoorName { get; set; }

        [JsonProperty("DoorExtID", NullValueHandling = NullValueHandling.Ignore)]
        public string DoorExtId { get; set; }

        [JsonProperty("DoorGPF1", NullValueHandling = NullValueHandling.Ignore)]
        public string DoorGpf1 { get; set; }

        [JsonProperty("DoorGPF2", NullValueHandling = NullValueHandling.Ignore)]
        public string DoorGpf2 { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Uses the same settings as FromJson, so null properties are left out of the output.
        /// </summary>
        public static string ToJson(this EventStream self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.Salto.EventStream.Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None stops the reader from turning date text into DateTime tokens
        /// early, which leaves the IsoDateTimeConverter with AssumeUniversal to parse the
        /// timestamps.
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
}
