/*
 * Reports a connector's status and error code, both written by member name. info, vendorId and
 * vendorErrorCode are strings that are left out while null.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class StatusNotificationRequest : RequestBase<StatusNotificationRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        /// <summary>
        /// Required, and written through StringEnumConverter as the enum member name.
        /// </summary>
        [JsonProperty("errorCode", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public StatusNotificationRequestErrorCode ErrorCode { get; set; }

        /// <example>"Blue wire faulty."</example>
        [JsonProperty("info", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Info { get; set; }

        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public StatusNotificationRequestStatus Status { get; set; }

        /// <summary>
        /// DateTimeOffset is not nullable, so despite NullValueHandling.Ignore the timestamp is
        /// always written, as default(DateTimeOffset) when never set.
        /// </summary>
        [JsonProperty("timestamp", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset Timestamp { get; set; }

        [JsonProperty("vendorId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string VendorId { get; set; }

        [JsonProperty("vendorErrorCode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string VendorErrorCode { get; set; }
    }
}
