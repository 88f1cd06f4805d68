/*
 * Converts strings into three other forms: a fixed 16-byte value parsed from hex text, a
 * SecureString, or a readable in-memory stream. The three static methods share no state.
 */
using Sydefen.Definitions;
using System;
using System.IO;
using System.Security;

namespace Sydefen.Utils.Cyteza
{
    public class CytezaFalconHelper
    {
        public static byte[] GetByteArrayFromString(string s)
        {
            byte[] res = null;
            try
            {
                // Only a 32-character input is parsed, and any other length returns null. A null
                // input throws NullReferenceException here, which is caught and traced, so it also
                // returns null.
                if (s.Length == 16 * 2)
                {
                    byte[] r = new byte[s.Length / 2];
                    for (int i = 0; i < r.Length; i++)
                    {
                        // Each byte comes from two characters, e.g. "0A" gives 10 and "ff" gives
                        // 255. A non-hex pair throws before res is assigned, so the result is null
                        // rather than a partial array.
                        string b = s.Substring(i * 2, 2);
                        r[i] = byte.Parse(b, System.Globalization.NumberStyles.HexNumber,
                            System.Globalization.CultureInfo.InvariantCulture);
                    }
                    res = r;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return res;
        }

        public static SecureString GetSecureStringFromString(string s)
        {
            SecureString ss = new SecureString();
            try
            {
                // A null string throws here and the exception is swallowed, so the caller gets an
                // empty SecureString.
                foreach (char c in s)
                {
                    ss.AppendChar(c);
                }
            }
            catch (Exception)
            {
            }

            return ss;
        }

        public static Stream GetStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is flushed but not disposed, so the stream stays open. Rewinding to 0
            // lets the caller, who owns the stream, read the UTF-8 text from the start.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
