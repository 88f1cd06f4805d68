/*
 * Writes an OperationResult to a text file as a report: a title line with the current local time,
 * the error, warning and info counts between star rulers, then every message on its own line.
 * Write is static and the constructor does nothing; a null result only raises a trace warning and
 * creates no file.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Sydefen.Definitions;

namespace Sydefen.Utils.ImportExport
{
	/// <summary>
	/// Zusammenfassung für OperationResultFileWriter.
	/// </summary>
	public class OperationResultFileWriter
	{
		public OperationResultFileWriter()
		{
		}
        public static void Write(string sFile, OperationResult or)
        {
            if (or != null)
            {
                FileStream fs = null;
                StreamWriter sr = null;
                try
                {
                    // FileMode.Create overwrites any existing file; the text is written in the
                    // platform default encoding given by Encoding.Default.
                    fs = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.Write);
                    sr = new StreamWriter(fs, Encoding.Default);
                    sr.WriteLine("ETS4 Import " + DateTime.Now.ToString());
                    sr.WriteLine();
                    sr.WriteLine("***************************************");
                    sr.WriteLine(UtilsRes.ERRORS_NAME + ":   " + or.Errors);
                    sr.WriteLine(UtilsRes.WARNINGS_NAME + ": " + or.Warnings);
                    sr.WriteLine(UtilsRes.INFOS_NAME + ":    " + or.Infos);
                    sr.WriteLine("***************************************");
                    sr.WriteLine();

                    // The cast needs Messages to be a List<string> at run time; any other type
                    // throws InvalidCastException before any message is written.
                    foreach (string str in (List<string>)or.Messages)
                    {
                        sr.WriteLine(str);
                    }
                }
                finally
                {
                    // Runs even when writing throws, so the file handle is released; the exception
                    // itself still reaches the caller because there is no catch.
                    if (sr != null)
                    {
                        sr.Close();
                        sr = null;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                }
            }
            else
            {
                SimpleTrace.Warning("There are no operation results to write.");
            }
        }
    }
}
