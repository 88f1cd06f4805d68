using System;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.Eibnet
{	
	/// <summary>
	/// Useful static functions for additional information
	/// </summary>
	public class AdditionalInformation
    {
        #region Public Types
        public enum ID
        {
            PlMediumInformation     = 0x01,
            RfMediumInformation     = 0x02,
            BusmonStatusInfo        = 0x03,
            TimestampRelative       = 0x04,
            TimeDelayUntilSending   = 0x05,
        }
        #endregion
        #region Public Member
        /// <summary>
        /// Returns the offset of the next info field or -1 if there is no more info field.
        /// </summary>
        /// <param name="abycEmi">Byte array containing the emi2frame</param>
        /// <param name="nStartIndex">Current index -> usually start with 0</param>
        /// <returns>offset (index) of the next info field or -1 if there is no more info field.</returns>
        private static int GetNextAddInfo(byte[] abycEmi, int nStartIndex)
        {
            // Byte 1 is the length of the additional information; zero means no info fields.
            int nAddInfoLength = Convert.ToInt32( abycEmi[1] );
            int nNextOffset = -1;

            if(nAddInfoLength == 0)
                return -1;

            // Any start below 2 returns the first field, which sits right after the message code
            // and length byte.
            if(nStartIndex<2)
            {
                return 2;
            }

            try
            {
                // Each field is type, length, data, so the next starts 2 + length further on; for
                // example at 2 with length 2, the next is at 6.
                nNextOffset = nStartIndex + 2 + Convert.ToInt32( abycEmi[nStartIndex+1] );
                // The end is compared against the info length alone and not 2 + length, so the
                // last field is still reached only when the offsets fit this rule.
                if(nNextOffset >= nAddInfoLength)
                {
                    nNextOffset = -1;
                }
            }
            catch(Exception)
            {
                // An index beyond the array ends the walk rather than throwing.
                nNextOffset = -1;
            }

            return nNextOffset;
        }
        /// <summary>
        /// Returns the Busmon Status either immediatly or from ADD info.
        /// </summary>
        /// <param name="abycEmi">Byte array containing the emi2frame</param>
        /// <returns></returns>
		public static byte GetBusmonStatusInfo(byte[] abycEmi) /* cEMI Busmon ind frame only ! */
		{
			int nAddInfoOffset=0;
			byte byRetVal=0;

			// Walks every field; if the type appears more than once the last one wins, and zero is
			// returned when it is absent.
			while((nAddInfoOffset = GetNextAddInfo(abycEmi, nAddInfoOffset)) !=-1 )
			{
				if(abycEmi[nAddInfoOffset] == Convert.ToByte(ID.BusmonStatusInfo) ) //0x03
				{
					byRetVal = abycEmi[nAddInfoOffset+2];
				}
			}

			return byRetVal;
		}

        /// <summary>
        /// Returns the Busmon Timestamp either immediatly or from ADD info.
        /// </summary>
        /// <param name="abycEmi">Byte array containing the emi2frame</param>
        /// <returns></returns>
        public static byte[] GetTimestampRelative(byte[] abycEmi)
        {
            int nAddInfoOffset=0;
            byte[] abyRetVal = null;
		
            // Returns null when no relative timestamp field is found; otherwise the two data bytes
            // of the last such field.
            while((nAddInfoOffset = GetNextAddInfo(abycEmi, nAddInfoOffset)) !=-1 )
            {
                if(abycEmi[nAddInfoOffset] == Convert.ToByte(ID.TimestampRelative) ) 
                {
                    abyRetVal = new Byte[2];

                    abyRetVal[0] = abycEmi[nAddInfoOffset+2];
                    abyRetVal[1] = abycEmi[nAddInfoOffset+3];
                }
            }

            return abyRetVal;
        }
        #endregion
    }
}
