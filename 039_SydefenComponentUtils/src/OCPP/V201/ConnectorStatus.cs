/*
 * Lists the five states an OCPP 2.0.1 connector can report.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ConnectorStatus
    {
        Available,

        Occupied,

        Reserved,

        Unavailable,

        Faulted
    }
}
