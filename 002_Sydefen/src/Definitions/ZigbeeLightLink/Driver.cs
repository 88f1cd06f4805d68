namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// The Zigbee gateway the component talks to: the deCONZ REST gateway or a deRFusb stick.
    /// </summary>
    public enum Driver
    {
        deConz,
        deRfUsb
    }
}
