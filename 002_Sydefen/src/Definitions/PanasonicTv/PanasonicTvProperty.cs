using System;

namespace Sydefen.Definitions.PanasonicTv
{
    /// <summary>
    /// The television found by the editor's discovery: its UPnP device name, the URL of its
    /// application service and its MAC address (for wake-on-LAN).
    /// </summary>
    [Serializable]
    public class PanasonicTvProperty
    {
        public string UniqueDeviceName { get; set; } = string.Empty;

        public string ApplicationUrl { get; set; } = string.Empty;

        public string MacAddress { get; set; } = string.Empty;

        public override string ToString()
        {
            return UniqueDeviceName;
        }
    }
}
