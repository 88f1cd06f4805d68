using Sydefen.Definitions.Snmp;

namespace Sydefen.Definitions.SnmpAgent
{
    /// <summary>
    /// A channel value to send as a trap: the OID and value, the v1 specific trap number, and the
    /// version and SNMPv3 security to send it with.
    /// </summary>
    public class SnmpTrapInfo
    {
        public string ObjectId { get; set; } = "";

        /// <summary>Name of the trap agent's channel (the trap's variable).</summary>
        public string Name { get; set; } = "";

        /// <summary>The kind of Value.</summary>
        public SnmpValueTypes SnmpAgentValueType { get; set; }

        public object Value { get; set; }

        public int V1TrapNumber { get; set; }

        public SnmpVersion Version { get; set; }

        public string User { get; set; } = "";

        public AuthenticationProtocol AuthProt { get; set; }

        public string AuthPass { get; set; } = "";

        public PrivacyProtocol PrivProt { get; set; }

        public string PrivPass { get; set; } = "";
    }
}
