/*
 * Answers a monitor setting, naming an unknown component or variable, an unsupported type, or a
 * duplicate.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum SetMonitoringStatus
    {
        Accepted,

        UnknownComponent,

        UnknownVariable,

        UnsupportedMonitorType,

        Rejected,

        Duplicate
    }
}
