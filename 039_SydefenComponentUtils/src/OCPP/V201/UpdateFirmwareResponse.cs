/*
 * Reply to an update-firmware request with a firmware update status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class UpdateFirmwareResponse : ResponseBase<UpdateFirmwareRequest, UpdateFirmwareResponse>
    {
        public CustomData CustomData { get; }

        public UpdateFirmwareStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Forwards the request and Result to the base unchanged.
        /// </summary>
        public UpdateFirmwareResponse(UpdateFirmwareRequest request, Result result)
            : base(request, result) { }
    }
}
