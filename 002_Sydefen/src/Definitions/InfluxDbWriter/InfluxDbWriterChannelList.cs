using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.InfluxDbWriter
{
    /// <summary>
    /// The channels of the InfluxDB writer, keyed by their ID.
    /// </summary>
    [Serializable]
    public class InfluxDbWriterChannelList : SharedPropertyCandidateDictionary<InfluxDbWriterChannel>, ICloneable
    {
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            InfluxDbWriterChannelList copy = new InfluxDbWriterChannelList();
            foreach (InfluxDbWriterChannel channel in Values)
            {
                copy.Add((InfluxDbWriterChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
