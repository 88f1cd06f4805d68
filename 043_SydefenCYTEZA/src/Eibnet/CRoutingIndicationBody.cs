using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a routing indication: only the cEMI frame, which takes every octet left in the
    /// packet.
    /// </summary>
    public class CRoutingIndicationBody : CEibnetIpMsgBody
    {
        protected cEmiData m_cEmiData;

        public CRoutingIndicationBody()
        {
            m_eServiceType = SvcType.ServiceTypeRoutingIndication;
            m_cEmiData = new cEmiData();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            return m_cEmiData.ToProtocolRep(ref Packet);
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            return m_cEmiData.Initialize(ref Packet);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return nDerivedTotalSize + m_cEmiData.GetSize(0);
        }

        #region properties definitions - here we cast explicitly
        public cEmiData cEMIData
        {
            get { return (m_cEmiData); }
            set { m_cEmiData = value; }
        }
        #endregion
    }
}
