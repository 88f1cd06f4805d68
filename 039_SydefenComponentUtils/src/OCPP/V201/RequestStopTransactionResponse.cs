/*
 * Reply to a stop-transaction request, giving a status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class RequestStopTransactionResponse : ResponseBase<RequestStopTransactionRequest, RequestStopTransactionResponse>
    {
        public CustomData CustomData { get; }

        public RequestStartStopStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Passes the request and Result straight to the base with no extra handling.
        /// </summary>
        public RequestStopTransactionResponse(RequestStopTransactionRequest request, Result result)
            : base(request, result) { }
    }
}
