namespace Sydefen.Definitions.ChargeHistoryBridge
{
    /// <summary>
    /// Sender of a ChargeHistoryBridgeData message; each side drops the messages it sent itself.
    /// </summary>
    public enum ChargeHistoryBridgeDataSender
    {
        ChargeHistoryBridge,
        OCPP,
        DLMv2,
        Algorithm,
        History,
        CarBridgeOCPP,
        CarBridgeAmperix
    }
}
