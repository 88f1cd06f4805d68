namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    /// <summary>Vendor specific data sent by a charge point.</summary>
    public class DataTransferRequest : RequestBase<DataTransferRequest>
    {
        [JsonProperty("vendorId", Required = Required.Always)]
        public string VendorId { get; set; }

        /// <summary>
        /// The vendor's message name, sent as "messageId". MessageId itself is the frame's id, so
        /// this one has another name here.
        /// </summary>
        [JsonProperty("messageId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TransferMessageId { get; set; }

        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Data { get; set; }
    }
}
