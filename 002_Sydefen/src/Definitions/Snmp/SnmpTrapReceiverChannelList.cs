using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The trap receiver's channels, by their ID as text, with the name of the MIB module they were
    /// taken from.
    /// </summary>
    [Serializable]
    public class SnmpTrapReceiverChannelList : SharedPropertyCandidateDictionary<SnmpTrapReceiverChannel>
    {
        public string Mib { get; set; } = "";
    }
}
