using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The trap agent's channels by their ID as text, with the identity and name of the MIB module
    /// they are exported as and the SNMP version the traps are sent with.
    /// </summary>
    [Serializable]
    public class SnmpTrapAgentChannelList : SharedPropertyCandidateDictionary<SnmpTrapAgentChannel>
    {
        public MibModuleIdentity Identity { get; set; } = new MibModuleIdentity();

        public SnmpVersion Version { get; set; } = SnmpVersion.Ver2;

        /// <summary>
        /// Name of the MIB module.
        /// </summary>
        public string Mib { get; set; } = "";

        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
