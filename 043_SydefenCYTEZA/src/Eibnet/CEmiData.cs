/*
 * Carries an EMI telegram as an opaque byte array, converting between that array, a cEmiTelegram
 * and the packet byte list. Data comes in from a telegram through Initialize(cEmiTelegram) or the
 * cEmiTel setter and goes back out as a new telegram from GetcEmiTelegram; both directions copy
 * element by element.
 */
namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CEmiData contains EMI data
    /// </summary>
    public class cEmiData : CMandatoryConversionMethods
    {
        //! EMI data, (must be casted from cEmiTelegram)
        protected byte[] m_abyData;
        /// <summary>
        /// Constructor
        /// </summary>
        public cEmiData()
        {

        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            if (m_abyData != null)
            {
                foreach (byte b in m_abyData)
                {
                    Packet.Add(b);
                }
            }
            return eRetVal;
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            // Takes every entry left in Packet, so this block has to be the last one parsed from a
            // frame; an empty Packet gives a zero-length array.
            int nSizeData = Packet.Count;

            m_abyData = new byte[(int)nSizeData];
            for (int ii = 0; ii < nSizeData; ii++)
            {
                m_abyData[ii] = CProtocolRep.GetByte(ref Packet);
            }
            return eRetVal;
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            // Ignores nDerivedTotalSize and returns just the byte count, 0 while no data has been
            // set.
            int nRetVal = 0;

            if (m_abyData != null)
            {
                nRetVal = m_abyData.Length;
            }
            return (nRetVal);
        }
        public void Initialize(cEmiTelegram Telegram)
        {
            m_abyData = new byte[Telegram.Length];
            for (int ii = 0; ii < Telegram.Length; ii++)
            {
                m_abyData[ii] = Telegram.Data[ii];
            }
        }

        public cEmiTelegram GetcEmiTelegram()
        {
            // Needs data to be set first; with m_abyData null this line, like the Length property,
            // throws NullReferenceException.
            cEmiTelegram Telegram = new cEmiTelegram(m_abyData.Length);
            for (int ii = 0; ii < m_abyData.Length; ii++)
            {
                Telegram.Data[ii] = m_abyData[ii];
            }
            return Telegram;
        }


        #region properties definitions - here we cast explicitly
        /// <summary>
        /// Data
        /// </summary>
        public byte[] Data
        {
            get { return (m_abyData); }
            set { m_abyData = value; }
        }

        /// <summary>
        /// length of data
        /// </summary>
        public int Length
        {
            get { return (m_abyData.Length); }
        }
        public cEmiTelegram cEmiTel
        {
            get
            {
                return GetcEmiTelegram();
            }
            set
            {
                Initialize(value);
            }
        }

        #endregion

    }
}
