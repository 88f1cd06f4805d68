/*
 * Reply to a security event notification that carries no data beyond CustomData.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;
using System.Security;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SecurityEventNotificationResponse : ResponseBase<SecurityEventNotificationRequest, SecurityEventNotificationResponse>
    {
        public CustomData CustomData { get; }

        /// <summary>
        /// Forwards the request and Result to the base unchanged.
        /// </summary>
        public SecurityEventNotificationResponse(SecurityEventNotificationRequest request, Result result)
            : base(request, result) { }
    }
}
