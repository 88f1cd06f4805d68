namespace Sydefen.ComponentUtils.Clage.LogsResponse
{
    using System;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// One entry of the log reply, keyed by the id printed on the device; every numeric and boolean
    /// field is nullable so a reply that omits a field deserializes as null rather than zero.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Device ID as printed on the turbo
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Bus-ID
        /// </summary>
        [JsonProperty("busId")]
        public long? BusId { get; set; }

        /// <summary>
        /// Friendly name of the device, if configured
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Last known connection-state of the device
        /// </summary>
        [JsonProperty("connected")]
        public bool? Connected { get; set; }

        /// <summary>
        /// The signal-strength (ZigBee)
        /// </summary>
        [JsonProperty("signal")]
        public long? Signal { get; set; }

        /// <summary>
        /// Last known RSSI value (ZigBee)
        /// </summary>
        [JsonProperty("rssi")]
        public long? Rssi { get; set; }

        /// <summary>
        /// Last known LQI value (ZigBee)
        /// </summary>
        [JsonProperty("lqi")]
        public long? Lqi { get; set; }

        /// <summary>
        /// log-entries present in the requested timeframe
        /// </summary>
        [JsonProperty("logs")]
        public List<Log> Logs { get; set; }

        /// <summary>
        /// Revision of the cached log data
        /// </summary>
        [JsonProperty("rev")]
        public long? Rev { get; set; }
    }

    /// <summary>
    /// A single usage cycle of a device. Id and Time are both null when the device sent nothing, so
    /// callers must check for null before ordering or converting them.
    /// </summary>
    public class Log
    {


        /// <summary>
        /// Sequential ID of the log-entry. May be missing, if the device transmitted no data at all.
        /// </summary>
        [JsonProperty("id")]
        public long? Id { get; set; }

        /// <summary>
        /// POSIX-timestamp of the measurement. May be missing, if the device transmitted no data at all.
        /// </summary>
        [JsonProperty("time")]
        public long? Time { get; set; }


        /// <summary>
        /// Duration of the cycle in seconds ``[s]``
        /// </summary>
        [JsonProperty("length")]
        public long? Length { get; set; }

        /// <summary>
        /// Power consumption during the cycle in Watt-hours  ``[Wh]``
        /// </summary>
        [JsonProperty("power")]
        public long? Power { get; set; }

        /// <summary>
        /// Water consumption during the cycle in milliliter ``[ml]``
        /// </summary>
        [JsonProperty("water")]
        public long? Water { get; set; }

        /// <summary>
        /// ID of the program, which was used during the cycle
        /// </summary>
        [JsonProperty("cid")]
        public long? Cid { get; set; }
    }


    /// <summary>
    /// Information about the ModbridgeMini
    /// </summary>
    public class Server
    {
        /// <summary>
        /// Internal unique-id of the ModbridgeMini
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Name of the ModbridgeMini
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// ZigBee-channel the ModbridgeMini is running in.
        /// </summary>
        [JsonProperty("channel")]
        public long? Channel { get; set; }

        /// <summary>
        /// Current master-address of the RS485-bus suite
        /// </summary>
        [JsonProperty("address")]
        public long? Address { get; set; }

        /// <summary>
        /// The firmware-version currently running on the ModbridgeMini
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// Availability block of the gateway; left null when the reply carries no "iot" object.
        /// </summary>
        [JsonProperty("iot")]
        public Iot Iot { get; set; }
    }

    /// <summary>
    /// Holds the availability text of the gateway exactly as received, with no parsing into a fixed
    /// set of values.
    /// </summary>
    public class Iot
    {
        /// <summary>
        /// Status/Availability information
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }
    }



    public static class Serialize
    {
        /// <summary>
        /// Serializes with the same settings used for reading, so a round trip keeps property names
        /// and date handling unchanged.
        /// </summary>
        public static string ToJson(this LogsResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    /// <summary>
    /// Shared settings for both reading and writing this reply type.
    /// </summary>
    static class Converter
    {
        /// <summary>
        /// DateParseHandling.None keeps date-like strings as plain strings instead of turning them
        /// into DateTime, and metadata properties such as "$type" are ignored rather than used to
        /// pick types. Times in these replies are POSIX numbers stored as long, so no date
        /// conversion happens on them.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter {  DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
