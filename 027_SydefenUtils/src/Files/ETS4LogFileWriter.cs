using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using System.IO;
using System.Text;

namespace Sydefen.Utils.Files
{
    /// <summary>
    /// This class provides appending text to files for ETS4LogFiles. 
    /// </summary>
    public class ETS4LogFileWriter
    {
        /// <summary>
        /// Appends the given contents to the file. 
        /// Each entry in the list is finished with \n in the file so that every string gets into a new line.
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="slTelegrams"></param>
        public static void AppendText(string sFile, StringList slTelegrams)
        {
            if (slTelegrams == null)
                return;
            else if (slTelegrams.Count == 0)
                return;
            // AppendAllLines creates the file if it is missing, unlike Append.
            File.AppendAllLines(sFile, slTelegrams);
        }

        /// <summary>
        /// Appends the given contents to the file. 
        /// Each entry in the list is finished with \n in the file so that every string gets into a new line.
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="slTelegrams"></param>
        public static void Append(string sFile, StringList slTelegrams)
        {
            if (slTelegrams != null && slTelegrams.Count > 0)
            {
                // A missing file is left alone, and the telegrams are dropped.
                if (File.Exists(sFile))
                {
                    FileStream fs = null;
                    try
                    {
                        fs = new FileStream(sFile, FileMode.Open);

                        // Positions the stream on the closing tag. The tag is then overwritten by
                        // the telegrams and written again at the end.
                        AdjustFilePosition(fs);

                        string content = GetTelegramsAsString(slTelegrams);
                        byte[] bcontent = ByteArrayFunctions.StringToByteArray(content);
                        // Write the stuff...
                        fs.Write(bcontent, 0, bcontent.GetLength(0));
                        bcontent = ByteArrayFunctions.StringToByteArray(@"</CommunicationLog>");
                        fs.Write(bcontent, 0, bcontent.GetLength(0));

                        fs.Flush();
                    }
                    finally
                    {
                        if (fs != null)
                        {
                            fs.Close();
                            fs = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// create a new empty ETS4LogFile
        /// </summary>
        /// <param name="sFile"></param>
        public static void CreateEmptyETS4LogFile(string sFile)
        {
            // Append needs this closing tag to exist in the file.
            FileWriter.WriteText(sFile, "<CommunicationLog xmlns=\"http://cyteza.org/xml/telegrams/01\">\n</CommunicationLog>");
        }


        private static void AdjustFilePosition(FileStream fs)
        {
            byte[] buffer = new byte[19];
            bool cont = true;
            // 19 is the length of "</CommunicationLog>". The scan steps one byte back from the end
            // per pass. For example, a trailing "\n" finds the tag at offset -20. Without a tag,
            // the seek eventually passes the file start and throws.
            int offset = -19;
            while (cont)
            {
                fs.Seek(offset, SeekOrigin.End);
                fs.Read(buffer, 0, 19);
                if (IsCommunicationLogEndTag(buffer))
                {
                    fs.Seek(offset, SeekOrigin.End);
                    cont = false;
                }
                else
                {
                    offset--;
                }
            }
        }

        private static bool IsCommunicationLogEndTag(byte[] buffer)
        {
            string content = ByteArrayFunctions.ByteArrayToString(buffer);
            return content == @"</CommunicationLog>";
        }

        private static string GetTelegramsAsString(StringList slTelegrams)
        {
            StringBuilder sbTelegrams = new StringBuilder();
            foreach (string s in slTelegrams)
            {
                sbTelegrams.Append(s);
                // Each telegram ends with a newline plus two spaces, which indents the next entry.
                // The closing tag follows the last one.
                sbTelegrams.Append("\n  ");
            }
            return sbTelegrams.ToString();
        }
    }
}
