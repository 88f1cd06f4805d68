using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CConnectResponse

    /// <summary>
    /// Connect response built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CConnectResponseBody.
    /// </summary>
    public class CConnectResponse : CEibnetIpMsg
    {
        #region Construction

        public CConnectResponse()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CConnectResponseBody();
            Header.ServiceType = Body.ServiceType;
        }

        public CConnectResponse(byte[] abyPacket)
        {
            Initialize(abyPacket);
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CConnectResponseBody Body
        {
            get { return (CConnectResponseBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
