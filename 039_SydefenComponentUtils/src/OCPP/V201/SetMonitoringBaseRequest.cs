/*
 * Request carrying a single MonitoringBase value; the base records its creation time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetMonitoringBaseRequest : RequestBase<SetMonitoringBaseRequest>
    {
        public CustomData CustomData { get; }

        public MonitoringBase MonitoringBase { get; set; }
    }
}
