/*
 * Names the error a charge point reports with a status notification.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{    
    public enum StatusNotificationRequestErrorCode
    {
        ConnectorLockFailure,

        EVCommunicationError,

        GroundFailure,

        HighTemperature,

        InternalError,

        LocalListConflict,

        /// <summary>
        /// NoError is the seventh member, so its value is 6, not 0; adding or removing a member
        /// above it changes that value.
        /// </summary>
        NoError,

        OtherError,

        OverCurrentFailure,

        PowerMeterFailure,

        PowerSwitchFailure,

        ReaderFailure,

        ResetFailure,

        UnderVoltage,

        OverVoltage,

        WeakSignal
    }
}
