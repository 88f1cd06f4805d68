namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// Names of the data points of a Lutron button or LED: the entry's name followed by the
    /// suffix of the data point ("SpSuffixLedOnOff", ...); the component finds the entry again
    /// from the name without its suffix.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(LutronDeviceComponent component, string suffix)
        {
            return component.Name + suffix;
        }

        /// <summary>
        /// The name of the entry a data point belongs to; the whole name when it does not end with
        /// the suffix.
        /// </summary>
        public static string GetchannelNameFromeSpName(string spName, string suffix)
        {
            if (spName != null && spName.EndsWith(suffix))
            {
                return spName.Substring(0, spName.Length - suffix.Length);
            }
            return spName;
        }
    }
}
