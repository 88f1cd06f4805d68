namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CTunnelingCrd is the tunneling connection response data block
    /// </summary>
    public class CTunnelingCrd : CCrd
    {
        protected IndivAddr m_IndivAddress;
        //! for methods GetSize(void) this structure will include 2 more bytes independently from the data in here
        private const int m_ConstStructureLength = 2;
        /// <summary>
        /// Constructor
        /// </summary>
        public CTunnelingCrd()
        {
            // Starts with individual address 0.
            m_IndivAddress = new IndivAddr();
            m_IndivAddress.Address = 0;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ia">IndivAddr_type, the indiv. address of the gateway</param>
        public CTunnelingCrd( IndivAddr ia)
        {
            // The given IndivAddr is stored by reference.
            m_IndivAddress = ia;
        }

        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.ToProtocolRep(ref Packet);
            // Writes the individual address as two octets after the base fields.
            CProtocolRep.Add(ref Packet, m_IndivAddress.Address, 2);
            return (eRetVal);
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.Initialize(ref Packet);
            m_IndivAddress = new IndivAddr(CProtocolRep.GetUshort(ref Packet, 2));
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
        /// IndAddress
        /// </summary>
        public ushort IndAddress
        {
            get { return (m_IndivAddress.Address); }
            // Changes the held IndivAddr, which may be shared with the caller.
            set { m_IndivAddress.Address = value; }
        }

        /// <summary>
        /// IndivAddress
        /// </summary>
        public IndivAddr IndivAddress
        {
            get { return (m_IndivAddress); }
            set { m_IndivAddress = value; }
        }
        #endregion
    }
}
