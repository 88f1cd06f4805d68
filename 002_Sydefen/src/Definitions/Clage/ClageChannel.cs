using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Clage
{
    /// <summary>
    /// A water heater of the Clage component, known by its name (the component names the
    /// heater's data points after it).
    /// </summary>
    [Serializable]
    public class ClageChannel : SharedPropertyCandidateEntry
    {
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ClageChannel other = (ClageChannel)isc;
            Name = other.Name;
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
