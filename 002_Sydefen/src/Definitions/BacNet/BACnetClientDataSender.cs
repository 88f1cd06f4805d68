namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// Sender of BACnetClientToDisplayData: the display passes on to its views only what the
    /// BACnet client component sent.
    /// </summary>
    public enum BACnetClientDataSender
    {
        Component,
        Client,
        Display,
        Otherclient
    }
}
