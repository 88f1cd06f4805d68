/*
 * Static helpers for Windows-style path strings: detecting and spelling out German umlauts,
 * testing or stripping characters forbidden in names, collapsing "dir\..\" segments, cutting a
 * path to its parent and building numbered folder names. GetUniqueAndValidPathName combines the
 * name filter with a probe of the file system. GetSydefenPagePath nests the PRJ and PAG folder
 * names from PathNameGenerator under a solution folder. Apart from GetUniqueAndValidPathName and
 * CopyExports, the helpers only inspect text and never touch the disk.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.AccessControl;
using System.Data.OleDb;
using Sydefen.Resources.General;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Utils.ObjectCreation;

namespace Sydefen.Utils.Paths {
    /// <summary>
    /// Summary description for PathFunctions.
    /// </summary>
    public class PathFunctions {
        /// <summary>
        /// Check, if Source contains German Umlauts
        /// </summary>
        /// <param name="sPath">Text to proof</param>
        /// <returns>true, if source contains Ä/ä, Ö/ö, Ü/ü or ß.</returns>
        public static bool HasGermanUmlaut(string sPath) {
            // A null path gives false; otherwise any one of the seven characters is enough.
            return ((sPath != null) && (sPath.Contains("Ä") || sPath.Contains("ä")
                                        || sPath.Contains("Ü") || sPath.Contains("ü")
                                        || sPath.Contains("Ö") || sPath.Contains("ö")
                                        || sPath.Contains("ß")));
        }
        /// <summary>
        /// Replace all German Umlauts (Ä/ä, Ü/ü, Ö/ö) with a common substitution (Ae/ae, Ue/ue, Oe/oe, ss)
        /// </summary>
        /// <param name="input">Text to proof</param>
        /// <returns>The converted string</returns>
        public static string ReplaceGermanSpecialChars(string input) {
            // conv starts as the input, so if Replace throws, the input comes back unchanged. A
            // null input throws inside the try, is logged, and null is returned.
            String conv = input;
            try {
                conv = input.Replace("Ä", "Ae")
                    .Replace("ä", "ae")
                    .Replace("Ü", "Ue")
                    .Replace("ü", "ue")
                    .Replace("Ö", "Oe")
                    .Replace("ö", "oe")
                    .Replace("ß", "ss");
            }
            catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
            }
            return conv;
        }
        /// <summary>
        /// Determines the unique and valid path name.
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sBaseName">Name of the s base.</param>
        /// <returns></returns>
        public static string GetUniqueAndValidPathName(string sPath, string sBaseName) {
            
            // Strips forbidden characters from the base name, then appends a counter of at least
            // three digits starting at 001 until no such folder exists under sPath. For example,
            // "My Proj" gives "My Proj001", or "My Proj002" if "My Proj001" is taken. Past 999 the
            // counter simply grows to four digits. Only the name is returned, not the combined
            // path.
            var i = 0;
            DirectoryInfo di = new DirectoryInfo(sPath);
            var Base = GetValidDirectoryName(sBaseName);
            var exists = true;
            while (exists) {
                i++;
                var dirName = Base + i.ToString("000");
                // Check if Project exists
                exists = (System.IO.Directory.Exists(Path.Combine(sPath, dirName)));
            }
            return Base + i.ToString("000");

        }

        /// <summary>
        /// Check the path file.
        /// </summary>
        /// <param name="sPathFile">The path file.</param>
        /// <returns></returns>
        public static bool IsValidPathFile(string sPathFile) {
            // A null or empty string is invalid. The file name part is checked against the
            // file-name character set and the folder part against the path character set, and the
            // folder check runs only if the name passed.
            var valid = false;
            if (!String.IsNullOrEmpty(sPathFile)) {
                var filename = Path.GetFileName(sPathFile);
                var directory = Path.GetDirectoryName(sPathFile);
                valid = (!CharFunctions.ContainsChar(filename, Path.GetInvalidFileNameChars()));
                if (valid) {
                    valid = (!CharFunctions.ContainsChar(directory, Path.GetInvalidPathChars()));
                }
            }
            return valid;
        }
        static public bool IsValidPath(string sPath) {
            var valid = false;
            // Checks only for characters in the platform's invalid path set; it does not look at
            // structure or existence.
            if (!String.IsNullOrEmpty(sPath)) {
                valid = (!CharFunctions.ContainsChar(sPath, Path.GetInvalidPathChars()));
            }
            return valid;
        }

        static public bool IsValidPathV1(string sPath) {
            // Requires a drive letter or a leading backslash, then one or more segments that each
            // start with a backslash followed by a character that is neither a backslash nor a
            // space, then a closing backslash. So "C:\Data\" matches but "C:\Data" does not. A
            // null argument makes IsMatch throw ArgumentNullException.
            string pattern = @"^((([a-zA-Z]:)|(\\))(((\\{1})[^\\ ]([^/:*?””|\\]*))+)[\\])$";
            System.Text.RegularExpressions.Regex regExp = new System.Text.RegularExpressions.Regex(pattern);
            return regExp.IsMatch(sPath);
        }
        private static bool IsSpecialCharacterForPath(char c) {
            // the following characters are treated as special here:
            // * ? " < > |
            bool bSpecialCharacter = false;
            switch (c) {
                // The backslash falls through with the flag still false, so separators are not
                // counted as special here, unlike in IsSpecialCharacterForDirectoryName.
                case '\\':
                    // Do nothing here !
                    break;

                case '*':
                case '?':
                case '"':
                case '<':
                case '>':
                case '|':
                    bSpecialCharacter = true;
                    break;
            }
            return bSpecialCharacter;
        }
        private static bool IsValidDirectoryName(string sDirectoryName) {
            bool bValid = false;
            // A null or empty name is invalid; otherwise the loop stops at the first forbidden
            // character.
            if ((sDirectoryName != null) && (sDirectoryName != string.Empty)) {
                int i = 0;
                bValid = true;
                while ((bValid) && (i < sDirectoryName.Length)) {
                    if (IsSpecialCharacterForDirectoryName(sDirectoryName[i])) {
                        bValid = false;
                    }
                    i++;
                }

            }
            return bValid;
        }


        public static bool IsSpecialCharacterForDirectoryNameV1(char c) {
            // Uses the platform's invalid path characters instead of the fixed list below.
            return CharFunctions.ContainsChar(c, Path.GetInvalidPathChars());
        }

        public static bool IsSpecialCharacterForDirectoryName(char c) {
            // the following characters are not allowed within a pathname:
            // \ / * : ? " < > |
            return ((c == '\\') || (c == '/') || (c == '*') || (c == ':') || (c == '?') || (c == '"') || (c == '<') || (c == '>') || (c == '|'));
        }

        public static string GetValidDirectoryName(string sPathName) {
            // Trimming happens before filtering, so whitespace left at the ends after characters
            // are removed stays. For example, " a:b " becomes "ab", and "a *" becomes "a " with
            // its trailing space. A name made only of forbidden characters becomes an empty
            // string, and null throws.
            char[] chars = sPathName.Trim().ToCharArray();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < chars.Length; i++) {
                if (!IsSpecialCharacterForDirectoryName(chars[i])) {
                    sb.Append(chars[i]);
                }
            }
            return sb.ToString();
        }

        // Remove relative subfoder elements from path string
        public static void ConvertRelativeToAbsolutePath(ref string sRelativePath) {
            // Each pass replaces every "\segment\..\" with a single backslash, where the segment
            // is not "." or "..". For example, "C:\a\b\..\..\c" becomes "C:\a\..\c" and then
            // "C:\c". The loop ends when no replacement happens, such as for a leading "..\" with
            // no named folder before it. Only backslash separators are handled, and the string is
            // never made absolute.
            if (sRelativePath.IndexOf("..\\") >= 0) {
                while (sRelativePath.IndexOf("..\\") >= 0) {
                    Regex re = new Regex(@"\\(?!\.{1,2}\\)[^\\]+\\\.\.\\");
                    string ret = re.Replace(sRelativePath, @"\");
                    if (ret != sRelativePath) {
                        // a point was replaced
                        sRelativePath = ret;
                    } else {
                        // no replacement was made, so something was wrong
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops one trailing backslash, then everything from the last backslash on. For example,
        /// "C:\a\b\" becomes "C:\a", and "C:\a" becomes "C:". Text without a backslash, as well as
        /// null or empty input, comes back unchanged.
        /// </summary>
        public static string GetBaseDirectory(string sPath) {
            string sBaseDir = sPath;
            if (!string.IsNullOrEmpty(sBaseDir)) {
                // see whether we have a trailing directory separator character
                // if yes, remove it first
                if (sBaseDir.EndsWith("\\")) {
                    sBaseDir = sBaseDir.Substring(0, sBaseDir.Length - 1);
                }
                // find last backslash
                int pos = sBaseDir.LastIndexOf('\\');
                if (pos != -1) {
                    sBaseDir = sBaseDir.Substring(0, pos);
                }
            }
            return sBaseDir;
        }

        public static string GetSydefenPagePath(string sSolutionPath, PPCID PageID) {
            // With a project number of 3 and a page number of 12, the result is
            // sSolutionPath\PRJ0003\PAG0012.
            string sdirProject = System.IO.Path.Combine((PathNameGenerator.GetProjectDirName(PageID.ToProjID())), PathNameGenerator.GetPageDirName(PageID));
            string sdirPage = System.IO.Path.Combine(sSolutionPath, sdirProject);
            return sdirPage;
        }


        public static void CopyExports() {
            try {
                // Moves, rather than copies, every file under the personal export folder to the
                // same relative place under the common folder, by replacing the source root in
                // each path with the destination root. The destination root is created even when
                // the source is missing. Files already present at the destination are left where
                // they are. Any exception is logged and ends the loop, so later files stay
                // unmoved.
                string PersonalPath = Sydefen.Definitions.Paths.PathDef.CompanyPersonalExportPath;
                string AllUserPath = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath;
                // create destination path if not existing
                if (!Directory.Exists(AllUserPath))
                    Directory.CreateDirectory(AllUserPath);
                // copy only if source path exisits
                if (!Directory.Exists(PersonalPath))
                    return;
                string[] files = Directory.GetFiles(@PersonalPath, "*.*", SearchOption.AllDirectories);
                foreach (var file in files) {
                    var dest = file.Replace(PersonalPath, AllUserPath);
                    if (!File.Exists(dest)) {
                        // create directory if not exists
                        var dir = Path.GetDirectoryName(dest);
                        if (!Directory.Exists(dir))
                            Directory.CreateDirectory(dir);
                        // Move the file
                        File.Move(file, dest);

                    }

                }

            }
            catch (Exception ex) {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
    public class PathNameGenerator {

        public static string GetProjectDirName(PPCID ProjID) {
            // The "0000" format pads to at least four digits, so project 7 becomes "PRJ0007" and
            // 12345 stays five digits.
            return ("PRJ" + ProjID.ProjID.ToString("0000"));
        }

        public static string GetPageDirName(PPCID PageID) {
            return ("PAG" + PageID.PageID.ToString("0000"));
        }

        public static string GetBackupDirName(string sSolutionName, int nSolutionVersion, int nProgramVersion) {
            // With solution version 3 and program version 4 the name is "V3_TO_V4".
            return ("V" + nSolutionVersion.ToString() + "_TO_V" + nProgramVersion.ToString());
        }

        public static string GetBackupDirName_V3_0_To_V4_0(string sSolutionName, int nSolutionVersion, int nProgramVersion) {
            // Returns the same fixed name whatever the arguments are.
            return (string.Format("Sydefen SCADA 3.0 Backup"));
        }

        public static string GetProjectDBPathName() {
            return ("DBs");
        }



    }

}
