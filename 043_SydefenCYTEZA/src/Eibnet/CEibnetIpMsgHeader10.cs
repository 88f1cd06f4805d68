using System;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// Endpoint Header Definition - this is the implementation of EibnetIpMsgHeaderS06V10
    /// </summary>
    public class CEibnetIpMsgHeader10 : CEibnetIpMsgHeader
    {
        //! The first octet shall contain the size of the header itself in octets, including the Header Length field. Consequently, the length will always be 0x06 in this version of the KNXnet/IP Core.
        protected byte m_byHeaderSize;
        //! The second octet shall contain the KNXnet/IP version of the structure in BCD notation. For this version of the KNXnet/IP Core the value shall be 0x10.
        protected byte m_byEibnetIpVersion;
        //! The third and fourth octet shall contain a KNXnet/IP Service Type Identifier.
        protected SvcType m_eServiceType;
        //! The fifth and sixth octet shall contain the total length in octets of the KNXnet/IP telegram measured from byte 1 of the KNXnet/IP header including the total length field itself. Minimum value of this field shall be 0x10.
        protected int m_nTotalLength;
        //! for methods GetSize(void) this structure will include 6 bytes independently from the data in here
        private const int m_ConstStructureLength = 6;

        /// <summary>
        /// Constructor
        /// </summary>
        public CEibnetIpMsgHeader10()
        {
            // The header is always 6 octets, so GetSize(0) yields 6 here because the base adds
            // nothing of its own that is shown.
            m_eMsgHeaderVersion = EibnetIpMsgHeaderVersion.EibnetIpMsgHeaderS06V10;
            m_byHeaderSize = (byte)(GetSize(0));
            m_byEibnetIpVersion = 0x10;
            m_eServiceType = SvcType.ServiceTypeUndefined;
            //these values will be resetted when the message is put to protocol rep
            //we do so because we dont know the size of the body here.
            m_nTotalLength = (int)(GetSize(0));
        }

        /// <summary>
        /// Writes header size, version, two-octet service type and two-octet total length, in that
        /// order.
        /// </summary>
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            //there is no way to know how much bodysize there is.
            //thus we assume its set correctly. we can now produce total size
            m_nTotalLength = Convert.ToUInt16(Convert.ToUInt16(m_byHeaderSize) + Convert.ToUInt16(m_nBodySize));
            Packet.Add(m_byHeaderSize);
            Packet.Add(m_byEibnetIpVersion);
            CProtocolRep.Add(ref Packet, (int)m_eServiceType, 2);
            CProtocolRep.Add(ref Packet, m_nTotalLength, 2);
            return CoreResult.CoreResultNoError;
        }

        /// <summary>
        /// Reads the six header octets from the front of Packet in wire order; any failure is
        /// logged and rethrown as ApplicationException wrapping the cause.
        /// </summary>
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;

            try
            {
                m_byHeaderSize = CProtocolRep.GetByte(ref Packet);
                m_byEibnetIpVersion = CProtocolRep.GetByte(ref Packet);
                int nServiceType = CProtocolRep.GetInt(ref Packet, 2);

                // A service type not listed in SvcType is refused, and so is -1, before the cast,
                // so m_eServiceType only ever holds a defined member.
                if ((Enum.IsDefined(typeof(SvcType), nServiceType) == false) || (nServiceType == -1))
                {
                    throw new EnumOutOfRangeException("(SvcType)CEibnetIpMsgHeader10::m_eServiceType", nServiceType);
                }
                m_eServiceType = (SvcType)nServiceType;

                m_nTotalLength = CProtocolRep.GetInt(ref Packet, 2);
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("CEibnetIpMsgHeader10: Could not initialize data structure" + ex.ToString());
                throw new System.ApplicationException("CEibnetIpMsgHeader10: Could not initialize data structure", ex);
            }
            return eRetVal;
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = 0;
            nRetVal = base.GetSize(nDerivedTotalSize + m_ConstStructureLength);
            return nRetVal;
        }

        #region properties definitions - here we cast implicitly

        public byte HeaderSize
        {
            get { return (m_byHeaderSize); }
            set { m_byHeaderSize = value; }
        }
        /// <summary>
        /// EibnetIpVersion
        /// </summary>
        public byte EibnetIpVersion
        {
            get { return (m_byEibnetIpVersion); }
            set { m_byEibnetIpVersion = value; }
        }
        /// <summary>
        /// ServiceType
        /// </summary>
        public SvcType ServiceType
        {
            get { return (m_eServiceType); }
            set { m_eServiceType = value; }
        }
        /// <summary>
        /// TotalLength
        /// </summary>
        public int TotalLength
        {
            get { return (m_nTotalLength); }
            set { m_nTotalLength = value; }
        }
        #endregion
    }
}
