namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// The system status of a BACnet device (ASHRAE 135 BACnetDeviceStatus).
    /// </summary>
    public enum BacnetDeviceStatus
    {
        STATUS_OPERATIONAL = 0
    }
}
