namespace Sydefen.Definitions.DlmBridge
{
    /// <summary>
    /// Sender of a DlmBridgeData message; each side drops the messages it sent itself.
    /// </summary>
    public enum DlmBridgeDataSender
    {
        DLMv2,
        DlmBridgeController,
        Slave
    }
}
