namespace Sydefen.Definitions.Netatmo
{
    /// <summary>
    /// Names of the shared properties of the Netatmo devices.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The shared property of a device for one of its values: the device's name, "#" and the
        /// value's suffix (e.g. "Indoor#SPSuffix_Temperature"). Device names are unique in the list
        /// (its editor refuses repeats), so the name alone tells the devices apart.
        /// </summary>
        public static string GetSpName(NetatmoDevice device, NetatmoDeviceList list, string suffix)
        {
            return device.Name + "#" + suffix;
        }
    }
}
