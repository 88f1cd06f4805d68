namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// Names of the EnOcean component's data points: the device's name, "#", its function group
    /// ("FunctionGroup " and the group's number, from 1), "#" and the function's key; the value
    /// description and the rocker's pressed and released events add "_" and their suffix. The
    /// component reads the function's key after the last "#" and the group before it.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetDeviceFunctionSpName(EnOceanDevice device, int functionGroup, string key)
        {
            return device.Name + "#FunctionGroup " + functionGroup + "#" + key;
        }

        public static string GetDeviceFunctionValueMeaningSpName(EnOceanDevice device, int functionGroup, string key)
        {
            return GetDeviceFunctionSpName(device, functionGroup, key) + "_ValueDescription";
        }

        public static string GetDeviceFunctionSpNameSwitchSpecific(EnOceanDevice device, int functionGroup, string key, string suffix)
        {
            return GetDeviceFunctionSpName(device, functionGroup, key) + "_" + suffix;
        }

        /// <summary>
        /// The device's name in a data point's name (the text before the first "#"), with the
        /// given prefix taken off its front and the given suffix off its end.
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string prefix, string suffix)
        {
            int idx = spName.IndexOf('#');
            string name = idx < 0 ? spName : spName.Substring(0, idx);
            if (!string.IsNullOrEmpty(prefix) && name.StartsWith(prefix))
            {
                name = name.Substring(prefix.Length);
            }
            if (!string.IsNullOrEmpty(suffix) && name.EndsWith(suffix))
            {
                name = name.Substring(0, name.Length - suffix.Length);
            }
            return name;
        }
    }
}
