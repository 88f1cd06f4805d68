namespace Sydefen.CYTEZA.Eibnet
{
    //! CLostMessageInfo announces the device state and the messages lost by KNXnet/IP
    public class CLostMessageInfo: CMandatoryConversionMethods
    {
        //! The first octet shall contain the length of the structure
        protected byte m_byStructureLength;
        //! bit 6 6 5 4 3 2 1 0 state
        /*!
        * \n - - - - - - X -  Device Fault
        * \n - - - - - - - X Programming Mode
        */
        protected byte m_byDeviceState;
        //! number of lost messages
        protected int m_nNumberOfLostMessages;
        //! for methods GetSize(void) this structure will include 4 bytes independently from the data in here
        private const int m_ConstStructureLength = 4;

        /// <summary>
        /// Constructor
        /// </summary>
        public CLostMessageInfo()
        {
            m_byStructureLength = (byte)m_ConstStructureLength;
        }

        /// <summary>
        /// Writes length, device state and a two-octet lost-message count, 4 octets in total.
        /// </summary>
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;

            Packet.Add(m_byStructureLength);
            Packet.Add(m_byDeviceState);
            CProtocolRep.Add(ref Packet, m_nNumberOfLostMessages, 2);
            return (eRetVal);
        }

        /// <summary>
        /// The length octet is stored as read and not checked against 4.
        /// </summary>
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;

            m_byStructureLength = CProtocolRep.GetByte(ref Packet);
            m_byDeviceState = CProtocolRep.GetByte(ref Packet);
            m_nNumberOfLostMessages = CProtocolRep.GetInt(ref Packet, 2);

            return (eRetVal);
        }

        /// <summary>
        /// The size is always 4 and the passed-in size is ignored, unlike the other structures,
        /// which add their own size to it.
        /// </summary>
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = 0;
            nRetVal = m_ConstStructureLength;
            return (nRetVal);
        }
        #region properties definitions - here we cast implicitly
        /// <summary>
        /// StructureLength
        /// </summary>
        public byte StructureLength
        {
            get { return (m_byStructureLength); }
            set { m_byStructureLength = value; }
        }
        /// <summary>
        /// DeviceState
        /// </summary>
        public byte DeviceState
        {
            get { return (m_byDeviceState); }
            set { m_byDeviceState = value; }
        }
        /// <summary>
        /// LostMessageCount
        /// </summary>
        public int LostMessageCount
        {
            get { return (m_nNumberOfLostMessages); }
            set { m_nNumberOfLostMessages = value; }
        }

        #endregion
    }
}
