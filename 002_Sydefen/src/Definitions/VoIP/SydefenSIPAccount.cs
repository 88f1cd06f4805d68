using System;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The SIP account a door phone registers with.
    /// </summary>
    [Serializable]
    public class SydefenSIPAccount
    {
        public string DisplayName { get; set; }

        public string UserName { get; set; }

        public string RegisterName { get; set; }

        public string RegisterPassword { get; set; }

        public bool RegistrationRequired { get; set; }

        public string DomainHost { get; set; }

        public int DomainPort { get; set; } = 5060;

        public string Proxy { get; set; }
    }
}
