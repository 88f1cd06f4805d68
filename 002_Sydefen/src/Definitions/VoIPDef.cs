namespace Sydefen.Definitions
{
    /// <summary>
    /// Definitions of the voice over IP part.
    /// </summary>
    public class VoIPDef
    {
        /// <summary>
        /// The SIP account and network settings of the softphone, kept in the settings under
        /// "Common/VoIP/...".
        /// </summary>
        public class VoIPSettings
        {
            /// <summary>
            /// How the softphone reaches the SIP server; kept as a number in the settings.
            /// </summary>
            public enum ProxyMode
            {
            }

            public ProxyMode Mode { get; set; }

            public string LocalSipIpAddress { get; set; }

            public int LocalSipPort { get; set; }

            public int LocalRtpPort { get; set; }

            public string SipDisplayName { get; set; }

            public string SipUserID { get; set; }

            public string DomainName { get; set; }

            public string AuthenticationUser { get; set; }

            public string AuthenticationPwd { get; set; }

            public string RegistrarServerAddress { get; set; }

            public int RegistrarServerPort { get; set; }

            public string ProxyServerAddress { get; set; }

            public int ProxyServerPort { get; set; }

            public int RegisterExpireInSec { get; set; }

            public int UdpKeepAliveIntervalInSec { get; set; }

            public bool UseSTUNServer { get; set; }

            public string STUNServerAddress { get; set; }

            public int STUNServerPort { get; set; }
        }
    }
}
