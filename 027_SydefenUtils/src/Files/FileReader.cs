using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Paths;
using System;
using System.IO;
using System.Collections.Concurrent;

namespace Sydefen.Utils.Files
{
    /// <summary>
    /// Provides methods to read files completely or parts of it as various datatypes. 
    /// </summary>
    public class FileReader
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FileReader() { }

        /// <summary>
        /// Reads some binary data from a file.
        /// </summary>
        public static byte[] ReadBinary(string sFile, int nCount)
        {
            byte[] data = null;
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                // Sharing ReadWrite allows reading a file another process still has open for
                // writing. Fewer than nCount bytes are returned if the file is shorter.
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                br = new BinaryReader(fs, System.Text.Encoding.Default);
                data = br.ReadBytes(nCount);
            }
            finally
            {
                if (br != null) br.Close();
                if (fs != null) fs.Close();
            }
            return data;
        }

        public static string ReadText(string sFile)
        {
            string value = string.Empty;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                FileInfo fileInfo = new FileInfo(sFile);

                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
                // The buffer is sized from the byte length, which is never less than the character
                // count of the decoded text. Files over 2 GB overflow the int cast.
                char[] buffer = new char[fileInfo.Length];

                // Read all each one char
                int nProcessed = sr.Read(buffer, 0, (int)fileInfo.Length);

                // Put char array into string
                value = new string(buffer, 0, nProcessed);
            }
            finally
            {
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }

            return value;
        }

        /// <summary>
        /// Reads some bytes from a file in the given range.
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="nStartPos">zero based start position</param>
        /// <param name="nCount">number of bytes to be read</param>
        public static byte[] ReadBinaryChunk(string sFile, long nStartPos, int nCount)
        {
            byte[] data = null;
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // nStartPos is a byte offset, while ReadTextChunk's nCount counts decoded
                // characters.
                fs.Seek(nStartPos, SeekOrigin.Begin);
                br = new BinaryReader(fs, System.Text.Encoding.Default);
                data = br.ReadBytes(nCount);
            }
            finally
            {
                if (br != null) br.Close();
                if (fs != null) fs.Close();
            }
            return data;
        }

        /// <summary>
        /// Reads text from a file in the given range.
        /// </summary>
        public static string ReadTextChunk(string sFile, long nStartPos, int nCount)
        {
            string value = string.Empty;
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                fs.Seek(nStartPos, SeekOrigin.Begin);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
                char[] buffer = new char[nCount];

                // Read all each one char
                int nProcessed = sr.Read(buffer, 0, nCount);

                // Put char array into string
                value = new string(buffer, 0, nProcessed);
            }
            finally
            {
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }
            return value;
        }

        /// <summary>
        /// Reads all lines in the file.
        /// </summary>
        public static StringList ReadLines(string sFile)
        {
            StringList sl = new StringList();
            FileStream fs = null;
            TextReader sr = null;
            try
            {
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
                bool bRead = true;
                while (bRead)
                {
                    string s = sr.ReadLine();
                    if (s == null)
                    {
                        break;
                    }

                    sl.Add(s);
                }
            }
            finally
            {
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }
            return sl;
        }

        /// <summary>
        /// Reads a whole file into a single string.
        /// </summary>
        /// <param name="sFileNameAndPath">The file that gets loaded with the containing name and path</param>
        /// <returns>The string of the loaded file</returns>
        /// <exceptions>FileNotFoundException</exceptions>
        public static string ReadWholeFileAsString(string sFileNameAndPath)
        {
            string sContent = null;
            StreamReader fileInput = null;

            try
            {
                // Encoding defaults to UTF-8 with byte order mark detection. An empty file returns
                // null, not an empty string.
                fileInput = new StreamReader(sFileNameAndPath);
                while (!fileInput.EndOfStream)
                {
                    sContent += fileInput.ReadToEnd();
                }
            }
            finally
            {
                if (fileInput != null)
                    fileInput.Close();
            }
            return sContent;
        }

        /// <summary>
        /// Reads a whole file into a single string with default encoding.
        /// </summary>
        /// <param name="sFileNameAndPath">The file that gets loaded with the containing name and path</param>
        /// <returns>The string of the loaded file</returns>
        /// <exceptions>FileNotFoundException</exceptions>
        public static string ReadWholeFileAsStringDefaultEncoding(string sFileNameAndPath)
        {
            string sContent = null;
            StreamReader fileInput = null;

            try
            {
                // An empty file returns null, not an empty string.
                fileInput = new StreamReader(sFileNameAndPath, System.Text.Encoding.Default);
                while (!fileInput.EndOfStream)
                {
                    sContent += fileInput.ReadToEnd();
                }
            }
            finally
            {
                if (fileInput != null)
                    fileInput.Close();
            }
            return sContent;
        }

        /// <summary>
        /// Reads a file as stream, using the files full path.
        /// File must exist.
        /// If you use this method, you have to ensure proper closing of the file.
        /// </summary>
        /// <param name="sFileNameAndPath">The file that gets loaded with the containing name and path</param>
        /// <returns>The stream of the loaded file</returns>
        /// <exception cref="MemberAccessException">File not found!</exception>
        public static Stream ReadStreamFromFile(string sFileNameAndPath)
        {
            FileStream fileStream = null;
            if (File.Exists(sFileNameAndPath))
            {
                // The caller owns the returned stream and must close it. Other processes may only
                // read while it is open.
                fileStream = new FileStream(sFileNameAndPath,
                                             System.IO.FileMode.Open,
                                             System.IO.FileAccess.Read,
                                             System.IO.FileShare.Read,
                                             65000/*65kB*/);
            }
            else
            {
                throw new MemberAccessException("File not found: " + sFileNameAndPath);
            }

            return fileStream;
        }

        /// <summary>
        /// Reads a whole file into a byte array.
        /// </summary>
        /// <param name="sFile">The file that gets loaded as byte array</param>
        /// <returns>The byte array of the loaded file</returns>
        public static byte[] ReadWholeFileAsByteArray(string sFile)
        {
            byte[] buffer = null;
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                br = new BinaryReader(fs);

                buffer = new byte[fs.Length];
                int offset = 0;
                int n;
                // Read may return fewer bytes than requested, so the loop continues until it
                // returns 0.
                do
                {
                    n = br.Read(buffer, offset, buffer.Length - offset);
                    offset += n;
                }
                while (n != 0);

            }
            finally
            {
                if (br != null) br.Close();
                if (fs != null) fs.Close();
            }
            return buffer;
        }
    }
}
