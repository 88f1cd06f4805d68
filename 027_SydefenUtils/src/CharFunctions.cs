/*
 * Static helpers that test whether a string or character occurs in a set of characters, and that
 * format character arrays as text for display or inspection.
 */
using System.Text;
using System.Globalization;

namespace Sydefen.Utils
{
    public class CharFunctions
    {

        /// <summary>
        /// True as soon as any character of s is in charArray; an empty string gives false.
        /// </summary>
        public static bool ContainsChar(string s, char[] charArray)
        {
            foreach (char c in s)
            {
                if (ContainsChar(c, charArray)) return true;
            }
            return false;
        }

        public static bool ContainsChar(char c, char[] charArray)
        {
            foreach (char c2 in charArray)
            {
                if (c2 == c) return true;
            }
            return false;
        }

        public static string CharArrayToString(char[] charArray)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in charArray)
            {
                // Every character, including the last, is followed by a space.
                sb.Append(c.ToString()+" ");
            }
            return sb.ToString();
        }

        public static string CharArrayToApostropheString(char[] charArray)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in charArray)
            {
                // Each entry is the character, then its numeric code in brackets, then a comma and
                // space; for example 'A' gives "A [65], ".
                sb.Append (c.ToString(CultureInfo.InvariantCulture)+" ["+((int) c).ToString()+"], ");
            }
            return sb.ToString();
        }


    }
}
