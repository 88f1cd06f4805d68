using System.Text.Json.Serialization;
using System;

namespace Sydefen.ComponentUtils.Torrito.DevicesResponse
{
    using System;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class DevicesResponse
    {
        /// <summary>
        /// One entry of the device map. The device id is the map key and is not stored in the
        /// object.
        /// </summary>
        [JsonProperty("ident")]
        public Ident Ident { get; set; }

        [JsonProperty("state")]
        public State State { get; set; }
    }

    public class Ident
    {
        [JsonProperty("type")]
        public TypeClass Type { get; set; }

        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }

        [JsonProperty("deviceIdentLabel")]
        public DeviceIdentLabel DeviceIdentLabel { get; set; }

        [JsonProperty("xkmIdentLabel")]
        public XkmIdentLabel XkmIdentLabel { get; set; }
    }

    public partial class DevicesResponse
    {
        /// <summary>
        /// The top-level JSON is an object keyed by device id, so it is read as a dictionary. An
        /// empty object gives an empty map, and "null" gives null.
        /// </summary>
        public static Dictionary<string, DevicesResponse> FromJson(string json) => JsonConvert.DeserializeObject<Dictionary<string, DevicesResponse>>(json, Sydefen.ComponentUtils.Torrito.DevicesResponse.Converter.Settings);
    }

#if REPEATED_DEFINITIONS // Converter is built from DevicesResponse.DeviceStateAndConverters.cs, which repeats it
    internal static class Converter
    {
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
#endif
}
