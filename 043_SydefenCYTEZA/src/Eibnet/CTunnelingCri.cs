/*
 * Tunneling connection request information: the CCri fields of length and connection type,
 * followed by a tunneling layer byte and a reserved zero byte. Both constructors go through the
 * protected Initialize overload, which fixes the connection type to tunneling and stores the
 * length from GetSize.
 */
namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CTunnelingCri is the tunneling connection request specific information
    /// </summary>
    public class CTunnelingCri : CCri
    {
        protected TunnelingCytezaLayer m_eTunnelingLayer;
        protected byte m_byReserved;
        //! for methods GetSize(void) this structure will include 2 more bytes independently from the data in here
        private const int m_ConstStructureLength = 2;
        public CTunnelingCri()
        {
            Initialize(TunnelingCytezaLayer.TunnelUndefined);
        }
        public CTunnelingCri(TunnelingCytezaLayer eTunnelingCytezaLayer)
        {
            Initialize(eTunnelingCytezaLayer);
        }

        protected void Initialize(TunnelingCytezaLayer eTunnelingCytezaLayer)
        {
            // GetSize(0) passes 2 to CCri.GetSize, which adds its own 2, so the length is 4: the
            // two fields counted by CCri plus the layer and reserved bytes.
            m_nStructureLength = GetSize(0);
            m_eConnectionType = ConnType.ConnTypeTunnelConnection;
            m_eTunnelingLayer = eTunnelingCytezaLayer;
            m_byReserved = 0;
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.ToProtocolRep(ref Packet);
            // Written after the base length and connection type, so the layer comes next and the
            // reserved zero comes last.
            CProtocolRep.Add(ref Packet, (int)m_eTunnelingLayer, 1);
            Packet.Add(m_byReserved);
            return (eRetVal);
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            return (eRetVal);
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = 0;
            nRetVal = base.GetSize(nDerivedTotalSize + m_ConstStructureLength);
            return (nRetVal);
        }

        #region properties definitions - here we cast explicitly

        /// <summary>
        /// TunnelingLayer
        /// </summary>
        public TunnelingCytezaLayer TunnelingLayer
        {
            get { return (m_eTunnelingLayer); }
            set { m_eTunnelingLayer = value; }
        }
        #endregion
    }
}
