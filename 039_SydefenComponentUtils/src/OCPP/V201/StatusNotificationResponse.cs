/*
 * Reply to a status notification with no data beyond CustomData.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class StatusNotificationResponse : ResponseBase<StatusNotificationRequest, StatusNotificationResponse>
    {
        public CustomData CustomData { get; }

        /// <summary>
        /// Passes the request and Result to the base.
        /// </summary>
        public StatusNotificationResponse(StatusNotificationRequest request, Result result)
            : base(request, result) { }
    }
}
