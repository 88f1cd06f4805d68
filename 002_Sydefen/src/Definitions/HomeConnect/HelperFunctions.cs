namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// Names of the data points of the Home Connect appliances.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of an appliance: its name, the group it is shown in ("&lt;States&gt;",
        /// "&lt;Settings&gt;", ...; the editor shows the group's text in its place) and the key,
        /// joined by "#" ("Oven#&lt;States&gt;#SpNameSuffix.State.Common.DoorState"); without a group
        /// "Oven#SpNameSuffix_Online".
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string suffix, string folder = null)
        {
            return string.IsNullOrEmpty(folder) ? channelName + "#" + suffix : channelName + "#" + folder + "#" + suffix;
        }
    }
}
