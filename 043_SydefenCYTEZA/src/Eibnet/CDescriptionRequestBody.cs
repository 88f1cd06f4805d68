using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a description request: the control endpoint the device answers to.
    /// </summary>
    public class CDescriptionRequestBody : CEibnetIpMsgBody
    {
        protected CIpv4Hpai m_ControlEndpoint;

        public CDescriptionRequestBody()
        {
            m_eServiceType = SvcType.ServiceTypeDescriptionRequest;
            m_ControlEndpoint = new CIpv4Hpai();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            return m_ControlEndpoint.ToProtocolRep(ref Packet);
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            return m_ControlEndpoint.Initialize(ref Packet);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_ControlEndpoint.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
        public CIpv4Hpai ControlEndpoint
        {
            get { return (m_ControlEndpoint); }
            set { m_ControlEndpoint = value; }
        }
        #endregion
    }
}
