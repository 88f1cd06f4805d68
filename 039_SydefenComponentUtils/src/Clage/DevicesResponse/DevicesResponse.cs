/*
 * Json.NET model of the device-list reply. It is read by UpdateDevices and by the public
 * GetDevices, and passed on whole through OnState. Each device carries Info, a temperature setup
 * TSetup and a PSetup with init, selected and options values. The server block repeats the fields
 * of the root reply. Nullable values stay null when a key is missing. FromJson and ToJson share
 * the Converter settings declared at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Clage.DevicesResponse
{
    public partial class DevicesResponse
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("error")]
        public long? Error { get; set; }

        [JsonProperty("time")]
        public long? Time { get; set; }

        [JsonProperty("success")]
        public bool? Success { get; set; }

        [JsonProperty("server")]
        public Server Server { get; set; }

        [JsonProperty("devices")]
        public List<Device> Devices { get; set; }
        /// <summary>
        /// UpdateDevices stores this top-level value as the next long-poll id. A null rev leaves
        /// the previous id in place.
        /// </summary>
        [JsonProperty("rev")]
        public long? rev { get; set; }
    }

    public partial class Device
    {
        /// <summary>
        /// Matched against the known ids with Equals, so case and exact text must agree with the
        /// configured ids.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("busId")]
        public long? BusId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Together with Info.Flags, this decides the ready flag in ClageWrapper. If either is
        /// null, that device's flag is left unchanged.
        /// </summary>
        [JsonProperty("connected")]
        public bool? Connected { get; set; }

        [JsonProperty("signal")]
        public long? Signal { get; set; }

        [JsonProperty("rssi")]
        public long? Rssi { get; set; }

        [JsonProperty("lqi")]
        public long? Lqi { get; set; }

        [JsonProperty("info")]
        public Info Info { get; set; }

        [JsonProperty("tSetup")]
        public TSetup TSetup { get; set; }

        [JsonProperty("pSetup")]
        public PSetup PSetup { get; set; }

        /// <summary>
        /// This per-device revision is separate from the top-level rev that drives long polling.
        /// </summary>
        [JsonProperty("rev")]
        public long? Rev { get; set; }
    }

    public partial class Info
    {
        [JsonProperty("setpoint")]
        public long? Setpoint { get; set; }

        [JsonProperty("tLimit")]
        public long? TLimit { get; set; }

        [JsonProperty("fillingLeft")]
        public long? FillingLeft { get; set; }

        [JsonProperty("access")]
        public long? Access { get; set; }

        /// <summary>
        /// Only the value 0 counts as ready, together with Connected true. Any other value, such as
        /// 4, marks the device not ready.
        /// </summary>
        [JsonProperty("flags")]
        public long? Flags { get; set; }

        [JsonProperty("sysFlags")]
        public long? SysFlags { get; set; }

        [JsonProperty("valvePos")]
        public long? ValvePos { get; set; }

        [JsonProperty("valveFlags")]
        public long? ValveFlags { get; set; }

        [JsonProperty("error")]
        public long? Error { get; set; }

        [JsonProperty("activity")]
        public long? Activity { get; set; }

        [JsonProperty("serverUri")]
        public string ServerUri { get; set; }

        [JsonProperty("serverCh")]
        public long? ServerCh { get; set; }

        [JsonProperty("serverAddr")]
        public long? ServerAddr { get; set; }
    }

    public partial class PSetup
    {
        [JsonProperty("init")]
        public long? Init { get; set; }

        [JsonProperty("selected")]
        public long? Selected { get; set; }

        /// <summary>
        /// Elements are non-nullable longs, so a JSON null inside the array cannot be stored.
        /// </summary>
        [JsonProperty("options")]
        public List<long> Options { get; set; }
    }

    public partial class TSetup
    {
        [JsonProperty("init")]
        public long? Init { get; set; }

        [JsonProperty("off")]
        public long? Off { get; set; }

        [JsonProperty("min")]
        public long? Min { get; set; }

        [JsonProperty("max")]
        public long? Max { get; set; }

        /// <summary>
        /// Each action pairs a label with a list of setpoint values.
        /// </summary>
        [JsonProperty("actions")]
        public List<Action> Actions { get; set; }
    }

    public partial class Action
    {
        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("setpoints")]
        public List<long> Setpoints { get; set; }
    }

    public partial class Server
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The same field that Init reads from the root reply to decide success.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("channel")]
        public long? Channel { get; set; }

        [JsonProperty("address")]
        public long? Address { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("iot")]
        public Iot Iot { get; set; }
    }

    public partial class Iot
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    public partial class DevicesResponse
    {
        /// <summary>
        /// Returns null for the JSON literal null and throws on malformed JSON, so callers have to
        /// handle both outcomes.
        /// </summary>
        public static DevicesResponse FromJson(string json) => JsonConvert.DeserializeObject<DevicesResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this DevicesResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Uses the same settings as the other response models. Metadata keys are ignored as
        /// metadata, and date-like strings are kept as strings.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
