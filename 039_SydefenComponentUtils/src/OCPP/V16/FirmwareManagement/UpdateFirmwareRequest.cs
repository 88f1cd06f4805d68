namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;

    /// <summary>Asks the charge point to fetch and install a firmware from a location after the retrieve date.</summary>
    public class UpdateFirmwareRequest : RequestBase<UpdateFirmwareRequest>
    {
        [JsonProperty("location", Required = Required.Always)]
        public Uri Location { get; set; }

        [JsonProperty("retries", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Retries { get; set; }

        [JsonProperty("retrieveDate", Required = Required.Always)]
        public DateTime RetrieveDate { get; set; }

        [JsonProperty("retryInterval", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? RetryInterval { get; set; }
    }
}
