using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a connect response: communication channel id and status; on success (status 0)
    /// also the data endpoint and the connection response data block (CRD), which for a
    /// tunnelling connection carries the individual address given to the client.
    /// </summary>
    public class CConnectResponseBody : CEibnetIpMsgBody
    {
        protected byte m_byChannelId;
        protected byte m_byStatus;
        protected CIpv4Hpai m_DataEndpoint;
        protected CCrd m_Crd;

        public CConnectResponseBody()
        {
            m_eServiceType = SvcType.ServiceTypeConnectResponse;
            m_byChannelId = 0;
            m_byStatus = 0;
            m_DataEndpoint = new CIpv4Hpai();
            m_Crd = new CTunnelingCrd();
            m_Crd.ConnectionType = ConnType.ConnTypeTunnelConnection;
        }

        /// <summary>
        /// Endpoint and CRD are written only with status 0, as the gateway does.
        /// </summary>
        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            Packet.Add(m_byChannelId);
            Packet.Add(m_byStatus);
            if (m_byStatus == 0)
            {
                m_DataEndpoint.ToProtocolRep(ref Packet);
                m_Crd.ToProtocolRep(ref Packet);
            }
            return CoreResult.CoreResultNoError;
        }

        /// <summary>
        /// The CRD type is looked up before it is read, so a tunnelling CRD comes back as
        /// CTunnelingCrd; octets of a longer CRD of another type are skipped.
        /// </summary>
        public override CoreResult Initialize(ref ArrayList Packet)
        {
            m_byChannelId = CProtocolRep.GetByte(ref Packet);
            m_byStatus = CProtocolRep.GetByte(ref Packet);
            if (m_byStatus == 0 && Packet.Count > 0)
            {
                m_DataEndpoint.Initialize(ref Packet);
                if (Packet.Count > 1 && (byte)Packet[1] == (byte)ConnType.ConnTypeTunnelConnection)
                {
                    m_Crd = new CTunnelingCrd();
                    m_Crd.Initialize(ref Packet);
                }
                else
                {
                    m_Crd = new CCrd();
                    m_Crd.Initialize(ref Packet);
                    for (int nRest = m_Crd.StructureLength - 2; nRest > 0 && Packet.Count > 0; nRest--)
                    {
                        CProtocolRep.GetByte(ref Packet);
                    }
                }
            }
            return CoreResult.CoreResultNoError;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            int nSize = nDerivedTotalSize + 2;
            if (m_byStatus == 0)
            {
                nSize = m_Crd.GetSize(0) + m_DataEndpoint.GetSize(nSize);
            }
            return nSize;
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

        public CIpv4Hpai DataEndpoint
        {
            get { return (m_DataEndpoint); }
            set { m_DataEndpoint = value; }
        }

        public CCrd ResponseData
        {
            get { return (m_Crd); }
            set { m_Crd = value; }
        }
        #endregion
    }
}
