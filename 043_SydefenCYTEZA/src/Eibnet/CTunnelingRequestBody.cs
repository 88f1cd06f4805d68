using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a tunnelling request: the connection header followed by the cEMI frame, which
    /// takes every octet left in the packet.
    /// </summary>
    public class CTunnelingRequestBody : CEibnetIpMsgBody
    {
        protected CConnectionHeader m_ConnectionHeader;
        protected cEmiData m_cEmiData;

        public CTunnelingRequestBody()
        {
            m_eServiceType = SvcType.ServiceTypeTunnelingRequest;
            m_ConnectionHeader = new CConnectionHeader();
            m_cEmiData = new cEmiData();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            m_ConnectionHeader.ToProtocolRep(ref Packet);
            m_cEmiData.ToProtocolRep(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_ConnectionHeader.Initialize(ref Packet);
            m_cEmiData.Initialize(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_cEmiData.GetSize(0) + m_ConnectionHeader.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
        public CConnectionHeader ConnectionHeader
        {
            get { return (m_ConnectionHeader); }
            set { m_ConnectionHeader = value; }
        }

        public cEmiData cEmiData
        {
            get { return (m_cEmiData); }
            set { m_cEmiData = value; }
        }
        #endregion
    }
}
