/*
 * Represents a tunneling acknowledgement message, built empty, from a raw packet, from a generic
 * message that is already a tunneling ack, or as the reply to a given tunneling request. The
 * header and body are stored in base-class fields and exposed here through typed casts.
 * Serialization, parsing and size calculation are all delegated to the base class.
 */
#region Using Directives

using System;
using System.Collections;
using System.Net.Sockets;
using System.Xml.Serialization;

using Sydefen.Definitions;
using Sydefen.Utils;


#endregion

namespace Sydefen.CYTEZA.Eibnet
{
    #region CTunnelingAck

	public class CTunnelingAck : CEibnetIpMsg
	{
        #region Construction

		public CTunnelingAck ()
		{
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CTunnelingAckBody();

            // The header's service type is copied from the body so that both parts name the same
            // service before the message is serialized.
            Header.ServiceType = Body.ServiceType;
		}

        public CTunnelingAck(byte[] abyPacket)
        {
            Initialize(abyPacket);
        }

        public CTunnelingAck(CEibnetIpMsg GenericMsg)
        {
            // Only a generic message whose body reports the tunneling-ack service type is
            // accepted; any other type throws ApplicationException.
            if (GenericMsg.Body.ServiceType == SvcType.ServiceTypeTunnelingAck)
            {
                // The generic message is turned back into its protocol bytes and then parsed again
                // through Initialize.
                Initialize(GenericMsg.ToProtocolRep());
            }
            else
                throw new ApplicationException("CTunnelingAck cannot be instantiated by generic message that is no tunneling ACK");
        }

        public CTunnelingAck(CTunnelingRequest treq)
        {
            m_MsgHeader = new CEibnetIpMsgHeader10();
            m_MsgBody = new CTunnelingAckBody();

            Header.ServiceType = Body.ServiceType;
            // The ack takes over the request's connection header so that it refers to the request
            // it answers.
            Body.ConnectionHeader = treq.Body.ConnectionHeader;
        }

        #endregion


        #region Public interface

        /// <summary>
        /// The returned result is always CoreResultNoError, whatever the base call produces.
        /// </summary>
        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            CoreResult result = CoreResult.CoreResultNoError;

            base.ToProtocolRep(ref Packet);

            return result;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            CoreResult result = CoreResult.CoreResultNoError;

            base.Initialize(ref Packet);

            return result;
        }

        /// <summary>
        /// The passed value is not used; 0 is handed to the base, so this message adds no size of
        /// its own.
        /// </summary>
        public override int GetSize(int nDerivedTotalSize)
        {
            int nSize = 0;

            return base.GetSize(nSize);
        }

        #endregion

        #region Members
        public CEibnetIpMsgHeader10 Header
        {
            get
            {
                return (CEibnetIpMsgHeader10)m_MsgHeader;
            }
            set
            {
                m_MsgHeader = value;
            }
        }

        public CTunnelingAckBody Body
        {
            get
            {
                return (CTunnelingAckBody)m_MsgBody;
            }
            set
            {
                m_MsgBody = value;
            }
        }
        #endregion

    }

    #endregion
}
