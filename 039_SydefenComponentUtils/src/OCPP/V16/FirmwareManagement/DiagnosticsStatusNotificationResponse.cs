namespace Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement
{
    using global::Newtonsoft.Json;

    /// <summary>Reply to DiagnosticsStatusNotificationRequest. Has no fields.</summary>
    public class DiagnosticsStatusNotificationResponse : ResponseBase<DiagnosticsStatusNotificationRequest, DiagnosticsStatusNotificationResponse>
    {
        public DiagnosticsStatusNotificationResponse(DiagnosticsStatusNotificationRequest request, Result result) : base(request, result)
        {
        }

        public DiagnosticsStatusNotificationResponse()
        {
        }
    }
}
