/*
 * Request delivering a piece of customer information text, tagged with a sequence number, a
 * generation time and the id of the request it answers.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class NotifyCustomerInformationRequest : Core.RequestBase<NotifyCustomerInformationRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }
        
        [JsonProperty("data", Required = Required.Always)]
        public string Data { get; set; }
    
        /// <summary>
        /// Defaults to false and is not required. A bool is always written, so false goes out when
        /// unset.
        /// </summary>
        [JsonProperty("tbc", Required = Required.Default)]
        public bool Tbc { get; set; } = false;
        
        /// <summary>
        /// Required.Always, and as an int it is sent as 0 when never assigned.
        /// </summary>
        [JsonProperty("seqNo", Required = Required.Always)]
        public int SeqNo { get; set; }
        
        /// <summary>
        /// Required. With default Newtonsoft settings it is written as an ISO 8601 string that
        /// keeps the offset.
        /// </summary>
        [JsonProperty("generatedAt", Required = Required.Always)]
        public DateTimeOffset GeneratedAt { get; set; }
        
        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }
    }
}
