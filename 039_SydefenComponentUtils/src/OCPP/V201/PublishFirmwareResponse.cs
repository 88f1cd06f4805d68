using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the firmware publish request. It holds a required generic status, optional status
    /// details and optional customData, and is tied to its request through the base.
    /// </summary>
    public class PublishFirmwareResponse : Core.ResponseBase<PublishFirmwareRequest, PublishFirmwareResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        public GenericStatus Status { get; set; }

        /// <summary>
        /// Left out when null. A missing key reads back as null.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }

        public PublishFirmwareResponse(PublishFirmwareRequest request, Core.Result result) : base(request, result) { }
    }
}
