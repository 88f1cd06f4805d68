using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// A room of the gateway: its id and name there and the section it is in; the entry's Name
    /// names its data points.
    /// </summary>
    [Serializable]
    public class ZWaveRoom : SharedPropertyCandidateEntry, ICloneable
    {
        public int RoomId { get; set; }

        public string RoomName { get; set; } = "";

        public int SectionId { get; set; }

        public override object GetIdentifier()
        {
            return RoomId.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ZWaveRoom other = isc as ZWaveRoom;
            if (other == null)
            {
                return;
            }
            Name = other.Name;
            SPID = other.SPID;
            RoomId = other.RoomId;
            RoomName = other.RoomName;
            SectionId = other.SectionId;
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
