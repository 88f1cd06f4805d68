using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Status of clearing the monitors.
    /// </summary>
    public enum ClearMonitoringStatus
    {
        /// <summary>
        /// NotFound means no monitor with the given id exists.
        /// </summary>
        Accepted,

        Rejected,

        NotFound
    }
}
