using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CConnectionStateResponse

    /// <summary>
    /// Connection state response built on the generic message type, always with a header of type
    /// CEibnetIpMsgHeader10 and a CConnectionStateResponseBody.
    /// </summary>
    public class CConnectionStateResponse : CEibnetIpMsg
    {
        #region Nested Types
        /// <summary>
        /// Status octets a gateway answers a heartbeat with.
        /// </summary>
        public enum StatusCode
        {
            E_NO_ERROR = 0x00,
            E_CONNECTION_ID = 0x21,
            E_DATA_CONNECTION = 0x26,
            E_CYTEZA_CONNECTION = 0x27
        }
        #endregion

        #region Construction

        public CConnectionStateResponse()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CConnectionStateResponseBody();
            Header.ServiceType = Body.ServiceType;
        }

        public CConnectionStateResponse(byte[] abyPacket)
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

        public CConnectionStateResponseBody Body
        {
            get { return (CConnectionStateResponseBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
