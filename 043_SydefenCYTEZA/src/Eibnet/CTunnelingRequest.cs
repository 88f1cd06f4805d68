using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CTunnelingRequest

    /// <summary>
    /// Tunnelling request built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CTunnelingRequestBody.
    /// </summary>
    public class CTunnelingRequest : CEibnetIpMsg
    {
        #region Construction

        public CTunnelingRequest()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CTunnelingRequestBody();
            Header.ServiceType = Body.ServiceType;
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CTunnelingRequestBody Body
        {
            get { return (CTunnelingRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
