using System;
using System.Collections;
using System.Net;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CSearchRequest

    /// <summary>
    /// Search request built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CSearchRequestBody.
    /// </summary>
    public class CSearchRequest : CEibnetIpMsg
    {
        #region Construction

        /// <summary>
        /// The gateways send their search responses to the given address and port.
        /// </summary>
        public CSearchRequest(IPAddress LocalInterfaceAddress, int nPortNumber)
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CSearchRequestBody();
            Header.ServiceType = Body.ServiceType;
            Body.DiscoveryEndpoint = new CIpv4Hpai(LocalInterfaceAddress, nPortNumber);
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CSearchRequestBody Body
        {
            get { return (CSearchRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
