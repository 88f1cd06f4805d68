namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// Names of the data points of the HEOS players and groups: the player's or group's name and
    /// the suffix, joined by "#" ("Kitchen#PlayerVolume").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromPlayerName(string playerName, string suffix)
        {
            return playerName + "#" + suffix;
        }

        public static string GetSpNameFromGroupName(string groupName, string suffix)
        {
            return groupName + "#" + suffix;
        }
    }
}
