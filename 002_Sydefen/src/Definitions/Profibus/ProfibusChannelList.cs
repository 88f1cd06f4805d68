using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// The channels of a Profibus component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class ProfibusChannelList : SharedPropertyCandidateDictionary<ProfibusChannel>, ICloneable
    {
        /// <summary>Names the editor does not give a new channel.</summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            ProfibusChannelList copy = new ProfibusChannelList();
            foreach (ProfibusChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (ProfibusChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
