namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The names of a CIM entry's shared properties: its hierarchical name (parent names joined by
    /// '#') followed by the point's suffix or the device control command's name.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string hierarchicalName, string suffix)
        {
            return hierarchicalName + "#" + suffix;
        }

        public static string GetSpNameFromDeviceCommand(string hierarchicalName, string commandName)
        {
            return hierarchicalName + "#" + commandName;
        }
    }
}
