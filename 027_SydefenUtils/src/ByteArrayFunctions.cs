using System;
using System.Text;

namespace Sydefen.Utils
{
    /// <summary>
    /// Byte array helpers: comparing, cutting out, and the text and hex forms. Text is UTF-8; the
    /// hex form is two upper-case digits a byte without separators, e.g. {0x0C, 0x1A} is "0C1A".
    /// </summary>
    public class ByteArrayFunctions
    {
        /// <summary>
        /// True when both arrays hold the same bytes (two nulls are equal too).
        /// </summary>
        public static bool Compare(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Position of the first occurrence of Pattern in Buffer at or after Start, -1 when there is
        /// none.
        /// </summary>
        public int IndexOf(byte[] Buffer, int Start, byte[] Pattern)
        {
            for (int i = Start; i <= Buffer.Length - Pattern.Length; i++)
            {
                int j = 0;
                while (j < Pattern.Length && Buffer[i + j] == Pattern[j])
                    j++;
                if (j == Pattern.Length)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Copies Length bytes from Start on.
        /// </summary>
        public static byte[] GetByteArray(byte[] Data, int Start, int Length)
        {
            byte[] result = new byte[Length];
            Array.Copy(Data, Start, result, 0, Length);
            return result;
        }

        public static byte[] StringToByteArray(string Value)
        {
            return Encoding.UTF8.GetBytes(Value);
        }

        public static string ByteArrayToString(byte[] Data)
        {
            return Encoding.UTF8.GetString(Data);
        }

        public static string ByteArrayToHexString(byte[] Data)
        {
            return Data == null ? string.Empty : ByteArrayToHexString(Data, 0, Data.Length);
        }

        public static string ByteArrayToHexString(byte[] Data, int Start, int Length)
        {
            StringBuilder sb = new StringBuilder(Length * 2);
            for (int i = Start; i < Start + Length; i++)
            {
                sb.Append(Data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads two hex digits a byte; an odd count or a character that is no hex digit throws
        /// FormatException.
        /// </summary>
        public static byte[] HexStringToByteArray(string Hex)
        {
            if (Hex.Length % 2 != 0)
                throw new FormatException("Odd number of hex digits: " + Hex);
            byte[] result = new byte[Hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToByte(Hex.Substring(i * 2, 2), 16);
            }
            return result;
        }
    }
}
