using System;
using System.IO;
using System.Text;

using Sydefen.Definitions;

namespace Sydefen.Utils.Files
{
	/// <summary>
	/// FileWriter. Enthält Funktionen zum Schreiben von Dateien.
	/// </summary>
	public class FileWriter
	{
		#region Variables
 
		/// <summary>
		/// Abschlusszeichen von Dateien
		/// </summary>
		private const string CRLF = "\r\n";
     
		#endregion

		#region Public Methods

		/// <summary>
		/// Schreibt binäre Daten in eine Datei
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="by">Die Daten</param>
		public static void WriteBinary(String sFile, byte [] by)
		{
			FileStream		stream = null;
			BinaryWriter	br = null;

			try
			{
				// FileMode.Create truncates an existing file. FileShare.ReadWrite lets other
				// processes read and write the file while it is open.
				stream=new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				// Encoding.Default is the system ANSI code page. It affects only string writes, so
				// the byte array is stored unchanged.
				br=new BinaryWriter(stream,Encoding.Default);
      
				br.Write(by);
			}
			catch (Exception e)
			{
				// Errors are only traced and never rethrown, so the caller cannot tell whether the
				// file was written.
				SimpleTrace.Error(e.ToString());
			}
			finally
			{
				// Closing the writer also closes the stream. The second Close call then does
				// nothing.
				if (br != null)
					br.Close();

				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Schreibt binäre Daten in eine Datei
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="by">Die Daten</param>
		public static bool WriteBinaryReturnBool(String sFile, byte[] by)
		{
			// Unlike WriteBinary, exceptions propagate to the caller.
			bool bReturn = false;
			FileStream stream = null;
			BinaryWriter br = null;

			try
			{
				stream = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				br = new BinaryWriter(stream, Encoding.Default);

				br.Write(by);

				bReturn = true;
			}
			finally
			{
				if (br != null)
					br.Close();

				if (stream != null)
					stream.Close();
			}

			return bReturn;
		}

		/// <summary>
		/// Schreibt Text in eine Datei
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="sText">Der Text</param>
		public static void WriteText(String sFile, String sText)
		{
			FileStream		stream = null;
			StreamWriter	wr = null;

			try
			{
				stream=new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				// Text is encoded with the ANSI code page, not UTF-8, and no byte order mark is
				// written.
				wr=new StreamWriter(stream,Encoding.Default);
      
				wr.Write(sText);
			}
			finally
			{
				if (wr != null)
					wr.Close();

				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Schreibt Text in eine Datei
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="sText">Der Text</param>
		public static void WriteLine(String sFile, String sText)
		{
			FileStream		stream = null;
			StreamWriter	wr = null;

			try
			{
				stream=new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				wr=new StreamWriter(stream, Encoding.Default);
      
				wr.Write(sText);
				// CRLF is written explicitly, so the line ending does not depend on
				// Environment.NewLine.
				wr.Write(CRLF);
			}
			finally
			{
				if (wr != null)
					wr.Close();

				if (stream != null)
					stream.Close();
			}
		}

		
		/// <summary>
		/// Schreibt binäre Daten an eine Datei. Hängt sie wenn nötig dran
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="by">Die Daten</param>
		public static void AppendBinary(String sFile, byte [] by)
		{
			FileStream		stream = null;
			BinaryWriter	br = null;

			try
			{
				// FileMode.Append creates the file if it is missing and always positions writes at
				// its end.
				stream=new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				br=new BinaryWriter(stream,Encoding.Default);
      
				br.Write(by);
			}
			finally
			{
				if (br != null)
					br.Close();

				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Fügt Text der Datei hinzu. Hängt sie wenn nötig dran
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="sText">Der Text</param>
		public static void AppendText(String sFile, String sText)
		{
			FileStream		stream = null;
			StreamWriter	wr = null;

			try
			{
				stream=new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				wr=new StreamWriter(stream, Encoding.Default);
      
				wr.Write(sText);
			}
			finally
			{
				if (wr != null)
					wr.Close();

				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Fügt Text der Datei hinzu. Hängt sie wenn nötig dran
		/// </summary>
		/// <param name="sFile">Name der Datei</param>
		/// <param name="sText">Der Text</param>
		public static void AppendLine(String sFile, String sText)
		{
			FileStream		stream = null;
			StreamWriter	wr = null;

			try
			{
				stream=new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				wr=new StreamWriter(stream, Encoding.Default);
      
				wr.Write(sText);
				wr.Write(CRLF);
			}
			finally
			{
				if (wr != null)
					wr.Close();

				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Copies from the stream's current position to its end, in chunks of 65000 bytes.
		/// File.Create replaces any existing file.
		/// </summary>
		public static void WriteStreamToFile(Stream str, string sLocalFile)
		{
			FileStream fileStream = null;
			try
			{
				fileStream = File.Create(sLocalFile);
				str.CopyTo(fileStream, 65000);
			}
			finally
			{
				// close the file
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream = null;
				}
			}
		}

		/// <summary>
		/// Returns only after the copied file has been closed.
		/// </summary>
		public static void WriteStreamToFileWithLastWriteTime(Stream str, string sLocalFile, DateTime dtLastWriteTime)
		{
			WriteStreamToFile(str, sLocalFile);
			// The timestamp is set only after the file is closed, so that no later write can
			// overwrite it with the current time.
			File.SetLastWriteTime(sLocalFile, dtLastWriteTime);
		}
		#endregion
    }
}
