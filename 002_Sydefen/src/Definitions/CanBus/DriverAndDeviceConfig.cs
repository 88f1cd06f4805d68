using System;

namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// The CAN interface the component opens: the driver, and for IXXAT the card's serial number,
    /// its description and the channel on it.
    /// </summary>
    [Serializable]
    public class DriverAndDeviceConfig : ICloneable
    {
        public Driver Driver { get; set; } = Driver.Ixxat;
        public string IxxatDeviceSerial { get; set; } = string.Empty;
        public string IxxatDeviceDescription { get; set; } = string.Empty;
        public byte IxxatChannel { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
