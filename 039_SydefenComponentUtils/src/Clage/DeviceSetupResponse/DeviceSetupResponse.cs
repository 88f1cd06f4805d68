/*
 * Json.NET model of the device setup reply, which ClageWrapper passes to OnSetup. Values are
 * nullable, so a missing JSON field stays null and is not read as 0. FromJson and the ToJson
 * extension both use the Converter settings declared here. Device, Setup and Converter in this
 * namespace are separate types from those of the same name in the other response namespaces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Clage.DeviceSetupResponse
{
    public partial class DeviceSetupResponse
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("error")]
        public long? Error { get; set; }

        [JsonProperty("time")]
        public long? Time { get; set; }

        [JsonProperty("success")]
        public bool? Success { get; set; }

        /// <summary>
        /// One entry per device in the reply. The setup values sit in each entry's Setup object,
        /// which is null when the JSON has no setup key.
        /// </summary>
        [JsonProperty("devices")]
        public List<Device> Devices { get; set; }

        [JsonProperty("cached")]
        public bool? Cached { get; set; }
    }

    public partial class Device
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("busId")]
        public long? BusId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("connected")]
        public bool? Connected { get; set; }

        [JsonProperty("signal")]
        public long? Signal { get; set; }

        [JsonProperty("rssi")]
        public long? Rssi { get; set; }

        [JsonProperty("lqi")]
        public long? Lqi { get; set; }

        /// <summary>
        /// Deserialized only when present. Code reading the setup values has to check it for null
        /// before reading its members.
        /// </summary>
        [JsonProperty("setup")]
        public Setup Setup { get; set; }
    }

    public partial class Setup
    {
        [JsonProperty("swVersion")]
        public string SwVersion { get; set; }

        [JsonProperty("swControlPanel")]
        public string SwControlPanel { get; set; }

        [JsonProperty("swRadioModule")]
        public string SwRadioModule { get; set; }

        [JsonProperty("swValveDrive")]
        public string SwValveDrive { get; set; }

        [JsonProperty("serialDevice")]
        public string SerialDevice { get; set; }

        [JsonProperty("serialPowerUnit")]
        public string SerialPowerUnit { get; set; }

        [JsonProperty("flowMax")]
        public long? FlowMax { get; set; }

        [JsonProperty("loadShedding")]
        public long? LoadShedding { get; set; }

        [JsonProperty("scaldProtection")]
        public long? ScaldProtection { get; set; }

        [JsonProperty("thermalTreatment")]
        public long? ThermalTreatment { get; set; }

        [JsonProperty("sound")]
        public long? Sound { get; set; }

        [JsonProperty("fcpAddr")]
        public long? FcpAddr { get; set; }

        [JsonProperty("bleAddr")]
        public string BleAddr { get; set; }

        [JsonProperty("powerCosts")]
        public long? PowerCosts { get; set; }

        [JsonProperty("powerMax")]
        public long? PowerMax { get; set; }

        [JsonProperty("powerLimit")]
        public long? PowerLimit { get; set; }

        [JsonProperty("calValue")]
        public long? CalValue { get; set; }

        [JsonProperty("timerPowerOn")]
        public long? TimerPowerOn { get; set; }

        [JsonProperty("timerLifetime")]
        public long? TimerLifetime { get; set; }

        [JsonProperty("timerStandby")]
        public long? TimerStandby { get; set; }

        [JsonProperty("totalPowerConsumption")]
        public long? TotalPowerConsumption { get; set; }

        [JsonProperty("totalWaterConsumption")]
        public long? TotalWaterConsumption { get; set; }
    }

    public partial class DeviceSetupResponse
    {
        /// <summary>
        /// Declared in a second part of the partial class. JsonConvert returns null for the JSON
        /// literal null and throws a Json.NET exception on malformed text.
        /// </summary>
        public static DeviceSetupResponse FromJson(string json) => JsonConvert.DeserializeObject<DeviceSetupResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        /// <summary>
        /// An extension method, so a reply can be written back with the same settings it was read
        /// with.
        /// </summary>
        public static string ToJson(this DeviceSetupResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Metadata keys such as $id or $type are not handled as metadata. DateParseHandling.None
        /// keeps date-like strings as plain strings. The ISO converter treats times without a zone
        /// as UTC, and it only affects DateTime members, which this model does not declare.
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
