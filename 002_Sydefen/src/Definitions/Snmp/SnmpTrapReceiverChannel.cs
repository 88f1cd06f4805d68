using System;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// A sender whose traps the trap receiver takes: its version and SNMPv3 security.
    /// </summary>
    [Serializable]
    public class SnmpTrapReceiverChannel
    {
        public string Name { get; set; } = "";

        public SnmpVersion Version { get; set; } = SnmpVersion.Ver2;

        public string User { get; set; } = "";

        public AuthenticationProtocol AuthProt { get; set; } = AuthenticationProtocol.None;

        public string AuthPass { get; set; } = "";

        public PrivacyProtocol PrivProt { get; set; } = PrivacyProtocol.None;

        public string PrivPass { get; set; } = "";
    }
}
