/*
 * Reply to a set-charging-profile request, reporting a profile status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetChargingProfileResponse : ResponseBase<SetChargingProfileRequest, SetChargingProfileResponse>
    {
        public CustomData CustomData { get; }

        public ChargingProfileStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Passes the request and Result through to the base without other work.
        /// </summary>
        public SetChargingProfileResponse(SetChargingProfileRequest request, Result result)
            : base(request, result) { }
    }
}
