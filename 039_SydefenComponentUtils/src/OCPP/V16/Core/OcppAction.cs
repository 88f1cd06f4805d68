/*
 * OCPP 1.6 action names with Unknown as 0 and the default. Member names equal the action strings,
 * so Enum.TryParse on "Heartbeat" yields Heartbeat, while a name not listed here fails to parse.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum OcppAction
    {
        Unknown,
        BootNotification,
        Authorize,
        StartTransaction,
        StopTransaction,
        Heartbeat,
        MeterValues,
        ClearCache,
        DiagnosticsStatusNotification,
        FirmwareStatusNotification,
        StatusNotification,
        DataTransfer,
        TriggerMessage,
        UpdateFirmware,
        GetConfiguration,
        UnlockConnector,
        Reset,
        RemoteStartTransaction,
        RemoteStopTransaction,
        ChangeConfiguration,
        ChangeAvailability,
        SetChargingProfile,
        ClearChargingProfile,
        GetLocalListVersion
    }
}
