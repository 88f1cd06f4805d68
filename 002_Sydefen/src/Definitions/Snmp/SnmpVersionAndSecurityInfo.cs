using System;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// Version and SNMPv3 security of a manager, agent or trap sender: user, authentication and
    /// privacy protocols with their pass phrases, and the (authoritative) engine id as hex text.
    /// </summary>
    [Serializable]
    public class SnmpVersionAndSecurityInfo
    {
        public SnmpVersion Version { get; set; } = SnmpVersion.Ver2;

        public string User { get; set; } = "";

        public AuthenticationProtocol AuthProt { get; set; } = AuthenticationProtocol.None;

        public string AuthPass { get; set; } = "";

        public PrivacyProtocol PrivProt { get; set; } = PrivacyProtocol.None;

        public string PrivPass { get; set; } = "";

        public string EngineId { get; set; } = "80001F8880";
    }
}
