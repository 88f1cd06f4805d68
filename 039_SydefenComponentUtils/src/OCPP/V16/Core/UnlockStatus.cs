using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    /// <summary>
    /// NotSupported is only valid for OCPP protocol version 1.5 and is not used for OCPP 1.6 
    /// </summary>
    public enum UnlockStatus
    {
        /// <summary>
        /// Same members as UnlockConnectorResponseStatus; NotSupported is kept for the older
        /// protocol version.
        /// </summary>
        Unlocked,

        UnlockFailed,

        NotSupported
    }
}
