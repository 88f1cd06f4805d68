/*
 * Converts EIB group addresses between their two-byte form and text, and checks address strings.
 * Three text forms are handled: three-level "main/middle/sub", two-level "main/sub" and a single
 * free number. In the two bytes, the top five bits of the first byte hold the main group. The low
 * three bits of the first byte hold the middle group, or the top of an 11-bit sub group in
 * two-level form, and the second byte holds the rest. GroupAddressToString picks a formatter from
 * the structure setting, and StringToGroupAddr reverses all three forms by counting the
 * '/'-separated parts.
 */
using System;
using Sydefen.Definitions;
using Sydefen.CYTEZA.ETSImport;
using ETS = Sydefen.CYTEZA.ETSImport.ETSDef;


namespace Sydefen.CYTEZA
{
    public class GAUtils
    {
        private const string CRLF = "\r\n";

        //Konvertiert ein Byte Array in einen String (3-Level/2-Level)
        public static string GroupAddrToString(byte[] bytes, bool threesteps)
        {
            // Null, and arrays other than two bytes long, both return null rather than throwing.
            if (bytes == null)
            {
                return null;
            }

            if(bytes.Length==2)
            {
                int nMain, nSub, nGA;
                
                if(threesteps==true)
                {
                    
                    // Example: bytes {0x0A, 0x05} give main 0x0A>>3 = 1, middle 0x0A&7 = 2 and sub
                    // 5. These are formatted with zero padding as "01/2/005".
                    nMain = (bytes[0] & 0xF8) >> 3;
                    nSub = (bytes[0] & 0x07);
                    nGA = bytes[1];
                    return string.Format("{0:d2}/{1:d1}/{2:d3}", nMain, nSub, nGA);
                }
                else
                {
                    // Two-level form merges the low three bits of byte 0 with byte 1 into an
                    // 11-bit sub group. For example, {0x0A, 0x05} gives 1 and 2*256+5 = 517,
                    // printed unpadded as "1/517".
                    nMain = ((bytes[0] & 0xF8) >> 3);
                    nGA = ((bytes[0] & 0x07) * 256 + bytes[1]);
                    return string.Format("{0}/{1}", nMain, nGA);
                }
            }
            return null;
        }

        //Konvertiert ein Byte Array in einen String in Abhaengigkeit der ets-Einstellung(3-Level/2-Level/Free Form)
        public static string GroupAddressToString(byte[] bytes, ETS.GroupAddressStructure gas)
        {
            // Free form reads the two bytes as one big-endian number, so {0x0A, 0x05} becomes
            // "2565". An unknown structure value or a wrong-length array yields null.
            if ((bytes != null) && (bytes.GetLength(0) == 2))
            {
                switch (gas)
                {
                    case ETS.GroupAddressStructure.eFree:
                        return ((bytes[0] * 256) + bytes[1]).ToString();
                    case ETS.GroupAddressStructure.eTwoLevel:
                        return GroupAddrToString(bytes, false);
                    case ETS.GroupAddressStructure.eThreeLevel:
                        return GroupAddrToString(bytes, true);
                    default:
                        return null;
                }
            }
            return null;
        }

