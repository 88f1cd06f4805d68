using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.CMS
{
    /// <summary>
    /// The sensors of a CMS component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class CMSChannelList : SharedPropertyCandidateDictionary<CMSChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            CMSChannelList copy = new CMSChannelList();
            foreach (CMSChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (CMSChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
