/*
 * Holds one UV index reading. UvIndexData.FromJson parses it from JSON and Serialize.ToJson writes
 * it back, both using this namespace's own Converter.Settings, which has the same configuration as
 * the other weather models.
 */
namespace Sydefen.Utils.Weather.UvIndex
{
    using System;
    using System.Globalization;

    public class UvIndexData
    {
        [Newtonsoft.Json.JsonProperty("lat")]
        public double Lat { get; set; }

        [Newtonsoft.Json.JsonProperty("lon")]
        public double Lon { get; set; }

        /// <summary>
        /// Read through the IsoDateTimeConverter in Converter.Settings, so ISO text without an
        /// offset is taken as UTC. A missing key leaves default(DateTimeOffset).
        /// </summary>
        [Newtonsoft.Json.JsonProperty("date_iso")]
        public DateTimeOffset DateIso { get; set; }

        [Newtonsoft.Json.JsonProperty("date")]
        public long Date { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public double Value { get; set; }

        /// <summary>
        /// Keys absent from the JSON leave their property at 0. Malformed text throws, and
        /// GetUvIndex does not catch it.
        /// </summary>
        public static UvIndexData FromJson(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<UvIndexData>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this UvIndexData self) => Newtonsoft.Json.JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        public static readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            DateParseHandling = Newtonsoft.Json.DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
