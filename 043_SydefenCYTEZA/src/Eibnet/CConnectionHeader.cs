namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CConnectionHeader opens the body of every tunnelling and device configuration request and
    /// acknowledge: structure length (always 4), communication channel id, sequence counter, and
    /// a last octet that is reserved in a request and carries the status in an acknowledge.
    /// </summary>
    public class CConnectionHeader : CMandatoryConversionMethods
    {
        protected int m_nStructureLength;
        protected byte m_byCommunicationChannelId;
        protected CSequenceCounter m_SequenceCounter;
        protected byte m_byStatus;
        //! for methods GetSize(void) this structure will include 4 bytes independently from the data in here
        private const int m_ConstStructureLength = 4;

        /// <summary>
        /// Constructor
        /// </summary>
        public CConnectionHeader()
        {
            m_nStructureLength = m_ConstStructureLength;
            m_byCommunicationChannelId = 0;
            m_SequenceCounter = new CSequenceCounter();
            m_byStatus = 0;
        }

        /// <summary>
        /// Writes the four octets; the sequence counter is written with the value it has now.
        /// </summary>
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            Packet.Add((byte)m_nStructureLength);
            Packet.Add(m_byCommunicationChannelId);
            Packet.Add(m_SequenceCounter.Value);
            Packet.Add(m_byStatus);
            return (eRetVal);
        }

        /// <summary>
        /// Reads the four octets into a new sequence counter, so a counter handed in before is
        /// left as it was.
        /// </summary>
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            m_nStructureLength = CProtocolRep.GetByte(ref Packet);
            m_byCommunicationChannelId = CProtocolRep.GetByte(ref Packet);
            m_SequenceCounter = new CSequenceCounter(CProtocolRep.GetByte(ref Packet));
            m_byStatus = CProtocolRep.GetByte(ref Packet);
            return (eRetVal);
        }

        public override int GetSize(int nDerivedTotalSize)
        {
            return (nDerivedTotalSize + m_ConstStructureLength);
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// CommunicationChannelId
        /// </summary>
        public byte CommunicationChannelId
        {
            get { return (m_byCommunicationChannelId); }
            set { m_byCommunicationChannelId = value; }
        }

        /// <summary>
        /// SequenceCounter; the counter object is held, not copied
        /// </summary>
        public CSequenceCounter SequenceCounter
        {
            get { return (m_SequenceCounter); }
            set { m_SequenceCounter = value; }
        }

        /// <summary>
        /// Status (acknowledge) or reserved octet (request)
        /// </summary>
        public byte Status
        {
            get { return (m_byStatus); }
            set { m_byStatus = value; }
        }
        #endregion
    }
}
