namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;

    /// <summary>
    /// Asks a charge point for its configuration keys: the named ones, or all when Key is null.
    /// </summary>
    public class GetConfigurationRequest : RequestBase<GetConfigurationRequest>
    {
        [JsonProperty("key", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<string> Key { get; set; }
    }
}
