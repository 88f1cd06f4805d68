using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.PushNotificationSender.Pushover
{
    /// <summary>
    /// Answer of the Pushover API: status 1 for success, else the errors; the request's id, the
    /// receipt of an emergency message, an info text and, for the limits, the messages left.
    /// </summary>
    public class PushResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("request")]
        public string Request { get; set; }

        [JsonProperty("receipt")]
        public string Receipt { get; set; }

        [JsonProperty("info")]
        public string Info { get; set; }

        [JsonProperty("errors")]
        public List<string> Errors { get; set; }

        [JsonProperty("remaining")]
        public int Remaining { get; set; }
    }
}
