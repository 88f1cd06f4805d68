using System.Collections.Generic;

namespace Sydefen.ComponentUtils.DigitalStrom.DigitalStromAPI
{
    /// <summary>
    /// Operations of several dSS calls in a row. SetZoneSceneValues brings the devices of a zone
    /// (and group) to the values they keep for a scene: each device's scene value
    /// (device/getSceneValue) is set as its output value (device/setValue), for devices that did
    /// not follow the scene call.
    /// </summary>
    public class DigitalStromApiOperations
    {
        private readonly DigitalStromWrapper _Wrapper;

        public DigitalStromApiOperations(DigitalStromWrapper wrapper)
        {
            _Wrapper = wrapper;
        }

        /// <summary>
        /// A group below 0 stands for all devices of the zone. True when every device was set.
        /// </summary>
        public bool SetZoneSceneValues(int zoneId, int groupId, int sceneId, out string response)
        {
            List<DeviceData> devices;
            if (!_Wrapper.Appartment_GetDevices(out devices, out response))
            {
                return false;
            }

            bool result = true;
            foreach (DeviceData device in devices)
            {
                if (device.zoneID != zoneId || !device.isPresent)
                {
                    continue;
                }
                if (groupId >= 0)
                {
                    List<DeviceGroupData> groups;
                    if (!_Wrapper.Device_GetGroups(device.dSUID, out groups, out response) || !groups.Exists(g => g.ID == groupId))
                    {
                        continue;
                    }
                }

                ushort sceneValue;
                short sceneAngle;
                result &= _Wrapper.Device_GetSceneValue(device.dSUID, (byte)sceneId, out sceneValue, out sceneAngle, out response)
                    && _Wrapper.Device_SetValue(device.dSUID, (short)sceneValue, out response);
            }
            return result;
        }
    }
}
