namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to ChangeConfigurationRequest.</summary>
    public class ChangeConfigurationResponse : ResponseBase<ChangeConfigurationRequest, ChangeConfigurationResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChangeConfigurationResponseStatus Status { get; set; }

        public ChangeConfigurationResponse(ChangeConfigurationRequest request, Result result) : base(request, result)
        {
        }

        public ChangeConfigurationResponse()
        {
        }
    }
}
