/*
 * Reply to the firmware status notification; it declares no field but optional customData.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class FirmwareStatusNotificationResponse : Core.ResponseBase<FirmwareStatusNotificationRequest, FirmwareStatusNotificationResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Ties the reply to the request it answers and to the Core.Result, and passes both
        /// straight to the base.
        /// </summary>
        public FirmwareStatusNotificationResponse(FirmwareStatusNotificationRequest request, Core.Result result) : base(request, result) { }
    }
}
