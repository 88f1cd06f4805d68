/*
 * Holds the two leading fields of a connection response data block, a structure length and a
 * connection type, and converts them to and from a packet byte list. ToProtocolRep appends the
 * length and then the type, and Initialize reads them back in that order from the front of the
 * list. Derived blocks such as CTunnelingCrd call these base methods first and then handle their
 * own bytes. GetSize adds this block's own 2 bytes to the size a subclass passes in, or 4 once
 * that size exceeds 252.
 */
namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CCrd is the base of a connection response data block
    /// </summary>
    public class CCrd : CMandatoryConversionMethods
    {
        protected int m_nStructureLength;
        protected ConnType m_eConnectionType;
        //! for methods GetSize(void) this structure will include 2 bytes independently from the data in here
        /*!
        the class CCrd is exactly 2 bytes long
        */
        private const int m_ConstStructureLength = 2;
        /// <summary>
        /// Constructor
        /// </summary>
        public CCrd()
        {
            // GetSize is virtual, so in a subclass the override runs here: CTunnelingCrd passes 2
            // up and the length becomes 4, while a plain CCrd gets 2.
            m_nStructureLength = (int)(GetSize(0));
            m_eConnectionType = ConnType.ConnTypeUndefined;
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            CProtocolRep.AddSize(ref Packet, m_nStructureLength);
            CProtocolRep.Add(ref Packet, (int)m_eConnectionType, 1);
            return (eRetVal);
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            m_nStructureLength = CProtocolRep.GetInt(ref Packet, 1);
            m_eConnectionType = (ConnType)CProtocolRep.GetInt(ref Packet, 1);
            return (eRetVal);
        }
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
