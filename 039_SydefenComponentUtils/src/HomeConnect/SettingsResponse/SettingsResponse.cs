/*
 * Data classes for a settings reply shaped as data.settings[], each entry a key and value pair,
 * read and written with Newtonsoft.Json. FromJson and ToJson both use Converter.Settings, which
 * treats $id and $type as ordinary properties and registers SettingConverter. FromJson returns
 * null for a JSON null input.
 */
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentUtils.HomeConnect.SettingsResponse
{
    public partial class SettingsResponse
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public Data? Data { get; set; }
    }

    public partial class Data
    {
        [Newtonsoft.Json.JsonProperty("settings")]
        public Setting[]? Settings { get; set; }
    }

    public partial class Setting
    {
        [Newtonsoft.Json.JsonProperty("key")]
        public string? Key { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public Value? Value { get; set; }
    }

    public partial class SettingsResponse
    {
        public static SettingsResponse? FromJson(string json) => JsonConvert.DeserializeObject<SettingsResponse>(json, Sydefen.ComponentUtils.HomeConnect.SettingsResponse.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this SettingsResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.HomeConnect.SettingsResponse.Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None keeps timestamp text as strings, so IsoDateTimeConverter acts
        /// only on DateTime-typed members.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                SettingConverter.Singleton,
                new IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
