using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    #region CDeviceConfigurationAck

    /// <summary>
    /// Device configuration acknowledge built on the generic message type, always with a header
    /// of type CEibnetIpMsgHeader10 and a CDeviceConfigurationAckBody.
    /// </summary>
    public class CDeviceConfigurationAck : CEibnetIpMsg
    {
        #region Construction

        public CDeviceConfigurationAck()
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CDeviceConfigurationAckBody();
            Header.ServiceType = Body.ServiceType;
        }

        /// <summary>
        /// The ack answers the request's channel and sequence; its status octet is E_NO_ERROR.
        /// </summary>
        public CDeviceConfigurationAck(CDeviceConfigurationRequest dreq)
            : this()
        {
            Body.ConnectionHeader.CommunicationChannelId = dreq.Body.ConnectionHeader.CommunicationChannelId;
            Body.ConnectionHeader.SequenceCounter = new CSequenceCounter(dreq.Body.ConnectionHeader.SequenceCounter.Value);
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get { return (CEibnetIpMsgHeader10)m_MsgHeader; }
            set { m_MsgHeader = value; }
        }

        public CDeviceConfigurationAckBody Body
        {
            get { return (CDeviceConfigurationAckBody)m_MsgBody; }
            set { m_MsgBody = value; }
        }
        #endregion
    }

    #endregion
}
