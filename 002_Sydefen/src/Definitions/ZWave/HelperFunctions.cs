using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// Names of the Z-Wave data points: a device's by its hierarchical name ("#" and the suffix,
    /// an action or a property), a room's and a scene's by their names.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetDeviceSpName(ZWaveDevice device, string suffix)
        {
            return device.HierarchicalName + "#" + suffix;
        }

        /// <summary>
        /// A button (1..n) of a scene controller.
        /// </summary>
        public static string GetDeviceCentralSceneSpName(ZWaveDevice device, int button, string suffix)
        {
            return device.HierarchicalName + "#" + button + "#" + suffix;
        }

        /// <summary>
        /// An action of the device; index -1 for an action without numbered arguments.
        /// </summary>
        public static string GetDeviceActionSpName(ZWaveDevice device, string action, int index)
        {
            return device.HierarchicalName + "#Action#" + action + (index < 0 ? "" : "#" + index);
        }

        public static string GetDevicePropertiesSpName(ZWaveDevice device, string property)
        {
            return device.HierarchicalName + "#Property#" + property;
        }

        public static string GetRoomSpName(ZWaveRoom room, string suffix)
        {
            return "Room#" + room.Name + "#" + suffix;
        }

        public static string GetSceneSpName(ZWaveScene scene, string suffix)
        {
            return "Scene#" + scene.Name + "#" + suffix;
        }
    
        /// <summary>
        /// A property of a device as the Home Center gives it; null where it has none.
        /// </summary>
        public static object GetPropertyValue(Dictionary<string, object> properties, string name)
        {
            object value;
            return properties != null && properties.TryGetValue(name, out value) ? value : null;
        }
    }
}
