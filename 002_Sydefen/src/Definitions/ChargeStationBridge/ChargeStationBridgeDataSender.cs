namespace Sydefen.Definitions.ChargeStationBridge
{
    /// <summary>
    /// Sender of a ChargeStationBridgeData message; each side drops the messages it sent itself.
    /// </summary>
    public enum ChargeStationBridgeDataSender
    {
        ChargeStationBridgeComponent,
        OCPP,
        SydefenDlm,
        Component,
        Plugin
    }
}
