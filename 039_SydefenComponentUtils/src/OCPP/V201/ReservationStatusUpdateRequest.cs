/*
 * Request reporting a reservation's new update status by integer reservation id; the base records
 * its creation time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class ReservationStatusUpdateRequest : RequestBase<ReservationStatusUpdateRequest>
    {
        public CustomData CustomData { get; }

        public int ReservationId { get; set; }

        public ReservationUpdateStatus ReservationUpdateStatus { get; set; }
    }
}
