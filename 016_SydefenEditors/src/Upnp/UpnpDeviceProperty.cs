using System;
using OpenSource.UPnP;

namespace Sydefen.Editors.Upnp
{
    /// <summary>
    /// The device chosen in the UPnP discovery dialog: its description as the control point read it
    /// and its MAC address.
    /// </summary>
    public class UpnpDeviceProperty
    {
        public UPnPDevice DeviceData { get; set; }

        public string MacAddress { get; set; } = string.Empty;

        public override string ToString()
        {
            return DeviceData == null ? string.Empty : DeviceData.FriendlyName;
        }
    }
}
