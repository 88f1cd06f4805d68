using System;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// Names of the Rapix shared properties: Zone#Name#Suffix, Scene#Name#Suffix, Property#Name and
    /// Flag#Name; the component's display names replace the part after the last '#'.
    /// </summary>
    public static class HelperFunctions
    {
        private const string ZonePrefix = "Zone#";
        private const string ScenePrefix = "Scene#";

        public static string GetSpNameFromZoneChannelName(RapixChannel channel, string suffix)
        {
            return ZonePrefix + channel.Name + "#" + suffix;
        }

        public static string GetSpNameFromSceneChannelName(RapixChannel channel, string suffix)
        {
            return ScenePrefix + channel.Name + "#" + suffix;
        }

        public static string GetSpNameFromPropertyChannelName(RapixPropertyChannel channel)
        {
            return "Property#" + channel.Name;
        }

        public static string GetSpNameFromFlagChannelName(RapixFlagChannel channel)
        {
            return "Flag#" + channel.Name;
        }

        public static string GetZoneChannelNameFromeSpName(string spName, string suffix)
        {
            return GetChannelName(spName, ZonePrefix, suffix);
        }

        public static string GetSceneChannelNameFromeSpName(string spName, string suffix)
        {
            return GetChannelName(spName, ScenePrefix, suffix);
        }

        private static string GetChannelName(string spName, string prefix, string suffix)
        {
            string name = spName ?? "";
            if (name.StartsWith(prefix, StringComparison.Ordinal))
            {
                name = name.Substring(prefix.Length);
            }
            string end = "#" + suffix;
            if (name.EndsWith(end, StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - end.Length);
            }
            return name;
        }
    }
}
