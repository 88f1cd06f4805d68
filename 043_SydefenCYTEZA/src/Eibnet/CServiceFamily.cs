/*
 * Represents one two-byte entry of a supported service families list: a family id followed by its
 * version. CSuppSvcFamiliesDib creates one per entry while parsing and subtracts GetSize(0), which
 * is 2, from its remaining length after each.
 */
using System;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CServiceFamily contains ServiceFamily data
    /// </summary>
    public class CServiceFamily : CMandatoryConversionMethods
    {
        //! Service Family Id
        protected SvcFamily m_eServiceFamilyId;
        //! service family version
        protected byte m_byServiceFamilyVersion;
        //! for methods GetSize(void) this structure will include 2 bytes independently from the data in here
        /*!
        the class CServiceFamily is exactly 2 bytes long
        */
        private const int m_ConstStructureLength = 2;
        /// <summary>
        /// Constructor
        /// </summary>
        public CServiceFamily()
        {
            // default(SvcFamily) is the enum value 0, whether or not SvcFamily names it.
            m_eServiceFamilyId = default(SvcFamily);
            m_byServiceFamilyVersion = 0;
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            // The id goes first and the version second; Initialize reads them in the same order,
            // so the two methods must be changed together.
            CProtocolRep.Add(ref Packet, (int)m_eServiceFamilyId, 1);
            Packet.Add(m_byServiceFamilyVersion);
            return CoreResult.CoreResultNoError;
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            int nServiceFamilyId = CProtocolRep.GetByte(ref Packet);
            // An id not defined in SvcFamily, or -1, throws before the version byte is read, which
            // leaves that byte at the front of Packet.
            if ((Enum.IsDefined(typeof(SvcFamily), nServiceFamilyId) == false) || (nServiceFamilyId == -1))
            {
                throw new EnumOutOfRangeException("(SvcFamily)CServiceFamily::m_eServiceFamilyId", nServiceFamilyId);
            }
            m_eServiceFamilyId = (SvcFamily)nServiceFamilyId;
            m_byServiceFamilyVersion = CProtocolRep.GetByte(ref Packet);
            return eRetVal;
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = nDerivedTotalSize;
            // Ignores the contents and adds a fixed 2, so an input of 4 gives 6.
            nRetVal += (int)m_ConstStructureLength;
            return (nRetVal);
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// ServiceFamilyId
        /// </summary>
        public SvcFamily ServiceFamilyId
        {
            get { return (m_eServiceFamilyId); }
            set { m_eServiceFamilyId = value; }
        }

        /// <summary>
        /// ServiceFamilyVersion
        /// </summary>
        public byte ServiceFamilyVersion
        {
            get { return (m_byServiceFamilyVersion); }
            set { m_byServiceFamilyVersion = value; }
        }

        #endregion

    }
}
