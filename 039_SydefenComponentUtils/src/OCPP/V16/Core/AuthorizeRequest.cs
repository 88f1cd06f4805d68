namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    /// <summary>Asks the central system whether an identifier may charge.</summary>
    public class AuthorizeRequest : RequestBase<AuthorizeRequest>
    {
        [JsonProperty("idTag", Required = Required.Always)]
        public string IdTag { get; set; }
    }
}
