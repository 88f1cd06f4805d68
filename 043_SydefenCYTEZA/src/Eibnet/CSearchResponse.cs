using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CSearchResponse

    /// <summary>
    /// Search response built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CSearchResponseBody.
    /// </summary>
    public class CSearchResponse : CEibnetIpMsg
    {
        #region Construction

        public CSearchResponse()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CSearchResponseBody();
            Header.ServiceType = Body.ServiceType;
        }

        /// <summary>
        /// Only a generic message that is already a search response is accepted; it is re-parsed
        /// from its own protocol bytes.
        /// </summary>
        public CSearchResponse(CEibnetIpMsg GenericMsg)
        {
            if (GenericMsg.Body.ServiceType == SvcType.ServiceTypeSearchResponse)
            {
                Initialize(GenericMsg.ToProtocolRep());
            }
            else
                throw new ApplicationException("CSearchResponse cannot be instantiated by generic message that is no search response");
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CSearchResponseBody Body
        {
            get { return (CSearchResponseBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
