namespace Sydefen.Utils.Files
{
using System.IO;


/// <summary>
/// FileWriter static class.
/// This class contains methods for writing files fast and easy.
/// This includes writing binary or text.
/// </summary>
public class FileWriter
{
	#region constants
	/// <summary>
	/// Line ending appended by WriteLine and AppendLine regardless of platform.
	/// </summary>
	private const string CRLF = "\r\n";
	#endregion constants


    //  ******************************************************************
    #region constructors
    public FileWriter()
    {
    }
    #endregion constructors

    #region public methods

    /// <summary>
    /// Write byte array to file.
    /// </summary>
    /// <param name="sFile">File name that should be written to. If file exists it will be overwritten.</param>
    /// <param name="by">Data as byte array to be written into file.</param>
    public static void WriteBinary(string sFile, byte[] by)
    {
        FileStream fs = null;
        BinaryWriter bw = null;

        try
        {
            // FileMode.Create truncates an existing file, so a failed write leaves it empty or
            // partial.
            fs = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            bw = new BinaryWriter(fs, System.Text.Encoding.Default);
            // Writes the raw bytes without a length prefix; a null array throws.
            bw.Write(by);
        }

        finally
        {
            if (bw != null)
            {
                bw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }


    /// <summary>
    /// Write string text to file.
    /// </summary>
    /// <param name="sFile">File name that should be written to. If file exists it will be overwritten.</param>
    /// <param name="sText">Data as string that should be written to file.</param>
    public static void WriteText(string sFile, string sText)
    {
        FileStream fs = null;
        StreamWriter sw = null;
        
        try
        {
            fs = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            // Encoding.Default writes ANSI text with no byte order mark, so readers must use the
            // same code page.
            sw = new StreamWriter(fs, System.Text.Encoding.Default);
            sw.Write(sText);
        }

        finally
        {
            if (sw != null)
            {
                sw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }


    /// <summary>
    /// Write string text with CRLF as line ending to file.
    /// </summary>
    /// <param name="sFile">File name that should be written to. If file exists it will be overwritten.</param>
    /// <param name="sText">Data as string that should be written to file.</param>
    public static void WriteLine(string sFile, string sText)
    {
        FileStream fs = null;
        StreamWriter sw = null;
        
        try
        {
            // Despite the name, this replaces the whole file with one line instead of adding a
            // line.
            fs = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            sw = new StreamWriter(fs, System.Text.Encoding.Default);
            sw.Write(sText);
            sw.Write(FileWriter.CRLF);
        }

        finally
        {
            if (sw != null)
            {
                sw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }


    /// <summary>
    /// Append byte array to end of file.
    /// </summary>
    /// <param name="sFile">File name that should be written to. If file exists it will be appended.</param>
    /// <param name="by">Data as byte array to be written into file.</param>
    public static void AppendBinary(string sFile, byte[] by)
    {
        FileStream fs = null;
        BinaryWriter bw = null;

        try
        {
            // FileMode.Append creates the file when it is missing and positions at its end.
            fs = new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            bw = new BinaryWriter(fs, System.Text.Encoding.Default);
            bw.Write(by);
        }

        finally
        {
            if (bw != null)
            {
                bw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }


    /// <summary>
    /// Append string text to end of file.
    /// </summary>
    /// <param name="sFile">File name that should be written to. If file exists it will be appended.</param>
    /// <param name="sText">Data as string that should be appended to file.</param>
    public static void AppendText(string sFile, string sText)
    {
        FileStream fs = null;
        StreamWriter sw = null;
        
        try
        {
            fs = new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            // FileShare.ReadWrite allows other writers in parallel, so concurrent appends may
            // interleave.
            sw = new StreamWriter(fs, System.Text.Encoding.Default);
            sw.Write(sText);
        }

        finally
        {
            if (sw != null)
            {
                sw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }

    /// <summary>
    /// Append string text with CRLF as line ending to end of file.
    /// </summary>
    /// <param name="sFile">File name that should be written to. If file exists it will be appended.</param>
    /// <param name="sText">Data as string that should be appended to file.</param>
    public static void AppendLine(string sFile, string sText)
    {
        FileStream fs = null;
        StreamWriter sw = null;
        
        try
        {
            // The text and CRLF are written through one writer, so they reach the file together
            // when it is closed.
            fs = new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            sw = new StreamWriter(fs, System.Text.Encoding.Default);
            sw.Write(sText);
            sw.Write(FileWriter.CRLF);
        }

        finally
        {
            if (sw != null)
            {
                sw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }

	#endregion public methods
}

}
