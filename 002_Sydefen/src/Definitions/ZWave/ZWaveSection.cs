using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// A section (floor, area) of the gateway: its id and name there.
    /// </summary>
    [Serializable]
    public class ZWaveSection : SharedPropertyCandidateEntry, ICloneable
    {
        public int SectionId { get; set; }

        public string SectionName { get; set; } = "";

        public override object GetIdentifier()
        {
            return SectionId.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZWaveSection other = isc as ZWaveSection;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            SectionId = other.SectionId;
            SectionName = other.SectionName;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
