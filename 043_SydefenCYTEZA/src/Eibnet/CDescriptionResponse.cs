using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CDescriptionResponse

    /// <summary>
    /// Description response built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CDescriptionResponseBody.
    /// </summary>
    public class CDescriptionResponse : CEibnetIpMsg
    {
        #region Construction

        public CDescriptionResponse(byte[] abyPacket)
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

        public CDescriptionResponseBody Body
        {
            get { return (CDescriptionResponseBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
