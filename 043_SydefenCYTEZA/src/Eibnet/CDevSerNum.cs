/*
 * Stores a six-byte device serial number and writes it to or reads it from a packet byte list as
 * raw bytes with no length prefix; ToString renders it as hex.
 */
using System;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CDevSerNum contains the device serial number
    /// </summary>
    public class CDevSerNum : CMandatoryConversionMethods
    {
        //! device serial number
        protected byte[] m_abyDevSerNum;
        //! for methods GetSize(void) this structure will include 6 bytes independently from the data in here
        private const int EIBNETIP_DEVICE_SERIAL_NUMBER_LENGTH = 6;
        /// <summary>
        /// Constructor
        /// </summary>
        public CDevSerNum()
        {
            m_abyDevSerNum = new byte[EIBNETIP_DEVICE_SERIAL_NUMBER_LENGTH];
        }
        public override String ToString()
        {
            string sRetVal = "0x";
            for (int ii = 0; ii < m_abyDevSerNum.Length; ii++)
            {
                // Each byte becomes two upper-case hex digits, so bytes 00 01 0A FF 10 20 give
                // 0x00010AFF1020.
                sRetVal += m_abyDevSerNum[ii].ToString("X2");
            }
            return sRetVal;
        }

        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            // Appends every byte of the current array, which is six long unless Data was assigned
            // another array.
            foreach (byte b in m_abyDevSerNum)
            {
                Packet.Add(b);
            }
            return eRetVal;
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            try
            {
                // Fills the existing array from the front of Packet and only then removes those
                // six entries; if Packet holds fewer than six or CopyTo fails, nothing is removed
                // and the error is logged and rethrown as ApplicationException with the original
                // as inner exception.
                Packet.CopyTo(0, m_abyDevSerNum, 0, EIBNETIP_DEVICE_SERIAL_NUMBER_LENGTH);
                Packet.RemoveRange(0, (int)EIBNETIP_DEVICE_SERIAL_NUMBER_LENGTH);
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("MAC address cannot be extracted!" + ex.ToString());
                throw new System.ApplicationException("MAC address cannot be extracted!", ex);
            }
            return eRetVal;
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = nDerivedTotalSize;
            nRetVal += (int)EIBNETIP_DEVICE_SERIAL_NUMBER_LENGTH;
            return (nRetVal);
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// device serial number
        /// </summary>
        public byte[] Data
        {
            get { return (m_abyDevSerNum); }
            set { m_abyDevSerNum = value; }
        }


        #endregion
    }
}
