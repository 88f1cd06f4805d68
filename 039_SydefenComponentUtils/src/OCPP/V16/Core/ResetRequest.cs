/*
 * Reset request whose only field is the required reset type; StringEnumConverter writes the member
 * name rather than its number.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class ResetRequest : RequestBase<ResetRequest>
    {
        [JsonProperty("type", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ResetRequestType Type { get; set; }
    }
}
