using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the publish firmware status notification. It declares no field but optional
    /// customData, and the request and result go straight to the base.
    /// </summary>
    public class PublishFirmwareStatusNotificationResponse : Core.ResponseBase<PublishFirmwareStatusNotificationRequest, PublishFirmwareStatusNotificationResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public PublishFirmwareStatusNotificationResponse(PublishFirmwareStatusNotificationRequest request, Core.Result result) : base(request, result) { }
    }
}
