namespace Sydefen.Utils.Files
{

using System;
using System.IO;
using System.Text;



/// <summary>
/// FileFunctions static class.
/// This class contains methods for various tasks concerning files.
/// This includes extraction of counter values out of tkm file names,
/// re-naming and copying of binary and text files and so on.
/// </summary>
public class FileFunctions
{
    #region constructors
    public FileFunctions()
    {
    }
    #endregion constructors

//  ******************************************************************
	#region private methods
    /// <summary>
    /// Extracts and converts counter value, which is part of export file name.
    /// </summary>
    /// <param name="sFileName">File name with counter inside; like 135620_P05_B039.tkm.</param>
    /// <returns>Value of extracted counter.</returns>
	protected static int ExtractCounter(string sFileName)
	{
		int nValue = 0;
        // The counter is the six characters right before the first dot, so "135620_P05_B039.tkm"
        // yields 135620 only if no earlier dot exists in the name.
        int nSearchStart = sFileName.IndexOf("."); 
		// Fewer than six characters before the dot, or no dot at all, leaves the result at 0.
		if (nSearchStart != -1 && nSearchStart >= 6)
		{
			// A null file name throws here rather than returning 0.
			string r1 = sFileName.Substring(nSearchStart - 6, 6);
			try
			{
				// Signs and blanks inside the six characters are accepted by Convert, so " -1234"
				// parses as -1234.
				nValue = System.Convert.ToInt32(r1);
			}
			catch (FormatException )
			{
				// Non-numeric text maps to 0, which cannot be told apart from a real counter of
				// 000000.
				nValue = 0;
			}
			catch (OverflowException )
			{
				nValue = 0;
			}
		}

		return nValue;        
	}



    /// <summary>
    /// Tests for special characters that cannot be used inside file names.
    /// </summary>
    /// <param name="c">Character to be examined.</param>
    /// <returns>True, if character is a special character that cannot be used inside file names.</returns>
    private static bool IsSpecialCharacterForFileName (char c)
    {
        // Only these nine characters are rejected; control characters and reserved device names
        // still pass.
        bool bResult = false;
        if (c == '\\' ||
            c == '/' ||
            c == '*' ||
            c == ':' ||
            c == '?' ||
            c == '"' ||
            c == '<' ||
            c == '>' ||
            c == '|' )   
        {
            bResult = true;
        }

        return bResult;
    }
	#endregion private methods
//  ******************************************************************
		
	#region public methods


    /// <summary>
    /// Gets a valid file name by removing special characters that cannot be used in file names.
    /// </summary>
    /// <param name="sFileName">Potential invalid file name.</param>
    /// <returns>Valid file name without special characters.</returns>
    public static string GetValidFileName(string sFileName)
    {
        char[] c = sFileName.ToCharArray();
        StringBuilder sb = new StringBuilder();
        int i = 0;
        while (i < c.Length)
        {
            // Characters are dropped, not replaced, so "a:b" becomes "ab" and a name made only of
            // special characters becomes empty.
            if (!IsSpecialCharacterForFileName(c[i]))
            {
                sb.Append(c[i]);
            }
            i++;
        }
        return sb.ToString();
    }


    /// <summary>
    /// Test for file name validity. Valid files do not contain special characters.
    /// </summary>
    /// <param name="sFileName">File name that should be tested for validity.</param>
    /// <returns>True, if file name is valid - does not contain special characters.</returns>
    public static bool IsValidFileName(string sFileName)
    {
        bool bResult = true;
        char[] c = sFileName.ToCharArray();
        for (int i = 0; i < c.Length; i++)
        {
            if (IsSpecialCharacterForFileName(c[i]))
            {
                bResult = false;
                break;
            }
        }
        return bResult;
    }

		
    /// <summary>
    /// Checks if file is an existing binary formatter formatted file.
    /// This is done by testing the last byte, which should be 0x0B in such files.
    /// This byte is appended by the BinaryFormatter in the Serialize step.
    /// If we cannot find it we assume that the binary file is wrong.
    /// </summary>
    /// <param name="sFileName">The file name of the file that should be tested.</param>
    /// <returns>True, if file is a true binary formatter file, false else.</returns>
    public static bool IsBinaryFormatterFileIntact(string sFileName)
    {
        bool bResult = false;
        FileStream o = null;
        try
        {
            // FileMode.Open throws FileNotFoundException for a missing file, and the exception
            // leaves this method after the finally block closes nothing.
            o = new FileStream(sFileName, FileMode.Open);
            // Seeking one byte back from the end throws IOException on an empty file.
            o.Seek(-1, SeekOrigin.End);
            int n = o.ReadByte();
            // Only the single last byte is compared, so any file that happens to end with that
            // value passes.
            bResult = (n == 11);

        }
        finally
        {
            if (o != null)
            {
                o.Close();
            }
        }
        return bResult;
    }



