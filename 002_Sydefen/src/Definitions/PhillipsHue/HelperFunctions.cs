using System;

namespace Sydefen.Definitions.PhillipsHue
{
    /// <summary>
    /// Names of the shared properties of the Hue component's lamps, sensors, groups and scenes
    /// ("Name#Suffix"), and the data points' scales of hue (0-65535), saturation and brightness
    /// (0-255) against the lamps' (hue in degrees, saturation and brightness 0-1, as the bridge's
    /// values divided by 65536/360 and 256).
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "#" + suffix;
        }

        public static string GetSpNameFromSensorName(string sensorName, string suffix)
        {
            return sensorName + "#" + suffix;
        }

        public static string GetSpNameFromGroupName(string groupName, string suffix)
        {
            return groupName + "#" + suffix;
        }

        public static string GetSpNameFromSceneName(string sceneName, string suffix)
        {
            return sceneName + "#" + suffix;
        }

        public static string GetGroupNameFromeSpName(string spName, string suffix)
        {
            return GetNameFromSpName(spName, suffix);
        }

        public static string GetSceneNameFromeSpName(string spName, string suffix)
        {
            return GetNameFromSpName(spName, suffix);
        }

        private static string GetNameFromSpName(string spName, string suffix)
        {
            string end = "#" + suffix;
            return spName.EndsWith(end) ? spName.Substring(0, spName.Length - end.Length) : spName;
        }

        public static double GetScaledHue(UInt16 hue)
        {
            return hue * 360d / 65536d;
        }

        public static double GetScaledSaturation(byte saturation)
        {
            return saturation / 256d;
        }

        public static double GetScaledBrightness(byte brightness)
        {
            return brightness / 256d;
        }

        public static UInt16 GetUnscaledHue(double hue)
        {
            return (UInt16)Math.Max(0, Math.Min(UInt16.MaxValue, Math.Round(hue * 65536d / 360d)));
        }

        public static byte GetUnscaledSaturation(double saturation)
        {
            return (byte)Math.Max(0, Math.Min(byte.MaxValue, Math.Round(saturation * 256d)));
        }

        public static byte GetUnscaledBrightness(double brightness)
        {
            return (byte)Math.Max(0, Math.Min(byte.MaxValue, Math.Round(brightness * 256d)));
        }
    }
}
