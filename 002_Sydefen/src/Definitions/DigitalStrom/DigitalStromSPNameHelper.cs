using System;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// Builds the names of the digitalSTROM component's shared properties and reads zone and group
    /// back out of them. A name is a path of '#'-separated parts: a folder ("Zones", "ZoneSensors",
    /// "ZoneHeating", "Meter", "Appartment", "UserDefinedActions", ...), the zone as
    /// "name (id)", then "Devices" and the channel or "Groups" and the group as "name (id)", then
    /// the suffix. Scene properties end in "CallSpecificScenes#Scene n" (or SaveSpecificScenes,
    /// SpecificScenesState, SpecificSceneNames): the component reads n as the second word of the
    /// last part, and a device's channel as all before "#CallSpecificScenes".
    /// </summary>
    public static class DigitalStromSPNameHelper
    {
        #region Zones, groups and devices
        private static string Zone(string zoneName, int zoneId)
        {
            return zoneName + " (" + zoneId + ")";
        }

        private static string WithSuffix(string name, string suffix)
        {
            return string.IsNullOrEmpty(suffix) ? name : name + "#" + suffix;
        }

        private static string Scene(string name, string folder, int sceneId)
        {
            return name + "#" + folder + "#Scene " + sceneId;
        }

        public static string GetZoneSpNameFromChannelName(string zoneName, int zoneId, string suffix)
        {
            return WithSuffix("Zones#" + Zone(zoneName, zoneId), suffix);
        }

        public static string GetGroupSpNameFromChannelName(string zoneName, int zoneId, string groupName, long groupId, string suffix)
        {
            return WithSuffix(GetZoneSpNameFromChannelName(zoneName, zoneId, "Groups") + "#" + groupName + " (" + groupId + ")", suffix);
        }

        /// <summary>
        /// The channel's own name without a suffix is the part before the last '#' of each of its
        /// properties (the key the component finds the channel by).
        /// </summary>
        public static string GetDeviceSpNameFromChannelName(DigitalStromChannel channel, string suffix)
        {
            return WithSuffix(GetZoneSpNameFromChannelName(channel.ZoneName, channel.ZoneId, "Devices") + "#" + channel.Name, suffix);
        }

        public static string GetZoneSensorSpNameFromChannelName(string zoneName, int zoneId, string suffix)
        {
            return "ZoneSensors#" + Zone(zoneName, zoneId) + "#" + suffix;
        }

        public static string GetZoneGroupSensorSpNameChannelName(DigitalStromChannel channel, string suffix)
        {
            return GetZoneSensorSpNameFromChannelName(channel.ZoneName, channel.ZoneId, channel.Name) + "#" + suffix;
        }

        public static string GetAppartmentGroupSensorSpNameChannelName(DigitalStromChannel channel, string suffix)
        {
            return "Appartment#Sensors#" + channel.Name + "#" + suffix;
        }

        public static string GetZoneHeatingSpNameFromChannelName(string zoneName, int zoneId, string suffix)
        {
            return "ZoneHeating#" + Zone(zoneName, zoneId) + "#" + suffix;
        }

        public static string GetZoneHeatingControlValuesSpNameFromChannelName(string zoneName, int zoneId, string suffix)
        {
            return "ZoneHeatingControlValues#" + Zone(zoneName, zoneId) + "#" + suffix;
        }

        public static string GetZoneHeatingControlModeStateSpNameFromChannelName(string zoneName, int zoneId, string suffix)
        {
            return "ZoneHeatingControlModesState#" + Zone(zoneName, zoneId) + "#" + suffix;
        }

        public static string GetZoneHeatingControlModeTriggerSpNameFromChannelName(string zoneName, int zoneId, string suffix)
        {
            return "ZoneHeatingControlModesTrigger#" + Zone(zoneName, zoneId) + "#" + suffix;
        }

        public static string GetMeterSpNameFromMeterId(string meterId, string suffix)
        {
            return "Meter#" + meterId + "#" + suffix;
        }

        /// <summary>
        /// The zone's name in a property name (its second part without the " (id)"); empty when
        /// the name has no zone.
        /// </summary>
        public static string GetZoneNameFromSpName(string spName)
        {
            string[] parts = (spName ?? "").Split('#');
            if (parts.Length < 2)
            {
                return "";
            }
            string zone = parts[1];
            int idx = zone.LastIndexOf(" (", StringComparison.Ordinal);
            return idx >= 0 ? zone.Substring(0, idx) : zone;
        }

        /// <summary>
        /// The group id in a property name (the "(id)" of the part after "Groups"); -1 when the
        /// name has no group.
        /// </summary>
        public static int GetGroupIdFromSpName(string spName)
        {
            string[] parts = (spName ?? "").Split('#');
            int index = Array.IndexOf(parts, "Groups");
            if (index < 0 || index + 1 >= parts.Length)
            {
                return -1;
            }
            string group = parts[index + 1];
            int idx1 = group.LastIndexOf('(');
            int idx2 = group.LastIndexOf(')');
            int groupId;
            if (idx1 < 0 || idx2 <= idx1 || !int.TryParse(group.Substring(idx1 + 1, idx2 - idx1 - 1), out groupId))
            {
                return -1;
            }
            return groupId;
        }
        #endregion Zones, groups and devices

        #region Scenes
        public static string GetZoneCallSceneSpNameFromChannelName(string zoneName, int zoneId, int sceneId)
        {
            return Scene(GetZoneSpNameFromChannelName(zoneName, zoneId, null), "CallSpecificScenes", sceneId);
        }

        public static string GetZoneSaveSceneSpNameFromChannelName(string zoneName, int zoneId, int sceneId)
        {
            return Scene(GetZoneSpNameFromChannelName(zoneName, zoneId, null), "SaveSpecificScenes", sceneId);
        }

        public static string GetZoneSceneStateSpNameFromChannelName(string zoneName, int zoneId, int sceneId)
        {
            return Scene(GetZoneSpNameFromChannelName(zoneName, zoneId, null), "SpecificScenesState", sceneId);
        }

        public static string GetGroupCallSceneSpNameFromChannelName(string zoneName, int zoneId, string groupName, long groupId, int sceneId)
        {
            return Scene(GetGroupSpNameFromChannelName(zoneName, zoneId, groupName, groupId, null), "CallSpecificScenes", sceneId);
        }

        public static string GetGroupSaveSceneSpNameFromChannelName(string zoneName, int zoneId, string groupName, long groupId, int sceneId)
        {
            return Scene(GetGroupSpNameFromChannelName(zoneName, zoneId, groupName, groupId, null), "SaveSpecificScenes", sceneId);
        }

        public static string GetGroupScenesStateSpNameFromChannelName(string zoneName, int zoneId, string groupName, long groupId, int sceneId)
        {
            return Scene(GetGroupSpNameFromChannelName(zoneName, zoneId, groupName, groupId, null), "SpecificScenesState", sceneId);
        }

        public static string GetGroupSceneNameSpNameFromChannelName(string zoneName, int zoneId, string groupName, long groupId, int sceneId)
        {
            return Scene(GetGroupSpNameFromChannelName(zoneName, zoneId, groupName, groupId, null), "SpecificSceneNames", sceneId);
        }

        public static string GetDeviceCallSceneSpNameFromChannelName(DigitalStromChannel channel, int sceneId)
        {
            return Scene(GetDeviceSpNameFromChannelName(channel, null), "CallSpecificScenes", sceneId);
        }

        public static string GetDeviceSaveSceneSpNameFromChannelName(DigitalStromChannel channel, int sceneId)
        {
            return Scene(GetDeviceSpNameFromChannelName(channel, null), "SaveSpecificScenes", sceneId);
        }

        public static string GetDeviceSceneStateSpNameFromChannelName(DigitalStromChannel channel, int sceneId)
        {
            return Scene(GetDeviceSpNameFromChannelName(channel, null), "SpecificScenesState", sceneId);
        }

        public static string GetAppartmentCallSceneSpName(int sceneId)
        {
            return Scene("Appartment", "CallSpecificScenes", sceneId);
        }

        public static string GetAppartmentSaveSceneSpName(int sceneId)
        {
            return Scene("Appartment", "SaveSpecificScenes", sceneId);
        }

        public static string GetAppartmentSceneStateSpName(int sceneId)
        {
            return Scene("Appartment", "SpecificScenesState", sceneId);
        }

        /// <summary>
        /// A scene property of one group in the whole apartment; the component reads the group id
        /// from the last "(id)" of the name.
        /// </summary>
        public static string GetAppartmentCallGroupSceneSpName(int groupId, string groupName, string suffix)
        {
            return "Appartment#Groups#" + groupName + " (" + groupId + ")#" + suffix;
        }

        /// <summary>
        /// The digitalSTROM standard name of a scene number; "Scene n" for a number without one.
        /// </summary>
        public static string GetSceneName(int sceneId)
        {
            if (sceneId >= 0 && sceneId < _SceneNames.Length)
            {
                return _SceneNames[sceneId];
            }
            switch (sceneId)
            {
                case 64: return "Auto Standby";
                case 65: return "Panic";
                case 67: return "Standby";
                case 68: return "Deep Off";
                case 69: return "Sleeping";
                case 70: return "Wakeup";
                case 71: return "Present";
                case 72: return "Absent";
                case 73: return "Door Bell";
                case 74: return "Alarm";
            }
            return "Scene " + sceneId;
        }

        private static readonly string[] _SceneNames =
        {
            "Off", "Area 1 Off", "Area 2 Off", "Area 3 Off", "Area 4 Off",
            "On", "Area 1 On", "Area 2 On", "Area 3 On", "Area 4 On",
            "Area Stepping Continue", "Decrement", "Increment", "Minimum", "Maximum", "Stop",
            "Scene 16", "Preset 2", "Preset 3", "Preset 4"
        };
        #endregion Scenes

        #region States, actions and sensors
        public static string GetStateSpName(string stateName, string suffix)
        {
            // The component reads the state's name as all after the first '#'.
            return "SystemStates_" + suffix + "#" + stateName;
        }

        public static string GetUserDefinedActionSpName(string actionName, string actionId, string suffix)
        {
            // The component reads the name between the first '#' and " (", the id in the brackets.
            return WithSuffix("UserDefinedActions#" + actionName + " (" + actionId + ")", suffix);
        }

        public static string GetUserDefinedStateSpName(string stateName, string displayName, string suffix)
        {
            // The component reads the state's name in the last brackets.
            return WithSuffix("UserDefinedStates#" + displayName + " (" + stateName + ")", suffix);
        }

        /// <summary>
        /// The name of a sensor type number (DeviceSensorTypes), or the number.
        /// </summary>
        public static string GetSensorTypeName(byte sensorType)
        {
            return Enum.IsDefined(typeof(DeviceSensorTypes), (int)sensorType) ? ((DeviceSensorTypes)sensorType).ToString() : sensorType.ToString();
        }
        #endregion States, actions and sensors
    }
}
