using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.eSankey
{
    /// <summary>
    /// A channel of the eSankey chart, known by its name (the component names the channel's data
    /// point after it); the data point receives the value the chart shows.
    /// </summary>
    [Serializable]
    public class eSankeyChannel : SharedPropertyCandidateEntry
    {
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            eSankeyChannel other = (eSankeyChannel)isc;
            Name = other.Name;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(double) };
        }
    }
}
