/*
 * Gives a charge point's registration result: accepted, pending or rejected.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// chargePointRegistrationStatusType
    /// </summary>
    public enum RegistrationStatus
    {
        Accepted,

        Pending,

        Rejected
    }
}
