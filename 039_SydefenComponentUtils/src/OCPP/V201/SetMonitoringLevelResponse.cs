/*
 * Reply to a set-monitoring-level request with a generic status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetMonitoringLevelResponse : ResponseBase<SetMonitoringLevelRequest, SetMonitoringLevelResponse>
    {
        public CustomData CustomData { get; }

        public GenericStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Hands the request and Result to the base unchanged.
        /// </summary>
        public SetMonitoringLevelResponse(SetMonitoringLevelRequest request, Result result)
            : base(request, result) { }
    }
}
