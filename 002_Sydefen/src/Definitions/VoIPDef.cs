using System;
using System.Collections.Generic;

namespace Sydefen
{
    /// <summary>
    /// Definitions of the voice over IP part. In the root namespace Sydefen, the one its users
    /// (Sydefen.Utils, Sydefen.DataPackets) all see.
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

        /// <summary>
        /// The call partners a voice over IP page shows, as sent to the clients.
        /// </summary>
        [Serializable]
        public class VoIPAddressEntryListTC : List<VoIPAddressEntryTC>
        {
        }

        /// <summary>
        /// A call partner of a voice over IP page, as sent to the clients.
        /// </summary>
        [Serializable]
        public class VoIPAddressEntryTC
        {
        }
    }
}
