/*
 * Reply to GetConfigurationRequest, tied to it through ResponseBase. Known keys with their values
 * go in ConfigurationKey and unrecognised names go in UnknownKey; either list is left out of the
 * JSON while null.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class GetConfigurationResponse : ResponseBase<GetConfigurationRequest, GetConfigurationResponse>
    {
        [JsonProperty("configurationKey", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<ConfigurationKey> ConfigurationKey { get; set; }

        [JsonProperty("unknownKey", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<string> UnknownKey { get; set; }

        public GetConfigurationResponse (GetConfigurationRequest request, Result result) : base(request, result)
        {
        }

        /// <summary>
        /// Leaves both collections null, so a reply built this way serializes with neither key.
        /// </summary>
        public GetConfigurationResponse ()
        {
        }
    }
}
