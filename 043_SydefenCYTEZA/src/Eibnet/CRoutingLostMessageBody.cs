using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a routing lost message: the lost message info (device state and the number of
    /// telegrams the router had to drop).
    /// </summary>
    public class CRoutingLostMessageBody : CEibnetIpMsgBody
    {
        protected CLostMessageInfo m_LostMessageInfo;

        public CRoutingLostMessageBody()
        {
            m_eServiceType = SvcType.ServiceTypeRoutingLostMessage;
            m_LostMessageInfo = new CLostMessageInfo();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            return m_LostMessageInfo.ToProtocolRep(ref Packet);
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            return m_LostMessageInfo.Initialize(ref Packet);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return nDerivedTotalSize + m_LostMessageInfo.GetSize(0);
        }

        #region properties definitions - here we cast explicitly
        public CLostMessageInfo LostMessageInfo
        {
            get { return (m_LostMessageInfo); }
            set { m_LostMessageInfo = value; }
        }
        #endregion
    }
}
