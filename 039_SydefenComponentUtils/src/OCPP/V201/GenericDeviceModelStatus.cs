/*
 * Answers a device model request: accepted, rejected, not supported or an empty result.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum GenericDeviceModelStatus
    {
        Accepted,

        Rejected,

        NotSupported,

        EmptyResultSet
    }
}
