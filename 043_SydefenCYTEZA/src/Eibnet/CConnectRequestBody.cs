using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a connect request: control endpoint, data endpoint and the connection request
    /// information (CRI) that names the kind of connection wanted.
    /// </summary>
    public class CConnectRequestBody : CEibnetIpMsgBody
    {
        protected CIpv4Hpai m_ControlEndpoint;
        protected CIpv4Hpai m_DataEndpoint;
        protected CCri m_Cri;

        public CConnectRequestBody()
        {
            m_eServiceType = SvcType.ServiceTypeConnectRequest;
            m_ControlEndpoint = new CIpv4Hpai();
            m_DataEndpoint = new CIpv4Hpai();
            m_Cri = new CTunnelingCri();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            m_ControlEndpoint.ToProtocolRep(ref Packet);
            m_DataEndpoint.ToProtocolRep(ref Packet);
            m_Cri.ToProtocolRep(ref Packet);
            return CoreResult.CoreResultNoError;
        }

        /// <summary>
        /// A tunnelling CRI keeps its layer; the CRI of any other connection type keeps only its
        /// type, and its other octets are skipped.
        /// </summary>
        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_ControlEndpoint.Initialize(ref Packet);
            m_DataEndpoint.Initialize(ref Packet);
            int nLength = CProtocolRep.GetSize(ref Packet);
            ConnType eConnectionType = (ConnType)CProtocolRep.GetInt(ref Packet, 1);
            int nRest = nLength - 2;
            if (eConnectionType == ConnType.ConnTypeTunnelConnection && nRest > 0)
            {
                m_Cri = new CTunnelingCri((TunnelingCytezaLayer)CProtocolRep.GetInt(ref Packet, 1));
                nRest--;
            }
            else
            {
                m_Cri = new CCri();
                m_Cri.ConnectionType = eConnectionType;
            }
            for (; nRest > 0; nRest--)
            {
                CProtocolRep.GetByte(ref Packet);
            }
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_Cri.GetSize(0) + m_DataEndpoint.GetSize(0) + m_ControlEndpoint.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
        public CIpv4Hpai ControlEndpoint
        {
            get { return (m_ControlEndpoint); }
            set { m_ControlEndpoint = value; }
        }

        public CIpv4Hpai DataEndpoint
        {
            get { return (m_DataEndpoint); }
            set { m_DataEndpoint = value; }
        }

        public CCri ConnectRequestInformation
        {
            get { return (m_Cri); }
            set { m_Cri = value; }
        }
        #endregion
    }
}
