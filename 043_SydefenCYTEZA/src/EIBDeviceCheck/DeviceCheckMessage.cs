namespace Sydefen.CYTEZA.EIBDeviceCheck
{
    /// <summary>
    /// Common type of the messages of the device check: a request for, or the result of, the
    /// check of one device.
    /// </summary>
    public interface DeviceCheckMessage
    {
    }
}
