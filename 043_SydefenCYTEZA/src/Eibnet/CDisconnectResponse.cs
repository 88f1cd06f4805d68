using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CDisconnectResponse

    /// <summary>
    /// Disconnect response built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CDisconnectResponseBody.
    /// </summary>
    public class CDisconnectResponse : CEibnetIpMsg
    {
        #region Nested Types
        /// <summary>
        /// Status octets a gateway answers a disconnect request with.
        /// </summary>
        public enum StatusCode
        {
            E_NO_ERROR = 0x00,
            E_CONNECTION_ID = 0x21
        }
        #endregion

        #region Construction

        public CDisconnectResponse()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CDisconnectResponseBody();
            Header.ServiceType = Body.ServiceType;
        }

        public CDisconnectResponse(byte[] abyPacket)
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

        public CDisconnectResponseBody Body
        {
            get { return (CDisconnectResponseBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
