using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CConnectionStateRequest

    /// <summary>
    /// Connection state request (heartbeat) built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CConnectionStateRequestBody.
    /// </summary>
    public class CConnectionStateRequest : CEibnetIpMsg
    {
        #region Construction

        public CConnectionStateRequest()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CConnectionStateRequestBody();
            Header.ServiceType = Body.ServiceType;
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CConnectionStateRequestBody Body
        {
            get { return (CConnectionStateRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
