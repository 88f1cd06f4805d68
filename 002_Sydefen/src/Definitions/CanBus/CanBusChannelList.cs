using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// The messages of a CAN component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class CanBusChannelList : SharedPropertyCandidateDictionary<CanBusChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            CanBusChannelList copy = new CanBusChannelList();
            foreach (CanBusChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (CanBusChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
