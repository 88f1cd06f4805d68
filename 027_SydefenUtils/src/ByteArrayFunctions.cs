using System;
using System.Text;

namespace Sydefen.Utils
{
    /// <summary>
    /// Byte array helpers: parts of an array, hex text (two upper-case digits an octet, no
    /// separator, e.g. {0x29, 0x0A} gives "290A") and the text an array holds (UTF-8).
    /// </summary>
    public static class ByteArrayFunctions
    {
        /// <summary>
        /// A copy of length octets from start on.
        /// </summary>
        public static byte[] GetByteArray(byte[] data, int start, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(data, start, part, 0, length);
            return part;
        }

        public static string ByteArrayToHexString(byte[] data)
        {
            return data == null ? string.Empty : ByteArrayToHexString(data, 0, data.Length);
        }

        public static string ByteArrayToHexString(byte[] data, int start, int length)
        {
            StringBuilder sb = new StringBuilder(length * 2);
            for (int i = start; i < start + length; i++)
            {
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public static string ByteArrayToString(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }
    }
}
