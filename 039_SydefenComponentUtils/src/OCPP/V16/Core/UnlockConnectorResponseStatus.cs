/*
 * Reports whether a connector unlock succeeded, failed or is not supported.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{    
    public enum UnlockConnectorResponseStatus
    {
        Unlocked,

        UnlockFailed,

        NotSupported
    }
}
