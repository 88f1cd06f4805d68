using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// The groups of a C-Bus component, found by their ID as text, with the name of the C-Gate
    /// project they belong to.
    /// </summary>
    [Serializable]
    public class CBusChannelList : SharedPropertyCandidateDictionary<CBusChannel>, ICloneable
    {
        public string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            CBusChannelList copy = new CBusChannelList();
            copy.ProjectName = ProjectName;
            foreach (CBusChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (CBusChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
