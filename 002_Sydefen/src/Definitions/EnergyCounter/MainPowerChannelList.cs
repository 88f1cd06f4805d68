using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// The main power lines of the energy counter, by their ID.
    /// </summary>
    [Serializable]
    public class MainPowerChannelList : SharedPropertyCandidateDictionary<MainPowerChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor must not give to a main power line.
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// A copy with copies of the lines (keeping their shared property IDs).
        /// </summary>
        public object Clone()
        {
            MainPowerChannelList clone = new MainPowerChannelList();
            clone.UnallowedNames.AddRange(UnallowedNames);
            foreach (MainPowerChannel line in Values)
            {
                MainPowerChannel copy = new MainPowerChannel();
                copy.CopyFrom(line);
                copy.SPID = line.SPID;
                clone.Add(copy);
            }
            return clone;
        }
    }
}
