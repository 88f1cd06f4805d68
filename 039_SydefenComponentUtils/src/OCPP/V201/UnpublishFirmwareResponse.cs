/*
 * Reply to an unpublish-firmware request that reports only an unpublish status.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class UnpublishFirmwareResponse : ResponseBase<UnpublishFirmwareRequest, UnpublishFirmwareResponse>
    {
        public CustomData CustomData { get; }

        public UnpublishFirmwareStatus Status { get; set; }

        /// <summary>
        /// Hands the request and Result to the base unchanged.
        /// </summary>
        public UnpublishFirmwareResponse(UnpublishFirmwareRequest request, Result result)
            : base(request, result) { }
    }
}
