using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SunForecast
{
    /// <summary>
    /// A group of solar panels the forecast is asked for: their declination (0 = flat, 90 =
    /// vertical), azimuth (-180 to 180, 0 = south) and installed power (W).
    /// </summary>
    [Serializable]
    public class PanelGroup : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public double Declination { get; set; } = 30;

        public double Azimuth { get; set; } = 0;

        public int InstalledPower { get; set; } = 5000;

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PanelGroup other = (PanelGroup)isc;
            Name = other.Name;
            ID = other.ID;
            Declination = other.Declination;
            Azimuth = other.Azimuth;
            InstalledPower = other.InstalledPower;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
