namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CCRI is the base of a connection request specific information
    /// </summary>
    public class CCri : CMandatoryConversionMethods
    {
        protected int m_nStructureLength;
        protected ConnType m_eConnectionType;
        //! for methods GetSize(void) this structure will include 2 bytes independently from the data in here
        /*!
        the class CCri is exactly 2 bytes long
        */
        private const int m_ConstStructureLength = 2;
        /// <summary>
        /// Constructor
        /// </summary>
        public CCri()
        {
            m_nStructureLength = (int)(m_ConstStructureLength);
            m_eConnectionType = ConnType.ConnTypeUndefined;
        }
        /// <summary>
        /// Writes the length, then one octet of connection type; derived data follows.
        /// </summary>
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            CProtocolRep.AddSize(ref Packet, m_nStructureLength);
            CProtocolRep.Add(ref Packet, (int)m_eConnectionType, 1);
            return (eRetVal);
        }
        /// <summary>
        /// Reads nothing and leaves Packet unchanged.
        /// </summary>
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            return (eRetVal);
        }
        /// <summary>
        /// Same 2-octet base rule as CHpai: above 252 octets of derived data it counts 4 instead of
        /// 2.
        /// </summary>
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = nDerivedTotalSize;
            if (nDerivedTotalSize <= 252)
            {
                nRetVal += (int)m_ConstStructureLength;
            }
            else
            {
                nRetVal += (int)(m_ConstStructureLength * 2);
            }
            return (nRetVal);
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// StructureLength
        /// </summary>
        public int StructureLength
        {
            get { return (m_nStructureLength); }
            set { m_nStructureLength = value; }
        }

        /// <summary>
        /// ConnType
        /// </summary>
        public ConnType ConnectionType
        {
            get { return (m_eConnectionType); }
            set { m_eConnectionType = value; }
        }

        #endregion
    }
}
