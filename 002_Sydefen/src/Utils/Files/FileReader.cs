namespace Sydefen.Utils.Files
{
using System;
using System.IO;
using System.Text;
using Sydefen.ETS3Importer.Application;


/// <summary>
/// FileReader static class.
/// This class contains methods for reading files fast and easy.
/// This includes reading binary or text.
/// </summary>
public class FileReader
{
#region constructors
    public FileReader()
    {
    }
#endregion constructors


//  ******************************************************************
	#region public methods


    /// <summary>
    /// Read binary data of file.
    /// </summary>
    /// <param name="sFile">Existing file name.</param>
    /// <param name="nCount">Count of bytes that should be read.</param>
    /// <returns>Byte array with binary file data inside.</returns>
    public static byte[] ReadBinary(string sFile, int nCount)
    {
        byte[] by = null;
        FileStream fs = null;
        BinaryReader br = null;

        try
        {
            // FileShare.ReadWrite lets the file be read while another process is still writing it.
            fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // The encoding only matters for character reads; ReadBytes returns raw bytes.
            br = new BinaryReader(fs, System.Text.Encoding.Default);

            by = br.ReadBytes(nCount);
        }

        finally
        {
            if (br != null)
            {
                br.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }

        return by;
    }


    /// <summary>
    /// Read binary data of file starting at start position and reading some chunk.
    /// </summary>
    /// <param name="sFile">Existing file name.</param>
    /// <param name="nStartPos">Start position inside file in number of bytes.</param>
    /// <param name="nCount">Count of bytes that should be read.</param>
    /// <returns>Byte array with binary file data inside.</returns>
    public static byte[] ReadBinaryChunk(string sFile, long nStartPos, int nCount)
    {
        byte[] by = null;
        FileStream fs = null;
        BinaryReader br = null;

        try
        {
            fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Seeking past the end does not throw; the following read then returns an empty array.
            fs.Seek(nStartPos, SeekOrigin.Begin);
            br = new BinaryReader(fs, System.Text.Encoding.Default);
            
            by = br.ReadBytes(nCount);
        }

        finally
        {
            if (br != null)
            {
                br.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
        return by;

    }


    /// <summary>
    /// Read text data of file starting at start position and reading some chunk.
    /// </summary>
    /// <param name="sFile">Existing file name.</param>
    /// <param name="nStartPos">Start position inside file in number of bytes.</param>
    /// <param name="nCount">Count of characters that should be read.</param>
    /// <returns>String with file data inside.</returns>
    public static string ReadTextChunk(string sFile, long nStartPos, int nCount)
    {
        string s = string.Empty;
        FileStream fs = null;
        StreamReader sr = null;

        try
        {
            fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            fs.Seek(nStartPos, SeekOrigin.Begin);
            // Encoding.Default is the system ANSI code page, but a byte order mark at the seek
            // position still switches the decoding.
            sr = new StreamReader(fs, System.Text.Encoding.Default);
            char[] ch = new char[nCount];
            // nStartPos counts bytes while nCount counts characters, so a multibyte start position
            // can split a character.
            int n = sr.Read(ch, 0, nCount);
            // Only the n characters actually read are kept, so a short file gives a shorter
            // string.
            s = new string(ch, 0, n);
        }

        finally
        {
            if (sr != null)
            {
                sr.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }

        return s;
    }

    /// <summary>
    /// Read a list of lines of file.
    /// </summary>
    /// <param name="sFile">Existing file name.</param>
    /// <returns>List of lines inside file.</returns>
    public static StringList ReadLines(string sFile)
    {
        StringList sl = new StringList();
        FileStream fs = null;
        TextReader tr = null;

        try
        {
            fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            tr = new StreamReader(fs, System.Text.Encoding.Default);

            bool bGo = true;
            string sLine = string.Empty;
            while (bGo)
            {
                // ReadLine strips CR, LF and CRLF endings and returns null only at end of file,
                // which ends the loop.
                sLine = tr.ReadLine();
                if (sLine != null)
                {
                    sl.Add(sLine);
                }
                else
                {
                    break;
                }
            }
        }

        finally
        {
            if (tr != null)
            {
                // Closing the reader also closes the stream; closing the stream again afterwards
                // is harmless.
                tr.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }

        return sl;
    }

	#endregion public methods
//  ******************************************************************
}
}
