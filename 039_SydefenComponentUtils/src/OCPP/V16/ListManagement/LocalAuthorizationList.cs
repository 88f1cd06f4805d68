namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{
    using global::Newtonsoft.Json;
    using Sydefen.ComponentUtils.OCPP.V16.Core;

    /// <summary>One entry of a local authorization list: an identifier and its status. Without
    /// IdTagInfo a differential update removes the identifier.</summary>
    public class LocalAuthorizationList
    {
        [JsonProperty("idTag", Required = Required.Always)]
        public string IdTag { get; set; }

        [JsonProperty("idTagInfo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IdTagInfo IdTagInfo { get; set; }
    }
}
