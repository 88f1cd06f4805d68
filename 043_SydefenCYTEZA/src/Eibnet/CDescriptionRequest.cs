using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CDescriptionRequest

    /// <summary>
    /// Description request built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CDescriptionRequestBody.
    /// </summary>
    public class CDescriptionRequest : CEibnetIpMsg
    {
        #region Construction

        public CDescriptionRequest()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CDescriptionRequestBody();
            Header.ServiceType = Body.ServiceType;
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CDescriptionRequestBody Body
        {
            get { return (CDescriptionRequestBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
