/*
 * Json.NET model of the consumption log reply. UpdateConsumptions gets one for the total request
 * and one for the last-usage request, and forwards each through OnConsumption.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Clage.LogsResponse
{
    public partial class LogsResponse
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

        /// <summary>
        /// Per-device log entries. The top-level fields are the same as in the other replies.
        /// </summary>
        [JsonProperty("devices")]
        public List<Device> Devices { get; set; }
    }

    public partial class LogsResponse
    {
        public static LogsResponse FromJson(string json) => JsonConvert.DeserializeObject<LogsResponse>(json, Converter.Settings);
    }
}
