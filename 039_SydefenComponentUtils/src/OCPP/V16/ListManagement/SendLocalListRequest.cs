namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Sends a full or differential local authorization list.</summary>
    public class SendLocalListRequest : RequestBase<SendLocalListRequest>
    {
        [JsonProperty("listVersion", Required = Required.Always)]
        public int ListVersion { get; set; }

        [JsonProperty("localAuthorizationList", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<LocalAuthorizationList> LocalAuthorizationList { get; set; }

        [JsonProperty("updateType", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SendLocalListRequestUpdateType UpdateType { get; set; }
    }
}