    /// <summary>
    /// Checks if file is an existing soap formatter formatted file.
    /// This is done by testing the last 30 bytes, which should include the ending
    /// SOAP tag in such files.
    /// If we cannot find it we assume that the soap file is wrong.
    /// </summary>
    /// <param name="sFileName">The file name of the file that should be tested.</param>
    /// <returns>True, if file is a true soap formatter file, false else.</returns>
    public static bool IsSOAPFormatterFileIntact(string sFileName)
    {
        bool bResult = false;
        FileStream o = null;
        try
        {
            o = new FileStream(sFileName, FileMode.Open);
            // Reads the 30 bytes that start 31 bytes before the end, so the very last byte is not
            // examined; files shorter than 31 bytes make the seek throw.
            o.Seek(-31, SeekOrigin.End);
            byte[] b = new byte[30];
            // The count returned by Read is ignored; the buffer is assumed full.
            o.Read(b, 0, 30);
            string s = FromUTF8ByteArray(b);
            bResult = !(s.IndexOf("</SOAP-ENV:Envelope>") == -1);
        }
        finally
        {
            if (o != null)
            {
                o.Close();
            }
        }
        return bResult;
    }


    /// <summary>
    /// Converts byte[] to string via UTF-8.
    /// </summary>
    /// <param name="characters">Byte array to be converted.</param>
    /// <returns>String of converted byte array.</returns>
    private static string FromUTF8ByteArray(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        string s = encoding.GetString(characters);
        return s;
    }


    /// <summary>
    /// Converts byte[] to string via Unicode.
    /// </summary>
    /// <param name="characters">Byte array to be converted.</param>
    /// <returns>String of converted byte array.</returns>
    private static string FromUnicodeByteArray(byte[] characters)
    {
        UnicodeEncoding encoding = new UnicodeEncoding();
        string s = encoding.GetString(characters);
        return s;
    }


    /// <summary>
    /// Backup existing file, that is assumed to be formatted in BinaryFormatter format.
    /// </summary>
    /// <param name="sPathFileName">Path and file name of file to be backuped.</param>
    public static void BackupBinaryFormatterFile(string sPathFileName)
    {
        try
        {
            // A missing file is silently skipped without a warning.
            if (File.Exists(sPathFileName))
            {
                if (IsBinaryFormatterFileIntact(sPathFileName))
                {
                    // The backup always replaces an earlier ".bak" of the same name.
                    File.Copy(sPathFileName, sPathFileName + ".bak", true);
                }
                else
                {
                    Sydefen.Definitions.SimpleTrace.Warning("No backup was created. File is not intact (0x0B ending): " + sPathFileName);
                }
            }
        }
        catch (Exception xe)
        {
            Sydefen.Definitions.SimpleTrace.Error(xe.ToString());
        }
    }



    /// <summary>
    /// Generate a unique file name by appending 3 digit counter.
    /// Start value is 0.
    /// (Example: "Export12345 - ModuleTest.xml" --> "Export12345 - ModuleTest000.xml" - "Export12345 - ModuleTest999.xml").
    /// </summary>
    /// <param name="sPath">Path of the file.</param>
    /// <param name="sFilename">Filename without Extension.</param>
    /// <param name="sExtension">Extension of file name.</param>
    /// <returns>File name with added counter.</returns>
    public static string GenerateUniqueFileName(string sPath, string sFilename, string sExtension)
    {
		string sNewFilename = null;
        int nCounter = 0;
		
		while (true)
		{
            // Format "000" pads to three digits but does not cap the counter: after 999 the suffix
            // becomes 1000, so the loop ends only when a free name is found.
            sNewFilename = sFilename + nCounter.ToString("000") + sExtension;
            // The name is free only at the time of the check; another process may create it before
            // the caller writes.
            if (!File.Exists(Path.Combine(sPath, sNewFilename)))
            {
                break;
            }

            nCounter++;
		}

        return sNewFilename;
    }


    /// <summary>
    /// Generate a unique file name by appending 3 digit counter. Example "test.xml" gives "test000.xml"
    /// </summary>
    /// <param name="sPath">Path of the file.</param>
    /// <param name="sFilename">Filename with extension.</param>
    /// <returns>File name with added counter.</returns>
    public static string GenerateUniqueFileName(string sPath, string sFilename)
    {
        string sNewFilename = null;
        int nCounter = 0;
		
        while (true)
        {
            // For "test.xml" the tries are "test000.xml", "test001.xml" and so on; a name without
            // extension gets no dot.
            sNewFilename = Path.GetFileNameWithoutExtension(sFilename) + nCounter.ToString("000") + Path.GetExtension(sFilename);
            if (!File.Exists(Path.Combine(sPath, sNewFilename)))
            {
                break;
            }

            nCounter++;
        }

        return sNewFilename;
    }

    /// <summary>
    /// Checks if a file is within the allowed size or not.
    /// </summary>
    /// <param name="sFile">File to be checked.</param>
    /// <param name="nMaxSizeInKB">Max size in kilobytes.</param>
    /// <returns>True, if file is within size limits, false else.</returns>
    public static bool CheckFileLength(string sFile, int nMaxSizeInKB)
    {
        bool bResult = false;
        // A missing file counts as too large and returns false.
        if (File.Exists(sFile))
        {
            FileInfo f = new System.IO.FileInfo(sFile);
            // Integer division rounds down, so a 10 KB limit still accepts files up to 11263
            // bytes.
            if ((f.Length / 1024)  > nMaxSizeInKB)
            {
                bResult = false;
            }
            else
            {
                bResult = true;
            }
        }
        return bResult;
    }
		
	#endregion public methods
//  ******************************************************************




}

}
