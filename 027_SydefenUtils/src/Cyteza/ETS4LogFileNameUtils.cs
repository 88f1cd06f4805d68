/*
 * Finds the newest XML log file for a name, ID and date in a directory, and reads counters and a
 * date out of underscore-separated file names. GetLastFileParameter lists the matching files, and
 * GetLastFileInfo picks the one with the highest file counter, then reads its line counter, name
 * and date. The file counter is the second-to-last underscore field, and the line counter is the
 * last field before the extension. The date is the third field, read as yyyyMMdd.
 * GetFileNameWithNewCounter rebuilds a name with its last field replaced.
 */
using System;
using System.IO;
using System.Linq;

namespace Sydefen.Utils.Cyteza
{
    public class ETS4LogFileNameUtils
    {
        public static Sydefen.Definitions.CYTEZA.LastLogFileInfo GetLastFileParameter(string Directory, Sydefen.Definitions.IDs.PPCID id, string sName, DateTime dtNow)
        {
            string sFilter = Sydefen.Utils.Files.FileNameGenerator.GetETS4LogFileBaseNameForFiltering(sName, id, dtNow);
            // The wildcard lets any counters follow the base name, and only names ending in .xml
            // match.
            string sSearchPattern = sFilter + "*.xml";
            DirectoryInfo di = new DirectoryInfo(Directory);
            FileInfo[] fis = di.GetFiles(sSearchPattern);
            Sydefen.Definitions.CYTEZA.LastLogFileInfo fi = null;
            if (fis.GetLength(0) > 0)
            {
                fi = ETS4LogFileNameUtils.GetLastFileInfo(fis);
            }
            else
            {
                // With no matching file, the caller gets a new LastLogFileInfo with its default
                // values rather than null.
                fi = new Sydefen.Definitions.CYTEZA.LastLogFileInfo();
            }
            return fi;
        }

        public static Sydefen.Definitions.CYTEZA.LastLogFileInfo GetLastFileInfo(FileInfo[] fis)
        {
            Sydefen.Definitions.CYTEZA.LastLogFileInfo lfi = new Sydefen.Definitions.CYTEZA.LastLogFileInfo();
            if (fis != null)
            {
                int iArraySelect = 0;
                for (int i = 0; i < fis.Count(); ++i)
                {
                    int nTmpCounter = GetFileCounter(fis[i].Name);
                    // The strict comparison keeps the first of several files with equal counters.
                    // If no counter exceeds the starting value of a new LastLogFileInfo, index 0
                    // stays selected.
                    if (lfi.FileCounter < nTmpCounter)
                    {
                        lfi.FileCounter = nTmpCounter;
                        iArraySelect = i;
                    }
                }
                lfi.LineCounter = GetLineCounter(fis[iArraySelect].Name);
                lfi.FileName = fis[iArraySelect].Name;
                lfi.FileDate = ETS4LogFileNameUtils.GetFileDate(fis[iArraySelect].Name);
            }
            return lfi;
        }

        public static int GetFileCounter(string sFileName)
        {
            int nRetVal = 0;
            if (!string.IsNullOrEmpty(sFileName))
            {
                // For "a_b_YYYYMMDD_000003_000120.xml", the last underscore precedes 000120 and
                // the one before it precedes 000003, so the result is 3. A name without two
                // underscores yields 0.
                int nIndxDateCounter = sFileName.LastIndexOf('_');
                if (nIndxDateCounter != -1)
                {
                    int nIndxLineFileCounter = sFileName.LastIndexOf('_', nIndxDateCounter - 1);
                    if (nIndxLineFileCounter != -1 && nIndxLineFileCounter < nIndxDateCounter)
                    {
                        string counter = sFileName.Substring(nIndxLineFileCounter + 1, nIndxDateCounter - nIndxLineFileCounter - 1);
                        nRetVal = Sydefen.Utils.StringFunctions.ConvertToInt32(counter);
                    }
                }
            }
            return nRetVal;
        }

        public static int GetLineCounter(string sFileName)
        {
            int nRetVal = 0;
            if (!string.IsNullOrEmpty(sFileName))
            {
                int nIndxPt = sFileName.LastIndexOf('.');
                if (nIndxPt != -1)
                {
                    int nIndexCounter = sFileName.LastIndexOf('_');
                    // The last underscore must come before the last dot. For
                    // "..._000003_000120.xml" the text between them is 000120, giving 120.
                    if (nIndexCounter != -1 && nIndexCounter < nIndxPt)
                    {
                        string counter = sFileName.Substring(nIndexCounter + 1, nIndxPt - nIndexCounter - 1);
                        nRetVal = Sydefen.Utils.StringFunctions.ConvertToInt32(counter);
                    }
                }
            }
            return nRetVal;
        }

        public static string GetFileNameWithNewCounter(string sOldFileName, int nNewCounter)
        {
            string sRetVal = string.Empty;
            int nIndxPt = sOldFileName.LastIndexOf('.');
            if (nIndxPt != -1)
            {
                int nIndexCounter = sOldFileName.LastIndexOf('_');

                if (nIndexCounter != -1)
                {
                    // The format pads to at least six digits, so 121 becomes 000121, which turns
                    // "..._000120.xml" into "..._000121.xml". The extension is always rewritten as
                    // .xml, and the result is empty when the name has no dot or no underscore.
                    string strCounter = nNewCounter.ToString("000000");
                    sRetVal = sOldFileName.Substring(0, nIndexCounter + 1);
                    sRetVal += strCounter;
                    sRetVal += ".xml";
                }
            }
            return sRetVal;
        }

        public static DateTime GetFileDate(string sFileName)
        {
            // The current local time is returned when the name has no eight-character third field.
            DateTime dtRetVal = DateTime.Now;
            if (!string.IsNullOrEmpty(sFileName))
            {
                int i1stUnderline = sFileName.IndexOf('_');
                if (i1stUnderline != -1)
                {
                    int i2ndUnderline = sFileName.IndexOf('_', i1stUnderline + 1);
                    if (i2ndUnderline != -1)
                    {
                        int i3rdUnderline = sFileName.IndexOf('_', i2ndUnderline + 1);
                        // Without a third underscore, IndexOf returns -1, this check fails and the
                        // fallback stays.
                        if (i2ndUnderline < i3rdUnderline)
                        {
                            string sDt = sFileName.Substring(i2ndUnderline + 1, i3rdUnderline - i2ndUnderline - 1);
                            if (sDt.Length == 8)
                            {
                                // Non-digit text makes Convert.ToInt32 throw, and an out-of-range
                                // month or day makes the DateTime constructor throw.
                                int year = Convert.ToInt32(sDt.Substring(0, 4));
                                int month = Convert.ToInt32(sDt.Substring(4, 2));
                                int day = Convert.ToInt32(sDt.Substring(6, 2));
                                dtRetVal = new DateTime(year, month, day);
                            }
                        }
                    }
                }
            }
            return dtRetVal;
        }
    }
}
