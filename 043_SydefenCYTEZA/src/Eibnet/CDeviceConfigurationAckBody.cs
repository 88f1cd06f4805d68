using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Body of a device configuration acknowledge: only the connection header, whose last octet is the
    /// status (0 = E_NO_ERROR).
    /// </summary>
    public class CDeviceConfigurationAckBody : CEibnetIpMsgBody
    {
        protected CConnectionHeader m_ConnectionHeader;

        public CDeviceConfigurationAckBody()
        {
            m_eServiceType = SvcType.ServiceTypeDeviceConfigurationAck;
            m_ConnectionHeader = new CConnectionHeader();
        }

        public override CoreResult ToProtocolRep(ref ArrayList Packet)
        {
            return m_ConnectionHeader.ToProtocolRep(ref Packet);
        }

        public override CoreResult Initialize(ref ArrayList Packet)
        {
            return m_ConnectionHeader.Initialize(ref Packet);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return m_ConnectionHeader.GetSize(nDerivedTotalSize);
        }

        #region properties definitions - here we cast explicitly
        public CConnectionHeader ConnectionHeader
        {
            get { return (m_ConnectionHeader); }
            set { m_ConnectionHeader = value; }
        }
        #endregion
    }
}
