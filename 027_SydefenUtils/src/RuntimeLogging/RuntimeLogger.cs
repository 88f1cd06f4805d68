using System;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.IO;

namespace RuntimeLogging
{
    /// <summary>
    /// Bietet Methoden die Laufzeitausgaben von Programmen in Dateien zu loggen.
    /// Die Ausgabe erfolgt derzeit in eine Datei im Programmstartverzeichnis
    /// Ausgabeformat: "<Meldungstyp>: <Meldungstext>"
    /// </summary>
    public class RuntimeLogger
    {
        /// <summary>
        /// Checked on every Error, Warning and Info call. While false, those messages are dropped
        /// and the file is never opened.
        /// </summary>
        public bool Active;
        StringBuilder _LogFile = new StringBuilder();

        // Konstruktor für eine RuntimeLogObject, dabei wird gleich der Name der Ausgabedatei und der Modus,
        // ob geloggt werden soll, angegeben.
        public RuntimeLogger(string sFileName, bool bActivate)
        {
            // Logfile im Programmverzeichnis unterbringen
            int nPos = Application.ExecutablePath.LastIndexOf("\\");
            // Everything before the last backslash of the executable path, i.e. the program's
            // directory.
            string sFilePath = Application.ExecutablePath.Substring(0, nPos);
            _LogFile.Append(Path.Combine(sFilePath, sFileName));

            Active = bActivate;
        }

        // Ausgabe von Fehlermeldungen
        public void Error(string sText, string sFile, int nLine)
        {
            if (Active)
                WriteToFile("Error", sText, sFile, nLine);
        }

        public void Error(string sText)
        {
            if (Active)
                WriteToFile("Error", sText);
        }

        public void Warning(string sText, string sFile, int nLine)
        {
            if (Active)
                WriteToFile("Warning", sText, sFile, nLine);
        }

        public void Warning(string sText)
        {
            if (Active)
                WriteToFile("Warning", sText);
        }

        public void Info(string sText)
        {
            if (Active)
                WriteToFile("Info", sText);
        }

        public void Info(string sText, string sFile, int nLine)
        {
            if (Active)
                WriteToFile("Info", sText, sFile, nLine);
        }

        // Schreiben einer Runtime-Meldung in die Datei
        private void WriteToFile(string sMsgType, string sText, string sFile, int nLine)
        {
            StringBuilder _Entry = new StringBuilder();
            _Entry.Append(sMsgType + ": ");
            _Entry.Append(sText);

            // in die Datei schreiben
            try
            {
                StreamWriter SW = null;
                // The file is opened, appended to and closed for each message, so it is not held
                // open between entries. AppendText creates the file if it does not exist.
                SW = File.AppendText(_LogFile.ToString());
                SW.WriteLine(_Entry.ToString());
                SW.Close();
            }
            catch (Exception ex)
            {
                // Write failures are passed to SimpleTrace and swallowed, so logging never throws
                // to the caller.
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Unlike the other public methods, this writes even when Active is false.
        /// </summary>
        public void LogStackTrace(StackTrace st)
        {
            StringBuilder _Entry = new StringBuilder();
            for (int i=0; i< st.FrameCount; i++)
            {
                StackFrame sf = st.GetFrame(i);
                // One line per frame: method, file name and line number. Without file information
                // the name is empty and the line is 0.
                _Entry.Append(sf.GetMethod() + " " + sf.GetFileName() + " " + sf.GetFileLineNumber() + "\r\n");
            }

            // All frames go into a single entry under the "StackTrace" type.
            WriteToFile("StackTrace", _Entry.ToString());
        }

        // Schreiben einer Runtime-Meldung in die Datei
        private void WriteToFile(string sMsgType, string sText)
        {
            StringBuilder _Entry = new StringBuilder();
            _Entry.Append(sMsgType + ": ");
            _Entry.Append(sText);

            // in die Datei schreiben
            try
            {
                StreamWriter SW = null;
                SW = File.AppendText(_LogFile.ToString());
                SW.WriteLine(_Entry.ToString());
                SW.Close();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

        }
    }
}
