namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// Direction of a field of a device profile, seen from the component.
    /// </summary>
    public enum CommonDirection
    {
        /// <summary>The component sends the value to the device.</summary>
        Output,
        /// <summary>The component receives the value from the device.</summary>
        Input,
        Both,
        /// <summary>The value comes from the network server, not from the device.</summary>
        FromServer
    }
}
