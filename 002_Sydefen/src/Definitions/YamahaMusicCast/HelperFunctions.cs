namespace Sydefen.Definitions.YamahaMusicCast
{
    /// <summary>
    /// Names of the per-zone shared properties of the MusicCast component: the zone's name
    /// ("main", "zone2", ...) in front, then the function, the status or the input switched to.
    /// </summary>
    public static class HelperFunctions
    {
        private const char Separator = '_';
        private const string InputPart = "Input";

        public static string GetCommandSpNameFromZoneName(string zone, string function)
        {
            return zone + Separator + function;
        }

        public static string GetStatusSpNameFromZoneName(string zone, string status)
        {
            return zone + Separator + status;
        }

        public static string GetInputCommandSpNameFromZoneName(string zone, string input)
        {
            return zone + Separator + InputPart + Separator + input;
        }

        /// <summary>
        /// The zone a shared property made by the functions above belongs to.
        /// </summary>
        public static string GetZoneFromSpName(string spName)
        {
            int i = spName.IndexOf(Separator);
            return i < 0 ? spName : spName.Substring(0, i);
        }
    }
}
