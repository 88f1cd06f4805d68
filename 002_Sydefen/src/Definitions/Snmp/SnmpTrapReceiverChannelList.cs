using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The trap receiver's channels, by their ID as text, with the name of the MIB module they were
    /// taken from.
    /// </summary>
    [Serializable]
    public class SnmpTrapReceiverChannelList : SharedPropertyCandidateDictionary<SnmpTrapReceiverChannel>, ICloneable
    {
        public string Mib { get; set; } = "";

        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// A copy whose channels are copies (with their IDs and shared property IDs).
        /// </summary>
        public object Clone()
        {
            SnmpTrapReceiverChannelList copy = new SnmpTrapReceiverChannelList { Mib = Mib };
            copy.UnallowedNames.AddRange(UnallowedNames);
            foreach (SnmpTrapReceiverChannel channel in Values)
            {
                SnmpTrapReceiverChannel c = new SnmpTrapReceiverChannel();
                c.CopyFrom(channel);
                c.ID = channel.ID;
                c.SetSPID(channel.GetSPID());
                copy.Add(Convert.ToString(channel.GetIdentifier()), c);
            }
            return copy;
        }
    }
}
