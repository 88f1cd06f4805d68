using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a search request: the discovery endpoint the gateways answer to.
    /// </summary>
    public class CSearchRequestBody : CEibnetIpMsgBody
    {
        protected CIpv4Hpai m_DiscoveryEndpoint;

        public CSearchRequestBody()
        {
            m_eServiceType = SvcType.ServiceTypeSearchRequest;
            m_DiscoveryEndpoint = new CIpv4Hpai();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            return m_DiscoveryEndpoint.ToProtocolRep(ref Packet);
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            return m_DiscoveryEndpoint.Initialize(ref Packet);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_DiscoveryEndpoint.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
        public CIpv4Hpai DiscoveryEndpoint
        {
            get { return (m_DiscoveryEndpoint); }
            set { m_DiscoveryEndpoint = value; }
        }
        #endregion
    }
}
