/*
 * Gives the reason a transaction stopped, such as a local or remote request, a reset, power loss
 * or disconnection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{    
    public enum StopTransactionRequestReason
    {
        EmergencyStop,

        EVDisconnected,

        HardReset,

        Local,

        Other,

        PowerLoss,

        Reboot,

        Remote,

        SoftReset,

        UnlockCommand,

        DeAuthorized
    }
}
