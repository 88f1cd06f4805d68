using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CRoutingIndication

    /// <summary>
    /// Routing indication built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CRoutingIndicationBody.
    /// </summary>
    public class CRoutingIndication : CEibnetIpMsg
    {
        #region Construction

        public CRoutingIndication()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CRoutingIndicationBody();
            Header.ServiceType = Body.ServiceType;
        }

        public CRoutingIndication(byte[] abyPacket)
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

        public CRoutingIndicationBody Body
        {
            get { return (CRoutingIndicationBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
