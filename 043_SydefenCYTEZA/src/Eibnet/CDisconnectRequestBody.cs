using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a disconnect request: communication channel id, a reserved octet and the control endpoint
    /// of the client.
    /// </summary>
    public class CDisconnectRequestBody : CEibnetIpMsgBody
    {
        protected byte m_byChannelId;
        protected byte m_byReserved;
        protected CIpv4Hpai m_ControlEndpoint;

        public CDisconnectRequestBody()
        {
            m_eServiceType = SvcType.ServiceTypeDisconnectRequest;
            m_byChannelId = 0;
            m_byReserved = 0;
            m_ControlEndpoint = new CIpv4Hpai();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            Packet.Add(m_byChannelId);
            Packet.Add(m_byReserved);
            m_ControlEndpoint.ToProtocolRep(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_byChannelId = CProtocolRep.GetByte(ref Packet);
            m_byReserved = CProtocolRep.GetByte(ref Packet);
            m_ControlEndpoint.Initialize(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_ControlEndpoint.GetSize(nDerivedTotalSize + 2);
        }

        #region properties definitions - here we cast explicitly
        public byte ChannelId
        {
            get { return (m_byChannelId); }
            set { m_byChannelId = value; }
        }

        public CIpv4Hpai ControlEndpoint
        {
            get { return (m_ControlEndpoint); }
            set { m_ControlEndpoint = value; }
        }
        #endregion
    }
}
