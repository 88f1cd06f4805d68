/*
 * Reply to a reset request with a reset status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class ResetResponse : ResponseBase<ResetRequest, ResetResponse>
    {
        public CustomData CustomData { get; }

        public ResetStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Forwards the request and Result to the base unchanged.
        /// </summary>
        public ResetResponse(ResetRequest request, Result result)
            : base(request, result) { }
    }
}
