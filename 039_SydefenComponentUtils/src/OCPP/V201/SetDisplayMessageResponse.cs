/*
 * Reply to a set-display-message request with a display message status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetDisplayMessageResponse : ResponseBase<SetDisplayMessageRequest, SetDisplayMessageResponse>
    {
        public CustomData CustomData { get; }

        public DisplayMessageStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Forwards the request and Result to the base constructor unchanged.
        /// </summary>
        public SetDisplayMessageResponse(SetDisplayMessageRequest request, Result result)
            : base(request, result) { }
    }
}