        //Konvertiert einen String in ein Byte Array 
        public static byte[] StringToGroupAddr(string s)
        {
            if (s == null)
            {
                return null;
            }

            // The part count decides the format, and more than three parts fall through to null.
            // An empty string is one part, so Convert.ToUInt16 then throws FormatException, which
            // is caught below.
            string[] strings = s.Split('/');

            try
            {
                if (strings.Length == 1)
                {
                    // ToUInt16 limits the free form to 0..65535; negative or larger values throw
                    // OverflowException and return null. For example, "2565" yields {0x0A, 0x05},
                    // high byte first.
                    ushort addr = Convert.ToUInt16(s);
                    byte lo = (byte)(addr & 0xFF);
                    byte hi = (byte)((addr >> 8) & 0xFF);
                    byte[] b = new byte[] { hi, lo };
                    return b;
                }
                if (strings.Length == 2)
                {
                    int Main = int.Parse(strings[0]);
                    int sub = int.Parse(strings[1]);
                    if (Main > 31 || Main < 0) return null;
                    if (sub > 2047 || sub < 0) return null;

                    // The 11-bit sub group is split: bits 8-10 go into the low three bits of the
                    // first byte and bits 0-7 into the second. "1/517" gives 8|2 = 0x0A and 5, the
                    // same bytes as "1/2/5".
                    int group = Main << 3;
                    int subgrp = (sub & 0x700) >> 8;
                    int ga = (sub & 0xFF);

                    return new byte[2] { (byte)(group | subgrp), (byte)ga };
                }
                if (strings.Length == 3)
                {
                    int Main = int.Parse(strings[0]);
                    int middle = int.Parse(strings[1]);
                    int sub = int.Parse(strings[2]);
                    // The range checks match the bit widths of 5, 3 and 8 bits. An out-of-range
                    // part returns null instead of being masked into a different address.
                    if (Main > 31 || Main < 0) return null;
                    if (middle > 7 || middle < 0) return null;
                    if (sub > 255 || sub < 0) return null;

                    int group = Main << 3;
                    int subgrp = middle;
                    int ga = sub;

                    return new byte[2] { (byte)(group | subgrp), (byte)ga };
                }

            
            }
            catch (System.FormatException)
            {
                return null;
            }
            catch (System.OverflowException)
            {
                return null;
            }
            catch (System.ArgumentNullException)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the value of the last part only for two- and three-level strings that pass the
        /// same range checks as StringToGroupAddr. Null, unparsable or out-of-range input, and any
        /// other part count, return -1.
        /// </summary>
        public static int GetLastPartFromString(string s)
        {
            int nLast = -1;
            if (s == null)
            {
                return nLast;
            }

            string[] strings = s.Split('/');

            try
            {
                // A one-part string is parsed but not returned, so control reaches the final
                // return and yields -1.
                if (strings.Length == 1)
                {
                    ushort addr = Convert.ToUInt16(s);
                    byte lo = (byte)(addr & 0xFF);
                    byte hi = (byte)((addr >> 8) & 0xFF);
                    byte[] b = new byte[] { hi, lo };

                }
                else
                if (strings.Length == 2)
                {
                    int Main = int.Parse(strings[0]);
                    int sub = int.Parse(strings[1]);
                    if (Main > 31 || Main < 0) return -1;
                    if (sub > 2047 || sub < 0) return -1;

                    int group = Main << 3;
                    int subgrp = (sub & 0x700) >> 8;
                    int ga = (sub & 0xFF);

                    // Only the low eight bits of the 11-bit sub group come back: "1/517" returns
                    // 5, not 517.
                    return ga;
                }
                else
                if (strings.Length == 3)
                {
                    int Main = int.Parse(strings[0]);
                    int middle = int.Parse(strings[1]);
                    int sub = int.Parse(strings[2]);
                    if (Main > 31 || Main < 0) return -1;
                    if (middle > 7 || middle < 0) return -1;
                    if (sub > 255 || sub < 0) return -1;

                    int group = Main << 3;
                    int subgrp = middle;
                    int ga = sub;

                    return ga;
                }
                else
                {
                    return -1;
                }

            }
            catch (System.Exception)
            {
                return -1;
            }

            return nLast;
        }

        /// <summary>
        /// Decodes the low 16 bits of nAddress into the ref outputs, and higher bits are dropped.
        /// In three-level mode, 2565 gives 1, 2 and 5. In two-level mode, nMiddleGroup is set to -1
        /// and nGroupAddress to 517.
        /// </summary>
        public static void GetMainMiddleGroupFromGAAddress(int nAddress, ref int nMaingroup, ref int nMiddleGroup, ref int nGroupAddress, bool bThreeLevel)
        {

            byte lo = (byte)(nAddress & 0xFF);
            byte hi = (byte)((nAddress >> 8) & 0xFF);
            byte[] ba = new byte[] { hi, lo };
            if(bThreeLevel == true)
            {
                nMaingroup = ((ba[0] & 0xF8) >> 3);
                nMiddleGroup = (ba[0] & 0x07);
                nGroupAddress = ba[1];                         
            }
            else
            {
                nMaingroup = ((ba[0] & 0xF8) >> 3);
                nMiddleGroup = -1;
                nGroupAddress = ((ba[0] & 0x07) * 256 + ba[1]); 
            }

        }

        /// <summary>
        /// Checks only that the string has one to three '/'-separated parts, each an unsigned
        /// decimal integer, with no range check. So "99/9/999" passes, while "-1", "1//2" and
        /// "1/2/3/4" fail. Null or empty input gives false.
        /// </summary>
        public static bool CheckGrpAddress(string grpAddr)
        {
            bool blnRet = false;
            try
            {
                if (String.IsNullOrEmpty(grpAddr))
                {
                    return false;
                }

                uint result;
                string[] strings = grpAddr.Split('/');
                if (strings.Length == 1)
                {
                    if (uint.TryParse(strings[0], out result))
                    {
                        blnRet = true;
                    }
                }
                else
                    if (strings.Length == 2)
                    {
                        if (uint.TryParse(strings[0], out result) && uint.TryParse(strings[1], out result))
                        {
                            blnRet = true;
                        }
                    }
                    else
                        if (strings.Length == 3)
                        {
                            if (uint.TryParse(strings[0], out result) && uint.TryParse(strings[1], out result) && uint.TryParse(strings[2], out result))
                            {
                                blnRet = true;
                            }
                        }
            }
            catch (System.Exception ex)
            {
                // Any exception is passed to SimpleTrace.DebugError, and the method then returns
                // false.
                SimpleTrace.DebugError(ex.ToString());
            }

            return blnRet;
        }
    }
}
