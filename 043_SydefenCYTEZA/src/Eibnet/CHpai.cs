using System;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// the HostProtocolAddressInformation structure is the family to the ipv4 Hpai
    /// </summary>
    public class CHpai : CMandatoryConversionMethods
    {
        protected int m_nStructureLength;
        protected HostProtocol m_eHostProtocolCode;
        //! for methods GetSize(void) this structure will include 2 bytes independently from the data in here
        /*!
        the class CHpai is exactly 2 bytes long
        */
        private const int m_ConstStructureLength = 2;
        /// <summary>
        /// Constructor
        /// </summary>
        public CHpai()
        {
            m_nStructureLength = (int)m_ConstStructureLength;
            m_eHostProtocolCode = HostProtocol.HostProtocolUndefined;
        }
        /// <summary>
        /// Writes the length field, then one octet of host protocol code; derived classes append
        /// their address data after this.
        /// </summary>
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            CProtocolRep.AddSize(ref Packet, m_nStructureLength);
            CProtocolRep.Add(ref Packet, (int)m_eHostProtocolCode, 1);
            return (eRetVal);
        }
        /// <summary>
        /// Reads the length and the protocol code; a code not defined in HostProtocol, or -1,
        /// throws EnumOutOfRangeException.
        /// </summary>
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            m_nStructureLength = CProtocolRep.GetSize(ref Packet);
            int nHostProtocolCode = CProtocolRep.GetInt(ref Packet, 1);
            if ((Enum.IsDefined(typeof(HostProtocol), nHostProtocolCode) == false) || (nHostProtocolCode == -1))
            {
                throw new EnumOutOfRangeException("(enum HostProtocol)CHpai::m_nHostProtocolCode", nHostProtocolCode);
            }
            m_eHostProtocolCode = (HostProtocol)nHostProtocolCode;
            return (eRetVal);
        }
        /// <summary>
        /// Adds this 2-octet base to the size of the derived data. Above 252 octets of derived data
        /// the base counts double, so 6 gives 8 but 253 gives 257.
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

        #region properties definitions - here we cast implicitly
        /// <summary>
        /// the structure length is the same length as the size of the outer host protocol address information
        /// StructureLength
        /// </summary>
        public int StructureLength
        {
            get { return (m_nStructureLength); }
            set { m_nStructureLength = value; }
        }

        /// <summary>
        /// HostProtocolCode
        /// </summary>
        public HostProtocol HostProtocolCode
        {
            get
            {
                return (m_eHostProtocolCode);
            }
            set { m_eHostProtocolCode = value; }
        }

        #endregion
    }
}
