using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a disconnect response: communication channel id and status (0 = E_NO_ERROR).
    /// </summary>
    public class CDisconnectResponseBody : CEibnetIpMsgBody
    {
        protected byte m_byChannelId;
        protected byte m_byStatus;

        public CDisconnectResponseBody()
        {
            m_eServiceType = SvcType.ServiceTypeDisconnectResponse;
            m_byChannelId = 0;
            m_byStatus = 0;
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            Packet.Add(m_byChannelId);
            Packet.Add(m_byStatus);
            return CoreResult.CoreResultNoError;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_byChannelId = CProtocolRep.GetByte(ref Packet);
            m_byStatus = CProtocolRep.GetByte(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return nDerivedTotalSize + 2;
        }

        #region properties definitions - here we cast explicitly
        public byte ChannelId
        {
            get { return (m_byChannelId); }
            set { m_byChannelId = value; }
        }

        public byte Status
        {
            get { return (m_byStatus); }
            set { m_byStatus = value; }
        }
        #endregion
    }
}
