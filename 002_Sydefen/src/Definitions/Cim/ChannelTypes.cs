namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The kinds of entries of the CIM server's tree: sites with their rooms and devices, a
    /// device's channels (values, controls, states, properties, analog outputs) and the device
    /// control entry whose capabilities are the device control commands.
    /// </summary>
    public enum ChannelTypes
    {
        Site,
        Room,
        Device,
        Channel,
        Control,
        Status,
        Property,
        AnalogOut,
        DeviceControl
    }
}
