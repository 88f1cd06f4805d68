using System;

namespace Sydefen.Definitions.Sonos
{
    /// <summary>
    /// The Sonos player a Sonos component controls: its name, MAC address and unique device name
    /// (the UPnP UDN the component connects by when no IP address is given).
    /// </summary>
    [Serializable]
    public class SonosPlayerProperty : ICloneable
    {
        public string Name { get; set; } = string.Empty;

        public string MacAddress { get; set; } = string.Empty;

        public string UniqueDeviceName { get; set; } = string.Empty;

        /// <summary>
        /// No player chosen: no unique device name.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(UniqueDeviceName);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
