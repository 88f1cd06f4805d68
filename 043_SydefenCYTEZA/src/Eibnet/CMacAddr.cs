/*
 * Stores a six-byte MAC address, copies it to and from a packet byte list as six raw bytes, and
 * formats it as colon-separated hex. Initialize and ToProtocolRep move six entries, which matches
 * the fixed six that GetSize adds. CompareTo checks a plain byte array for equality rather than
 * ordering.
 */
using System;

namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CMacAddr is the mac address storage
    /// to store general mac addresses as byte arrays
    /// this also supports output
    /// </summary>
    public class CMacAddr : CMandatoryConversionMethods
    {
        //! MAC address
        protected byte[] m_abyMacAddress;
        //! for methods GetSize(void) this structure will include 6 bytes independently from the data in here
        private const int MAC_ADDRESS_LENGTH = 6;
          public CMacAddr()
        {
            m_abyMacAddress = new byte[MAC_ADDRESS_LENGTH];
        }

          /// <summary>
          /// Constructor
          /// </summary>
          /// <param name="MacAddress">numbers to use as MacAddress</param>
          public CMacAddr(byte[] MacAddress)
        {
            if ((MacAddress != null) && (MacAddress.Length == MAC_ADDRESS_LENGTH))
            {
                // The caller's array is kept by reference, not copied, so later changes to it show
                // up here.
                m_abyMacAddress = MacAddress;
            }
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            for (int ii = 0; ii < MAC_ADDRESS_LENGTH; ii++)
            {
                Packet.Add(m_abyMacAddress[ii]);
            }
            return eRetVal;
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            try
            {
                // Copies into the existing array before removing anything; if Packet has fewer
                // than six entries the exception is logged and rethrown as ApplicationException,
                // and Packet is left as it was.
                Packet.CopyTo(0, m_abyMacAddress, 0, MAC_ADDRESS_LENGTH);
                Packet.RemoveRange(0, (int)MAC_ADDRESS_LENGTH);
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("Device friendly name cannot be extracted!" + ex.ToString() );
                throw new System.ApplicationException("Device friendly name cannot be extracted!", ex);
            }
            return eRetVal;
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = nDerivedTotalSize;
            nRetVal += (int)MAC_ADDRESS_LENGTH;
            return (nRetVal);
        }


        /// <summary>
        /// Overriden conversion method.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            string sRetVal = "";

            int nIndex = 0;
            foreach (byte b in m_abyMacAddress)
            {
                if (nIndex > 0)
                {
                    sRetVal += ":";
                }
                // Convert.ToString(b, 16) yields lower-case hex without padding, so 0x0A is padded
                // to 0a and the address 00 1A 2B 03 4C 5D prints as 00:1a:2b:03:4c:5d.
                string sPart = Convert.ToString(b, 16);
                if (sPart.Length < 2)
                {
                    sPart = "0" + sPart;
                }
                sRetVal += sPart;
                nIndex++;
            }

            return sRetVal;
        }

        /// <summary>
        /// Returns true only for a non-null array of exactly six bytes that match position by
        /// position; any other input gives false rather than an exception.
        /// </summary>
        public bool CompareTo(byte[] OtherMacAddress)
        {
            if (OtherMacAddress == null)
            {
                return false;
            }
            if (OtherMacAddress.Length != MAC_ADDRESS_LENGTH)
            {
                return false;
            }

            for (int ii = 0; ii < MAC_ADDRESS_LENGTH; ii++)
            {
                if (m_abyMacAddress[ii] != OtherMacAddress[ii])
                {
                    return false;
                }
            }

            return true;
        }
        #region properties definitions - here we cast explicitly
        /// <summary>
        /// MACAddress
        /// </summary>
        public byte[] Address
        {
            get { return (m_abyMacAddress); }
            set { m_abyMacAddress = value; }
        }


        #endregion 
    }
}
