using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Vendor specific data that every OCPP 2.0.1 message may carry: the vendor's id and any
    /// further properties the vendor adds, kept as they came.
    /// </summary>
    public class CustomData
    {
        [JsonProperty("vendorId", Required = Required.Always)]
        public string VendorId { get; set; }

        [JsonExtensionData]
        public IDictionary<string, JToken> AdditionalProperties { get; set; } = new Dictionary<string, JToken>();
    }
}
