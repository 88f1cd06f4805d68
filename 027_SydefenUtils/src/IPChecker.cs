/*
 * Validates IP address text without throwing. CheckIPAddress accepts whatever IPAddress.Parse
 * accepts, IPv6 text included. CheckIP4Address requires exactly four dot-separated decimal parts
 * from 0 to 255. Both return false on null or malformed input.
 */
using System;
using System.Net;
using System.Globalization;

namespace Sydefen.Utils
{
    /// <summary>
    /// Checks input in IP address dialog
    /// </summary>
    public class IPChecker
    {

        public IPChecker()
        {
        }

        /// <summary>
        /// Null input makes Parse throw ArgumentNullException and bad text makes it throw
        /// FormatException; both become false, and any other exception propagates.
        /// </summary>
        public static Boolean CheckIPAddress(string sIPAddress)
        {
            Boolean bValid = true;

            try
            {
                IPAddress IP = IPAddress.Parse(sIPAddress);
            }
            catch (ArgumentNullException)
            {
                bValid = false;
            }
            catch (FormatException)
            {
                bValid = false;
            }

            return bValid;
        }
        public static Boolean CheckIP4Address(string sIPAddress)
        {
            bool bValid = false;

            try
            {
                if (!string.IsNullOrEmpty(sIPAddress) && (sIPAddress.IndexOf(".") != -1))
                {
                    string[] sa = sIPAddress.Split('.');

                    // quad section
                    bValid = (sa.Length == 4);

                    foreach (string s in sa)
                    {
                        byte b;
                        if (!byte.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out b))
                        {
                            bValid = false;
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
                bValid = false;
            }

            return bValid;
        }
    }
}
