using System;
using Newtonsoft.Json;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Names of the ProCyteza component's data points and the JSON bodies of its REST interface.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// Name of a device's data point: "Zone z#Room r#kind#name (device id)" and the channel's
        /// suffix (e.g. "_OnOff"). The component reads the zone, room and device ids back from it.
        /// The device is one of the list given; its name does not depend on the other entries.
        /// </summary>
        public static string GetSpNameFromChannelName(ProCytezaDevice device, string suffix, ProCytezaDeviceList devices)
        {
            return string.Format("Zone {0}#Room {1}#{2}#{3} ({4}){5}", device.ZoneId, device.RoomId,
                device.DeviceType, device.Name, device.DeviceId, suffix);
        }

        /// <summary>
        /// Name of the list's zone of that id, empty when there is none.
        /// </summary>
        public static string GetZoneName(ProCytezaDeviceList devices, int zoneId)
        {
            foreach (ProCytezaDevice device in devices.Values)
            {
                if (device.DeviceType == ProCytezaDeviceTypes.Zone && device.ZoneId == zoneId)
                {
                    return device.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Name of the list's room of that id, empty when there is none.
        /// </summary>
        public static string GetRoomName(ProCytezaDeviceList devices, int roomId)
        {
            foreach (ProCytezaDevice device in devices.Values)
            {
                if (device.DeviceType == ProCytezaDeviceTypes.Room && device.RoomId == roomId)
                {
                    return device.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// A request body (JSON) read as the type given; names match without regard to case.
        /// Null for an empty body; invalid JSON throws.
        /// </summary>
        public static object GetResponseObject(Type type, string json)
        {
            return JsonConvert.DeserializeObject(json, type);
        }
    }
}
