/*
 * Empty reply to StatusNotificationRequest that only pairs the request and a Result through
 * ResponseBase; it can also be built empty.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class StatusNotificationResponse : ResponseBase<StatusNotificationRequest, StatusNotificationResponse> 
    {
        public StatusNotificationResponse(StatusNotificationRequest request, Result result) : base(request, result)
        {
        }

        public StatusNotificationResponse()
        {
        }
    }
}
