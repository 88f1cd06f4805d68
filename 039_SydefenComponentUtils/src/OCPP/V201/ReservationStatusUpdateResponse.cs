/*
 * Reply to a reservation status update that carries no fields beyond CustomData.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;
using System.Security;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class ReservationStatusUpdateResponse : ResponseBase<ReservationStatusUpdateRequest, ReservationStatusUpdateResponse>
    {
        public CustomData CustomData { get; }

        /// <summary>
        /// Hands the request and Result to the base unchanged.
        /// </summary>
        public ReservationStatusUpdateResponse(ReservationStatusUpdateRequest request, Result result)
            : base(request, result) { }
    }
}
