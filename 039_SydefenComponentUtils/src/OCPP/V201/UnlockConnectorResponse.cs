/*
 * Reply to an unlock-connector request giving an unlock status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class UnlockConnectorResponse : ResponseBase<UnlockConnectorRequest, UnlockConnectorResponse>
    {
        public CustomData CustomData { get; }

        public UnlockStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Forwards the request and Result to the base unchanged.
        /// </summary>
        public UnlockConnectorResponse(UnlockConnectorRequest request, Result result)
            : base(request, result) { }
    }
}
