/*
 * Base for description information blocks: holds a structure length and a description type and
 * serializes them as the first two fields of the block. Subclasses such as CSuppSvcFamiliesDib
 * call these base methods first, then append or consume their own entries, and use GetSize to add
 * this header's bytes to theirs.
 */
using System;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CDib is the base of a description information block
    /// </summary>
    public class CDib : CMandatoryConversionMethods
    {
        protected int m_nStructureLength;
        protected DescType m_eDescriptionType;
        //! for methods GetSize(void) this structure will include 2 bytes independently from the data in here
        /*!
        the class CDib is exactly 2 bytes long
        */
        private const int m_ConstStructureLength = 2;
        /// <summary>
        /// Constructor
        /// </summary>
        public CDib()
        {
            // Starts at zero rather than the header size; each subclass sets its own starting
            // length, CSuppSvcFamiliesDib uses 2.
            m_nStructureLength = (int)0;
            m_eDescriptionType = DescType.DescTypeUndefined;
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            CProtocolRep.AddSize(ref Packet, m_nStructureLength);
            CProtocolRep.Add(ref Packet, (int)m_eDescriptionType, 1);
            return (eRetVal);
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            m_nStructureLength = CProtocolRep.GetSize(ref Packet);
            int nDecriptionType = CProtocolRep.GetInt(ref Packet, 1);
            // Rejects any value not defined in DescType, and -1 even if DescType defines it, so
            // the field is never set from an unknown byte; the length field has already been
            // consumed when this throws.
            if ((Enum.IsDefined(typeof(DescType), nDecriptionType) == false) || (nDecriptionType == -1))
            {
                throw new EnumOutOfRangeException("(DescType)CDib::m_eDecriptionType", nDecriptionType);
            }
            m_eDescriptionType = (DescType)nDecriptionType;
            return (eRetVal);
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = nDerivedTotalSize;
            // A derived total of 10 gives 12; a derived total of 300 gives 304, since above 252
            // the method adds 4 instead of 2.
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
        /// DecriptionType
        /// </summary>
        public DescType DescriptionType
        {
            get { return (m_eDescriptionType); }
            set { m_eDescriptionType = value; }
        }



        #endregion
    }
}
