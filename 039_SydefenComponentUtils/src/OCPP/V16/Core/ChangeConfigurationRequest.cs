namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    /// <summary>Sets one configuration key of the charge point.</summary>
    public class ChangeConfigurationRequest : RequestBase<ChangeConfigurationRequest>
    {
        [JsonProperty("key", Required = Required.Always)]
        public string Key { get; set; }

        [JsonProperty("value", Required = Required.Always)]
        public string Value { get; set; }
    }
}
