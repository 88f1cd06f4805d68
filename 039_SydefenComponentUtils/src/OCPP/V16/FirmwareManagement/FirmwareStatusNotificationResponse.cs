namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::Newtonsoft.Json;

    /// <summary>Reply to FirmwareStatusNotificationRequest. Has no fields.</summary>
    public class FirmwareStatusNotificationResponse : ResponseBase<FirmwareStatusNotificationRequest, FirmwareStatusNotificationResponse>
    {
        public FirmwareStatusNotificationResponse(FirmwareStatusNotificationRequest request, Result result) : base(request, result)
        {
        }

        public FirmwareStatusNotificationResponse()
        {
        }
    }
}
