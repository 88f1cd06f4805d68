/*
 * Archives batches of encoded telegram strings into log files in one directory, keeping each file
 * at or under 100000 lines. Initialize must run first to set the ID, directory and sanitized name.
 * Each Add then looks up the last file's name and counters, and the constellation finder decides
 * whether to start a new file, append to the current one or split the batch between both. The
 * current file's line count is carried in its name, so each append renames the file and
 * _ActualFileName follows the new name.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils.Files;
using Sydefen.Utils.Cyteza;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    public class ETS4XmlLogTelegramArchiver : ITelegramArchiver
    {
        #region Private variables

        private PPCID _ID;
        private string _Name = String.Empty;
        private string _Directory = String.Empty;
        /// <summary>
        /// Name of the file being written, relative to _Directory; it is updated from the last-file
        /// lookup and after each rename so later appends reach the renamed file.
        /// </summary>
        private string _ActualFileName = String.Empty;
        #endregion

        #region public methods

        /// <summary>
        /// Throws ArgumentException on null or on a parameter of any other type, leaving the fields
        /// as they were.
        /// </summary>
        public void Initialize(ITelegramArchiverParameter param)
        {
            if (param != null)
            {
                if (param is ETS4XmlLogTelegramArchiverParameter)
                {
                    ETS4XmlLogTelegramArchiverParameter etsArchParam = param as ETS4XmlLogTelegramArchiverParameter;
                    this._ID = etsArchParam.ID;
                    this._Directory = etsArchParam.Directory;
                    // The name is sanitized here because it becomes part of every generated log
                    // file name.
                    this._Name = FileFunctions.GetValidFileName(etsArchParam.Name);
                }
                else
                {
                    throw new ArgumentException("Input parameter is not of type ETS4XmlLogTelegramArchiverParameter.");
                }
            }
            else
            {
                throw new ArgumentException("Input parameter is null.");
            }
        }

        public void Add(DateTime dtNow, StringList sl)
        {
            // An empty batch writes nothing and touches no file.
            if (sl.Count > 0)
            {
                LastLogFileInfo lfi = ETS4LogFileNameUtils.GetLastFileParameter(_Directory, _ID, _Name, dtNow);
                // When no previous file is found, the earlier _ActualFileName is kept.
                if ((!String.IsNullOrEmpty(lfi.FileName)))
                {
                    _ActualFileName = lfi.FileName;
                }

                ETS4LogFileSwitchConstellation etsFileSwitchConstellation = ETS4LogFileSwitchConstellationFinder.GetETS4LogFileSwitchConstellation(dtNow, lfi, sl.Count);

                switch (etsFileSwitchConstellation)
                {
                    case ETS4LogFileSwitchConstellation.NewFile:
                        WriteTelegramsToNewFile(dtNow, sl, lfi.FileCounter);
                        break;
                    case ETS4LogFileSwitchConstellation.DifferentFile:
                        WriteTelegramsToDifferentFiles(lfi, sl);
                        break;
                    case ETS4LogFileSwitchConstellation.ExistingFile:
                        WriteTelegramsToExistingFile(sl, lfi.LineCounter);
                        break;
                    default:
                        SimpleTrace.Warning("Unknown ETS4LogFileSwitchConstellation");
                        break;
                }
            }
        }

        private void WriteTelegramsToNewFile(DateTime dtNow, StringList sl, int nLastFileCounter)
        {
            // The counter is one past the last file's, and the name starts with the batch size as
            // its line count; for example, last counter 3 and 40 telegrams give counter 4 with 40
            // lines.
            _ActualFileName = FileNameGenerator.GetETS4LogFileName(_Name, _ID, dtNow, nLastFileCounter + 1, sl.Count);
            string sFilename = Path.Combine(_Directory, _ActualFileName);
            if (!File.Exists(sFilename))
            {
                ETS4LogFileWriter.CreateEmptyETS4LogFile(sFilename);
            }
            ETS4LogFileWriter.Append(sFilename, sl);
        }

        private void WriteTelegramsToExistingFile(StringList sl, int nOldLineCount)
        {
            string sFilename = Path.Combine(_Directory, _ActualFileName);
            try
            {
                // The first entry must parse as XML; if LoadXml throws, nothing is appended or
                // renamed and the exception is only traced.
                string data = sl[0];
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                string sTimestamp = doc.DocumentElement.GetAttribute("TimeStamp");
                ETS4LogFileWriter.Append(sFilename, sl);

                // File lock may occur at wrong moment => let's make a short break
                if (FileFunctions.IsFileLocked(sFilename))
                {
                    Thread.Sleep(500);
                }

                // The rename stores the new total in the name, e.g. 250 old lines plus 50 new
                // gives 300; the short wait above gives the append time to release the file first.
                _ActualFileName = PatchFileName(_Directory, _ActualFileName, nOldLineCount + sl.Count);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Returns the bare file name, not the full path, so the caller can store it straight into
        /// _ActualFileName.
        /// </summary>
        private string PatchFileName(string sDirectory, string ActualFileName, int nNewLineCount)
        {
            string sFilename = Path.Combine(sDirectory, ActualFileName);
            string sNewFileName = ETS4LogFileNameUtils.GetFileNameWithNewCounter(ActualFileName, nNewLineCount);
            string sNewFilename = Path.Combine(sDirectory, sNewFileName);

            FileFunctions.Rename(sFilename, sNewFilename);

            return sNewFileName;
        }

        private void WriteTelegramsToDifferentFiles(LastLogFileInfo lfi, StringList sl)
        {
            // Lines still free under the 100000-line cap, e.g. 99990 existing lines leave room for
            // 10.
            int nLineDifference = 100000 - lfi.LineCounter;

            if (nLineDifference > 0)
            {

                StringList sTmpSl = new StringList();
                // Moves that many entries off the front of the caller's list, so the list shrinks
                // and only the remainder reaches the new file.
                for (int i = 0; i < nLineDifference; i++)
                {
                    sTmpSl.Add(sl[0]);
                    sl.RemoveAt(0);
                }

                WriteTelegramsToExistingFile(sTmpSl, lfi.LineCounter);
                WriteTelegramsToNewFile(DateTime.Now, sl, lfi.FileCounter);
            }
            else
            {
                // A full current file receives nothing and the whole batch goes to a new file.
                WriteTelegramsToNewFile(DateTime.Now, sl, lfi.FileCounter);
            }
        }

        #endregion
    }

    /// <summary>
    /// Settings read by Initialize: Name is sanitized for file names, while ID and Directory select
    /// which log files are used.
    /// </summary>
    public class ETS4XmlLogTelegramArchiverParameter : ITelegramArchiverParameter
    {
        public string Name { get; set; }
        public PPCID ID { get; set; }
        public string Directory { get; set; }
    }
}
