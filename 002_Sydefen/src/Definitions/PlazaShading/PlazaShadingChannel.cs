using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PlazaShading
{
    /// <summary>
    /// A shading motor of the Plaza shading component: its motor number (the column of the position
    /// table) and the bus group address its position is sent to.
    /// </summary>
    [Serializable]
    public class PlazaShadingChannel : SharedPropertyCandidateEntry
    {
        public int MotorNumber { get; set; }

        public string GroupAddress { get; set; } = string.Empty;

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PlazaShadingChannel other = (PlazaShadingChannel)isc;
            Name = other.Name;
            MotorNumber = other.MotorNumber;
            GroupAddress = other.GroupAddress;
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
