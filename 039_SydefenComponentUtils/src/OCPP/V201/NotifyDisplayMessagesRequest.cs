using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The display messages of the charging station, in parts under the request id.
    /// </summary>
    public class NotifyDisplayMessagesRequest : Core.RequestBase<NotifyDisplayMessagesRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("tbc", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Tbc { get; set; }

        [JsonProperty("messageInfo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<MessageInfo> MessageInfo { get; set; }
    }
}
