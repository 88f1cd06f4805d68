/*
 * Charge point fault codes in declaration order, so NoError is 6, not 0; the default value is
 * ConnectorLockFailure, and tests for no fault must compare with NoError.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChargePointErrorCode
    {
        ConnectorLockFailure,
        EVCommunicationError,
        GroundFailure,
        HighTemperature,
        InternalError,
        LocalListConflict,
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
