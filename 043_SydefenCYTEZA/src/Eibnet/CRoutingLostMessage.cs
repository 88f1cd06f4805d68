using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CRoutingLostMessage

    /// <summary>
    /// Routing lost message built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CRoutingLostMessageBody.
    /// </summary>
    public class CRoutingLostMessage : CEibnetIpMsg
    {
        #region Construction

        public CRoutingLostMessage(byte[] abyPacket)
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

        public CRoutingLostMessageBody Body
        {
            get { return (CRoutingLostMessageBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
