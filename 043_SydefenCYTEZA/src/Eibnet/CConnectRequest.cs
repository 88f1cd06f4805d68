using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CConnectRequest

    /// <summary>
    /// Connect request built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CConnectRequestBody.
    /// </summary>
    public class CConnectRequest : CEibnetIpMsg
    {
        #region Construction

        public CConnectRequest()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CConnectRequestBody();
            Header.ServiceType = Body.ServiceType;
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CConnectRequestBody Body
        {
            get { return (CConnectRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
