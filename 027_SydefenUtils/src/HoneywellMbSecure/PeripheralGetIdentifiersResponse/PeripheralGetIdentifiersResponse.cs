/*
 * Models the peripheral identifier reply as one flat object with four strings: id, name,
 * description and serial number. FromJson reads it and ToJson writes it, both through this
 * namespace's Settings.
 */
namespace Sydefen.Utils.HoneywellMbSecure.PeripheralGetIdentifiersResponse
{
    using Newtonsoft.Json;
    using System.Globalization;

    public partial class Peripheral_GetIdentifiersResponse
    {
        /// <summary>
        /// Unlike the state replies, this id is a plain string with no converter, so values such as
        /// "12" and "A-1" both bind unchanged.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
    }

    public partial class Peripheral_GetIdentifiersResponse
    {
        public static Peripheral_GetIdentifiersResponse FromJson(string json) => JsonConvert.DeserializeObject<Peripheral_GetIdentifiersResponse>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this Peripheral_GetIdentifiersResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None keeps a serial number or description that happens to look like a
        /// date as the exact text received.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
