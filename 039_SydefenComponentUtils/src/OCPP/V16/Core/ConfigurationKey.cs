namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    /// <summary>
    /// One entry of GetConfigurationResponse.ConfigurationKey. Key and Readonly are always written.
    /// Value is left out when null, but its key must be present when reading.
    /// </summary>
    public class ConfigurationKey
    {
        /// <summary>Configuration key supported by a charge point.</summary>
        [JsonProperty("key", Required = Required.Always)]
        public string Key { get; set; }

        /// <summary>False if the key is read/write, true if it is read only.</summary>
        [JsonProperty("readonly", Required = Required.Always)]
        public bool Readonly { get; set; }

        /// <summary>Value of the configuration key.</summary>
        [JsonProperty("value", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }
    }
}
