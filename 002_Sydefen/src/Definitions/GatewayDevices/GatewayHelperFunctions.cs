using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.GatewayDevices
{
    /// <summary>
    /// Names of a REST gateway component's data points (ProCyteza, Veldaza) and the JSON bodies of its
    /// REST interface. Each product's HelperFunctions derives from it, so that its callers call these
    /// members by that name.
    /// </summary>
    public abstract class GatewayHelperFunctions<TDevice, TTypes>
        where TDevice : GatewayDevice<TDevice, TTypes>, new()
        where TTypes : struct
    {
        /// <summary>
        /// Name of a device's data point: "Zone z#Room r#kind#name (device id)" and the channel's
        /// suffix (e.g. "_OnOff"). The component reads the zone, room and device ids back from it.
        /// The device is one of the list given; its name does not depend on the other entries.
        /// </summary>
        public static string GetSpNameFromChannelName(TDevice device, string suffix, SharedPropertyCandidateDictionary<TDevice> devices)
        {
            return string.Format("Zone {0}#Room {1}#{2}#{3} ({4}){5}", device.ZoneId, device.RoomId,
                device.DeviceType, device.Name, device.DeviceId, suffix);
        }

        /// <summary>
        /// Name of the list's zone of that id, empty when there is none.
        /// </summary>
        public static string GetZoneName(SharedPropertyCandidateDictionary<TDevice> devices, int zoneId)
        {
            foreach (TDevice device in devices.Values)
            {
                if (EqualityComparer<TTypes>.Default.Equals(device.DeviceType, device.ZoneType) && device.ZoneId == zoneId)
                {
                    return device.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Name of the list's room of that id, empty when there is none.
        /// </summary>
        public static string GetRoomName(SharedPropertyCandidateDictionary<TDevice> devices, int roomId)
        {
            foreach (TDevice device in devices.Values)
            {
                if (EqualityComparer<TTypes>.Default.Equals(device.DeviceType, device.RoomType) && device.RoomId == roomId)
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
