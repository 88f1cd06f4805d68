/*
 * Formats a two-byte EIB physical address as dotted text: the high nibble of the high byte, then
 * its low nibble, then the low byte. The static methods work on bytes passed in, while an instance
 * stores the pair and formats it the same way through ToString.
 */
using System;
using System.Linq;
using System.Text;
using ETS = Sydefen.CYTEZA.ETSImport.ETSDef;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA
{
    public class PhysicalAddressEIB
    {
        private byte _High, _Low;

        public PhysicalAddressEIB(byte High, byte Low)
        {
            _High = High;
            _Low = Low;
        }

        public static string GetPAAsString(byte High, byte Low)
        {
            StringBuilder sb = new StringBuilder();
            // Example: High 0x11 and Low 5 give 1, 1 and 5, so "1.1.5". The first two fields range
            // 0..15 and the last 0..255.
            byte tmp = (byte)((byte)(High & 0xF0)>>4);
            sb.Append(tmp.ToString() + ".");
            tmp = (byte)(High & 0x0F);
            sb.Append(tmp.ToString() + ".");
            sb.Append(Low.ToString());
            return sb.ToString();
        }

        public static string GetPAAsStringLeadingZeros(byte High, byte Low)
        {
            string strRet = string.Empty;

            string strtmp = GetPAAsString(High, Low);
            string[] strDeviceAddr = strtmp.Split('.');

            // Pads the three fields to widths 2, 2 and 3, so "1.1.5" becomes "01.01.005".
            int[] nNumberOfDigits = new int[] { 2, 2, 3 };

            for (int i = 0; i < strDeviceAddr.Length; i++)
            {
                strDeviceAddr[i] = strDeviceAddr[i].PadLeft(nNumberOfDigits[i], '0');
            }

            strRet = string.Join(".", strDeviceAddr);

            return strRet;
        }

        public override string ToString() 
        {
            StringBuilder sb = new StringBuilder();
            byte tmp = (byte)((byte)(_High & 0xF0)>>4);
            sb.Append(tmp.ToString()+".");
            tmp = (byte)(_High & 0x0F);
            sb.Append(tmp.ToString() + ".");
            sb.Append(_Low.ToString());
            return sb.ToString();
        }
    }
}
