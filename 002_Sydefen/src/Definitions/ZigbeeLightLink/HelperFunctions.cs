using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// Names of the shared properties of the Zigbee Light Link component's lamps, sensors, groups
    /// and scenes ("Name#Suffix"; a sensor's button and switch as "Name#Suffix_Button_Switch"), and
    /// the data points' scales of hue (0-65535), saturation and brightness (0-255) against the
    /// lamps' (hue in degrees, saturation and brightness 0-1).
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetLampSpName(ZigbeeLightLinkChannel channel, string suffix)
        {
            return channel.Name + "#" + suffix;
        }

        public static string GetGroupSpName(ZigbeeLightLinkGroup group, string suffix)
        {
            return group.Name + "#" + suffix;
        }

        public static string GetSceneSpName(ZigbeeLightLinkScene scene, string suffix)
        {
            return scene.Name + "#" + suffix;
        }

        /// <summary>
        /// A scene's point under the name of the group it belongs to, when the list holds that
        /// group ("Group#Scene#Suffix").
        /// </summary>
        public static string GetSceneSpName(ZigbeeLightLinkScene scene, string suffix, ZigbeeLightLinkGroupList groups)
        {
            if (groups != null)
            {
                foreach (ZigbeeLightLinkGroup group in groups.Values)
                {
                    if (group.Number == scene.GroupNumber)
                    {
                        return group.Name + "#" + GetSceneSpName(scene, suffix);
                    }
                }
            }
            return GetSceneSpName(scene, suffix);
        }

        public static string GetSensorSpName(ZigbeeLightLinkSensor sensor, string suffix)
        {
            return GetSensorSpName(sensor, suffix, -1, -1);
        }

        /// <summary>
        /// A negative button or switch index leaves it out of the name.
        /// </summary>
        public static string GetSensorSpName(ZigbeeLightLinkSensor sensor, string suffix, int idxButton, int idxSwitch = -1)
        {
            string name = sensor.Name + "#" + suffix;
            if (idxButton >= 0)
            {
                name += "_" + idxButton;
            }
            if (idxSwitch >= 0)
            {
                name += "_" + idxSwitch;
            }
            return name;
        }

        /// <summary>
        /// The lamp's channel name from the name of one of its points; a name given by the lamp's
        /// number is looked up in the map of lamp numbers to channel names.
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string suffix, Dictionary<int, string> idToChannelName)
        {
            return GetNameFromSpName(spName, suffix, idToChannelName);
        }

        public static string GetGroupNameFromeSpName(string spName, string suffix, Dictionary<int, string> idToGroupName)
        {
            return GetNameFromSpName(spName, suffix, idToGroupName);
        }

        private static string GetNameFromSpName(string spName, string suffix, Dictionary<int, string> idToName)
        {
            string end = "#" + suffix;
            string name = spName.EndsWith(end) ? spName.Substring(0, spName.Length - end.Length) : spName;
            int id;
            if (idToName != null && int.TryParse(name, out id) && idToName.ContainsKey(id))
            {
                name = idToName[id];
            }
            return name;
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

        /// <summary>
        /// A value the gateway did not report (null) counts as 0.
        /// </summary>
        public static UInt16 GetUnscaledHue(double? hue)
        {
            return GetUnscaledHue(hue ?? 0);
        }

        public static byte GetUnscaledSaturation(double? saturation)
        {
            return GetUnscaledSaturation(saturation ?? 0);
        }

        public static byte GetUnscaledBrightness(double? brightness)
        {
            return GetUnscaledBrightness(brightness ?? 0);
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
