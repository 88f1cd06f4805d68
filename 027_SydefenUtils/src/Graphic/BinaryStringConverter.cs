/*
 * Writes a string as an Int32 count of UTF-16 chars followed by the chars in the writer's
 * encoding, and reads it back in chunks, so writer and reader must use the same encoding.
 */
using System;
using System.IO;
using System.Text;


namespace Sydefen.Utils.Graphic
{
    public class BinaryStringConverter
    {
        public static void WriteString(BinaryWriter bw, string str)
        {
            bw.Write(Convert.ToInt32(str.Length));
            bw.Write(str.ToCharArray());
        }
        public static string ReadString(BinaryReader bread)
        {
            int anzChar = bread.ReadInt32();
            if (anzChar < 0)
            {
                throw new InvalidDataException("Invalid string length: " + anzChar);
            }
            // The buffer is capped at 4096 chars, so a count of 10000 is read as 4096, 4096 and
            // then 1808.
            char[] tt = new char[Math.Min(anzChar, 4096)];
            StringBuilder sb = new StringBuilder(tt.Length);
            int remaining = anzChar;
            while (remaining > 0)
            {
                int read = bread.Read(tt, 0, Math.Min(remaining, tt.Length));
                // If the stream ends early, the chars read so far are returned rather than an
                // exception being thrown.
                if (read <= 0)
                {
                    break;
                }
                sb.Append(tt, 0, read);
                remaining -= read;
            }
            return sb.ToString();
        }
    }
}
