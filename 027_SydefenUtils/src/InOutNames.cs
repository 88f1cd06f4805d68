using System;

namespace Sydefen.Utils
{
    /// <summary>
    /// import functions for checking in and output names
    /// </summary>
    public class InOutNames
    {
        public InOutNames()
        {
        }
        // check for alphanumeric key-character and takeover them
        public static char[] IsKeyCharForNameAllowed(char[] c)
        {
            // Every character maps to exactly one output character, so the length is kept.
            // Disallowed characters become '-' and '.' becomes ','. Example: "a.b c" gives
            // "a,b-c".
            bool b = false;
            string s = string.Empty;
            for (Int32 i = 0; i < c.Length; i++)
            {
                // allow alphabetic,  digit, backspace, comma, dash, dot, slash  
                b = (char.IsLetterOrDigit(c[i]) || (c[i] == 8) ||
                    (c[i] == ',') || (c[i] == '-') || (c[i] == '.') || (c[i] == '/'));
                if (b && (c[i] != '.'))
                    s += c[i].ToString();
                else if (b && (c[i] == '.'))
                    s += ",";
                else s += "-";
            }
            return s.ToCharArray();
        }
        // check for alphanumeric key-character and takeover them
        public static bool IsKeyCharForNameAllowed(char c)
        {
            // Codes 8, 3 and 22 are the backspace, Ctrl+C and Ctrl+V key characters. '.' is
            // rejected here, although the array overload turns it into ','.
            bool b = false;
            // allow alphabetic, digit, backspace, copy, paste, comma, dash, slash
            b = (char.IsLetterOrDigit(c) || (c == 8) || (c == 3) ||
                (c == 22) || (c == '-') || (c == ',') || (c == '/'));
            return b;
        }

    }
}
