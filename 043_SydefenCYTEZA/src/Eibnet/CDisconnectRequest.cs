using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CDisconnectRequest

    /// <summary>
    /// Disconnect request built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CDisconnectRequestBody.
    /// </summary>
    public class CDisconnectRequest : CEibnetIpMsg
    {
        #region Construction

        public CDisconnectRequest()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CDisconnectRequestBody();
            Header.ServiceType = Body.ServiceType;
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CDisconnectRequestBody Body
        {
            get { return (CDisconnectRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
