using System;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// What the OCPP client tells the backend about itself in its boot notification.
    /// </summary>
    [Serializable]
    public class BootInfo : ICloneable
    {
        public string ChargePointVendor { get; set; } = "";

        public string ChargePointModel { get; set; } = "";

        public string ChargePointSerialNumber { get; set; } = "";

        public string ChargeBoxSerialNumber { get; set; } = "";

        public string FirmwareVersion { get; set; } = "";

        public string Iccid { get; set; } = "";

        public string Imsi { get; set; } = "";

        public string MeterType { get; set; } = "";

        public string MeterSerialNumber { get; set; } = "";

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
