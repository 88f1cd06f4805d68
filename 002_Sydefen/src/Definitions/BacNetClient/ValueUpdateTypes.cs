namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// How the BACnet client gets the values of a device's objects: not at all, by cyclic
    /// polling, by COV subscription, or both. undefined: not set for the device (its channels'
    /// own settings apply). The component, the editors and the descriptions name the same
    /// kinds differently, so each value carries those names too.
    /// </summary>
    public enum ValueUpdateTypes
    {
        undefined = -1,
        NoUpdate = -1,
        None = 0,
        Polling = 1,
        Polled = 1,
        Cyclic = 1,
        CoV = 2,
        COV = 2,
        Subscribe = 2,
        Polling_and_CoV = 3,
        Polling_and_COV = 3,
        PollingAndCOV = 3,
        PolledAndSubscribed = 3,
        CyclicAndSubscribe = 3
    }
}
