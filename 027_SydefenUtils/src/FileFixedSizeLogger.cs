/*
 * Appends text lines to a log file when enabled, and starts a new file once the current one
 * exceeds a size limit. Each write opens, appends and closes the file, so no handle stays open
 * between calls. File errors are caught and routed to SimpleTrace. Setting LogFile keeps the given
 * path as the base name and at once switches to a timestamped name derived from it, which is also
 * what the getter returns.
 */
using System;
using System.IO;
using System.Windows; 
using Sydefen.Definitions;
 
namespace Sydefen.Utils
{
	/// <summary>
	/// Schreibt in eine Datei falls aktiv
	/// </summary>
    public class FileFixedSizeLogger
    {
        private string _OriginalFile;
        private string _LogFile;
        /// <summary>
        /// Defaults to false, so WriteLine does nothing until Active is set.
        /// </summary>
        private bool _Active;
        private int _MaxFileSizeInKiloBytes = 1024; //Default 1MB 
        public int MaxSizeInKiloBytes { set { _MaxFileSizeInKiloBytes = value; } }
        public string LogFile { get { return _LogFile; } set { _OriginalFile = value; _LogFile = GetNewLogFile(_OriginalFile); } }
        public bool Active { set { _Active = value; } }

        public FileFixedSizeLogger()
        {
                
        }

        public void WriteLine(string sText)
        {
            if (_Active) WriteToFile(sText);
        }

        private void WriteToFile(string sText)
        {
            //Die Try-Catchs sind hier wichtig. 
            //Das Programm darf bei Dateifehlern (Zugriff, CD-Rom wechseln, usw.) nicht abstürzen.
            try
            {
                //Ist Datei zu groß? Dann eine NeueDatei
                if (File.Exists(_LogFile))
                {
                    FileInfo Info = new FileInfo(_LogFile);
                    long SizeInBytes = Info.Length;
                    long SizeInKiloBytes = SizeInBytes / 1024;
                    // Integer division rounds down. With the 1024 limit, 1,049,599 bytes count as
                    // 1024 KB and keep the file, while 1,049,600 bytes count as 1025 and start a
                    // new one.
                    if (SizeInKiloBytes > _MaxFileSizeInKiloBytes)
                    {
                        // The new name is derived from the base name, not the current file, so
                        // names don't pile up stamps.
                        _LogFile = GetNewLogFile(_OriginalFile);
                    }
                }

                StreamWriter StreamWriter = null;
                try
                {
                    StreamWriter = File.AppendText( _LogFile );
                    StreamWriter.WriteLine( sText );
                }
                finally
                {
                    if (StreamWriter != null)
                    {
                        StreamWriter.Close();
                    }
                }
            }
            catch( Exception e )
            {
                    SimpleTrace.Error(e.ToString());
            }
        }

        private string GetNewLogFile(string sLogFile)
        {
            // Used when no base name was set; it is relative to the current directory.
            string RetValue = "Dummy.log";
            if (sLogFile != null && sLogFile.Length > 0)
            {
                string DirName = Path.GetDirectoryName(sLogFile);
                // E.g. logs\app.log becomes logs\app-yyyyMMdd-HHmmss.log with the current local
                // time filled in. A name without a directory stays relative.
                RetValue = Path.Combine(DirName, Path.GetFileNameWithoutExtension(sLogFile) + System.DateTime.Now.ToString("-yyyyMMdd-HHmmss") + Path.GetExtension(sLogFile));
            }
            return RetValue;
        }
    }
}
