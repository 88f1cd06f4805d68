namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The messages a TriggerMessage request may ask for.
    /// </summary>
    public enum MessageTrigger
    {
        BootNotification,
        LogStatusNotification,
        FirmwareStatusNotification,
        Heartbeat,
        MeterValues,
        SignChargingStationCertificate,
        SignV2GCertificate,
        StatusNotification,
        TransactionEvent,
        SignCombinedCertificate,
        PublishFirmwareStatusNotification,
    }
}
