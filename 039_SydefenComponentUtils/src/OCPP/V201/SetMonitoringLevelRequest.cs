/*
 * Request carrying an integer Severity, stored as given with no range check.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SetMonitoringLevelRequest : RequestBase<SetMonitoringLevelRequest>
    {
        public CustomData CustomData { get; }

        public int Severity { get; set; }
    }
}
