/*
 * Computes the 16-byte MD5 digest of a byte array and throws ArgumentNullException for null input.
 */
using System;
using System.Security.Cryptography;

namespace Sydefen.Utils
{
    public class MD5Functions
    {
        public static byte[] GetMD5Hash(byte[] byData)
        {
            if (byData == null)
                throw(new ArgumentNullException("byData"));
            MD5 md5 = MD5.Create();
            byte[] sig = md5.ComputeHash(byData);

            return sig;
        }

    }
}
