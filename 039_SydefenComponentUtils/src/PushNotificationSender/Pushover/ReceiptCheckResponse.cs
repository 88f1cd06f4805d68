using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.PushNotificationSender.Pushover
{
    /// <summary>
    /// Answer of the Pushover API to a receipt query: status 1 for success, whether the emergency
    /// message was acknowledged (1) and whether its retries expired (1).
    /// </summary>
    public class ReceiptCheckResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("acknowledged")]
        public int Acknowledged { get; set; }

        [JsonProperty("expired")]
        public int Expired { get; set; }

        [JsonProperty("errors")]
        public List<string> Errors { get; set; }
    }
}
