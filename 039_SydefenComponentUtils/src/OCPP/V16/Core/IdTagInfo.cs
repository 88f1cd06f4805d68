namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Contains status information about an identifier.</summary>
    public class IdTagInfo
    {
        /// <summary>Date and time after which idTag will be rejected. Accuracy: a day.</summary>
        [JsonProperty("expiryDate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ExpiryDate { get; set; }

        /// <summary>ParentIdTag.</summary>
        [JsonProperty("parentIdTag", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ParentIdTag { get; set; }
        /// <summary>Current status.</summary>
        /// <example>"Accepted"</example>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public IdTagInfoStatus Status { get; set; }
    }
}
