using Sydefen.Definitions.Paths;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Files;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace Sydefen.Utils.Files
{
    public class FileFunctions
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FileFunctions() { }

        /// <summary>
        /// Saves the given content in the temp folder and then copies these files to the import folder.
        /// </summary>
        /// <param name="content">String content of the File</param>
        /// <param name="fileName">Filename including Extension</param>
        /// <param name="FormatString">Format of filename</param>
        /// <returns>True - Cpoy Successful, False- Copy Failed</returns>
        public static bool SaveImportedContent(string content, string fileName, string FormatString = "yyyyMMddTHHmmss")
        {
            // The content is written to the temp folder first because CopyImportedFiles needs an
            // existing source file to copy.
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }

                // A file with the same name in the temp folder is overwritten.
                string filepath = Path.Combine(Path.GetTempPath(), fileName);
                File.WriteAllText(filepath, content);

                result = FileFunctions.CopyImportedFiles(filepath, FormatString);
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            return result;
        }

        /// <summary>
        /// Copies the given File to the Import folder within the DBs folder.
        /// A timestamp is attached to the filename to make them unique.
        /// </summary>
        /// <param name="FileName">Source File with path</param>
        /// <param name="FormatString">Timestamp format String to make File unique</param>
        /// <returns>True - Copy successful, False- Copy failed</returns>
        public static bool CopyImportedFiles(string FileName, string FormatString = "yyyyMMddTHHmmss")
        {
            // Any exception in the copy sets the result to false and is traced, not rethrown.
            bool result = true;
            try
            {
                #region prepare validity check
                if (string.IsNullOrEmpty(FileName))
                {
                    return false;
                }

                if (!File.Exists(FileName))
                {
                    return false;
                }
                #endregion

                #region check for import folder
                // The import folder is always under project PRJ0001 of the loaded solution.
                string importFolder = Path.Combine(LoadedSolutionProperties.Singleton.SolutionPath, "PRJ0001", "DBs", "Import");

                if (!Directory.Exists(importFolder))
                {
                    Directory.CreateDirectory(importFolder);
                }
                #endregion

                #region File copy
                string tfilename = Path.GetFileNameWithoutExtension(FileName);
                string extension = Path.GetExtension(FileName);
                string dir = Path.GetDirectoryName(FileName);
                // For example, "data.csv" becomes "data_<timestamp>.csv". With the default format
                // the timestamp has one-second resolution.
                string finalTargetPath = Path.Combine(importFolder, tfilename + "_" + DateTime.Now.ToString(FormatString) + extension);

                // No overwrite is allowed. A second import of the same name within one timestamp
                // step throws, and the method returns false.
                File.Copy(FileName, finalTargetPath);
                #endregion
            }
            catch (Exception ee)
            {
                result = false;
                SimpleTrace.DebugError(ee.ToString());
            }
            return result;
        }

        /// <summary>
        /// copies a directory deep recursively
        /// </summary>
        /// <param name="sourceDir">source directory</param>
        /// <param name="destDir">destination directory</param>
        public static bool DirectoryDeepCopy(string sourceDir, string destDir)
        {
            try
            {
                // Copy directories                    
                foreach (string dirPath in Directory.GetDirectories(sourceDir, "*", SearchOption.AllDirectories))
                {
                    // Replace substitutes every occurrence of the source text in the path, not
                    // only the leading one. Directories are created before files so that every
                    // file has its target folder.
                    Directory.CreateDirectory(dirPath.Replace(sourceDir, destDir));
                }
                // Copy files   
                foreach (string newPath in Directory.GetFiles(sourceDir, "*.*", SearchOption.AllDirectories))
                {
                    // Copies do not overwrite. An existing target file aborts the copy, and files
                    // already copied stay in place.
                    File.Copy(newPath, newPath.Replace(sourceDir, destDir));
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(string.Format("Error creating  backup of given folder. {0}", exc));
                return false;
            }

            return true; ;
        }

        public static bool SafeDirectoryDelete(string deleteDir, bool recursive)
        {
            try
            {
                //Do not delted anything if the directory does not exist
                if(Directory.Exists(deleteDir))
                {
                    // A missing directory counts as success. A non-empty directory with recursive
                    // false throws, and the method returns false.
                    Directory.Delete(deleteDir, recursive);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(string.Format("Error deleting given folder. {0}", exc));
                return false;
            }

            return true; ;
        }

        /// <summary>
        /// Reads the six characters before the first dot as a number. For example, "page000012.xml"
        /// gives 12. Fewer than six characters, no dot, or non-digits give 0.
        /// </summary>
        protected static int ExtractCounter(string sFileName)
        {
            int nCounter = 0;

            int nDotIndex = sFileName.IndexOf(".");
            if (nDotIndex != -1)
            {
                if (nDotIndex >= 6)
                {
                    string sCounter = sFileName.Substring(nDotIndex - 6, 6);
                    try
                    {
                        nCounter = Convert.ToInt32(sCounter);
                    }
                    catch (FormatException)
                    {
                        nCounter = 0;
                    }
                    catch (OverflowException)
                    {
                        nCounter = 0;
                    }
                }
            }
            return nCounter;
        }

        /// <summary>
        /// Removes invalid characters from a given file name.
        /// </summary>
        public static string GetValidFileName(string sFileName)
        {
            // Invalid characters are dropped, not replaced. For example, "a:b?.txt" becomes
            // "ab.txt".
            char[] arrFilename = sFileName.ToCharArray();
            StringBuilder filename = new StringBuilder();

            for (int i = 0; i < arrFilename.Length; ++i)
            {
                if (CharFunctions.ContainsChar(arrFilename[i], Path.GetInvalidFileNameChars()) == false)
                {
                    filename.Append(arrFilename[i]);
                }
            }
            return filename.ToString();
        }

        /// <summary>
        /// Checks if the given filename is a valid filename.
        /// </summary>
        public static bool IsValidFileName(string sFileName)
        {
            bool bReturn = false;
            if (!String.IsNullOrEmpty(sFileName))
            {
                // A null or empty name is never valid.
                bReturn = !CharFunctions.ContainsChar(sFileName, Path.GetInvalidFileNameChars());
            }
            return bReturn;
        }

        /// <summary>
        /// Checks whether the saved binary formatter file is intact or is invalid as a result of a crash while saving it. 
        /// </summary>
        /// <returns>True, if the file is intact, else false</returns>
        public static bool IsBinaryFormatterFileIntact(string sFileName)
        {
            bool bIntact = false;

            FileStream fs = null;
            try
            {
                // An intact file ends with the byte 0x0b. So everything is ok if we can read this byte. 
                fs = new FileStream(sFileName, FileMode.Open);
                // An empty file makes this seek throw. Exceptions are not caught here and reach
                // the caller.
                fs.Seek(-1, SeekOrigin.End);
                int nByte = fs.ReadByte();
                bIntact = (nByte == 0x0b);
            }
            finally { if (fs != null) fs.Close(); }

            return bIntact;
        }

        /// <summary>
        /// Checks whether the saved soap formatter file is intact or is invalid as a result of a crash while saving it. 
        /// </summary>
        /// <returns>True, if the file is intact, else false</returns>
        public static bool IsSOAPFormatterFileIntact(string sFileName)
        {
            bool bIntact = false;

            FileStream fs = null;
            try
            {
                // An intact file ends with the text </SOAP-ENV:Envelope>. So everything is ok if we can read this text. 
                fs = new FileStream(sFileName, FileMode.Open);
                // Reads the 30 bytes that end one byte before the end of the file. The
                // 20-character closing tag still fits when one trailing byte follows it.
                fs.Seek(-31, SeekOrigin.End);

                byte[] buffer = new byte[30];
                fs.Read(buffer, 0, 30);
                string sText = FromUTF8ByteArray(buffer);
                bIntact = (sText.IndexOf("</SOAP-ENV:Envelope>") != -1);
            }
            finally { if (fs != null) fs.Close(); }
            return bIntact;
        }

        private static string FromUTF8ByteArray(byte[] characters)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Makes a backup of the given file only, if the file is intact (0x0b ending).
        /// The file is read-only and not locked after the call. 
        /// </summary>
        public static void BackupBinaryFormatterFile(string sPathFileName)
        {
            try
            {
                // A missing file is not an error. Nothing is copied and nothing is traced.
                if (File.Exists(sPathFileName))
                {
                    // There is already a file we want to overwrite.
                    if (IsBinaryFormatterFileIntact(sPathFileName))
                    {
                        // Make the backup overwriting the old backup
                        File.Copy(sPathFileName, sPathFileName + ".bak", true);
                    }
                    else
                    {
                        SimpleTrace.Warning("No backup was created. File is not intact (0x0B ending): " + sPathFileName);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Generates a unique filename given the directory, file name with extension.
        /// </summary>
        public static string GenerateUniqueFileName(string sPath, string sFilename, string sExtension)
        {
            /// Get a new filename counter in order to generate a unique filename...
            string sFinalFilename = null;
            // The counter is padded to three digits. For example, "log" and ".txt" give
            // "log000.txt", then "log001.txt". From 1000 on it grows to four digits.
            int nCounter = 0;
            // Loops until a free name is found. Nothing is reserved, so the name may be taken
            // before the caller creates the file.
            while (true)
            {
                // Create a filename for this nCounter
                sFinalFilename = sFilename + nCounter.ToString("000") + sExtension;

                // If the file with this filename does not exist we found our unique filename...
                if (!File.Exists(Path.Combine(sPath, sFinalFilename)))
                {
                    break;
                }
                nCounter++;
            }
            return sFinalFilename;
        }

        /// <summary>
        /// Generates a unique filename given the directory and a file name without path but with extension.
        /// </summary>
        public static string GenerateUniqueFileName(string sPath, string sFilename)
        {
            /// Get a new filename counter in order to generate a unique filename...
            string sFinalFilename = null;
            int nCounter = 0;
            while (true)
            {
                // Create a filename for this nCounter
                sFinalFilename = Path.GetFileNameWithoutExtension(sFilename) + nCounter.ToString("000") + Path.GetExtension(sFilename);

                // If the file with this filename does not exist we found our unique filename...
                if (!File.Exists(Path.Combine(sPath, sFinalFilename)))
                {
                    break;
                }
                nCounter++;
            }
            return sFinalFilename;
        }

        /// <summary>
        /// Returns true if the given file size in kilobytes is less.
        /// </summary>
        public static bool CheckFileLength(string sFile, int nMaxSizeInKB)
        {
            bool bReturn = false;

            if (File.Exists(sFile))
            {
                FileInfo fi = new FileInfo(sFile);
                // Integer division rounds down. For example, 2047 bytes counts as 1 KB, so sizes
                // up to nMaxSizeInKB*1024+1023 bytes pass. A missing file returns false.
                if ((fi.Length / 1024) > nMaxSizeInKB)
                {
                    /// The file is too big...
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }

            }
            return bReturn;
        }

        /// <summary>
        /// Searches for the files with the given extension in a given path.  
        /// </summary>
        public static string[] SearchForFiles(string path, string extension, bool fullPath)
        {
            // The extension is used as a search pattern, for example "*.xml". A null or missing
            // path returns an empty array.
            string[] resultfiles = new string[0];
            /// No dir passed, return empty...
            if (path != null)
            {
                /// Validate folder...
                if (Directory.Exists(path))
                {
                    /// Search Directory...
                    string[] files = Directory.GetFiles(path, extension, SearchOption.TopDirectoryOnly);
                    /// Return fullpath...
                    if (fullPath)
                    {
                        return files;
                    }
                    else
                    {
                        /// Copy filenames only...
                        resultfiles = new string[files.Length];
                        for (int iii = 0; iii < files.Length; iii++)
                        {
                            FileInfo fi = new FileInfo(files[iii]);
                            resultfiles[iii] = fi.Name;
                        }
                        return resultfiles;
                    }

                }
            }
            return new string[0];
        }

        /// <summary>
        /// Returns the files located in the given path.
        /// </summary>
        public static StringList GetFilesOfSearchPattern(string sPath, string searchPattern)
        {
            StringList sl = new StringList();

            if (Directory.Exists(sPath))
            {
                foreach (string sFile in Directory.GetFiles(sPath, searchPattern))
                {
                    sl.Add(sFile);
                }
            }

            return sl;
        }

        /// <summary>
        /// Returns the files located in the given path and below.
        /// </summary>
        public static StringList GetFiles(string sPath, StringList slDirsToBeSkipped)
        {
            StringList sl = new StringList();
            if (Directory.Exists(sPath))
            {
                GetFilesEx(sPath, sl, slDirsToBeSkipped);
            }
            return sl;
        }

        /// <summary>
        /// Internal method to collect the files recursively.
        /// </summary>
        private static void GetFilesEx(string sPath, StringList sl, StringList slDirsToBeSkipped)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(sPath);
            // Skipped directories are matched by name alone, at any depth. Subdirectory files are
            // added before the files of the current folder.
            DirectoryInfo[] dirs = dirInfo.GetDirectories();
            foreach (DirectoryInfo subdir in dirs)
            {
                if (!slDirsToBeSkipped.Contains(subdir.Name))
                {
                    GetFilesEx(subdir.FullName, sl, slDirsToBeSkipped);
                }
            }
            FileInfo[] files = dirInfo.GetFiles();
            foreach (FileInfo file in files)
            {
                // Only solution file extensions and three named database files are collected.
                if (FileExtensionsDef.GetSolutionFilesExtension().Contains(file.Extension)
                    || file.Name.Equals("MediaLibrary.EisDB")
                    || file.Name.Equals("RunTimeData.EisDB")
                    || file.Name.Equals("RunTimeConfigData.EisDB")
                    )
                {
                    sl.Add(file.FullName);
                }
            }
        }

        /// <summary>
        /// Copies the given files to the given path. 
        /// </summary>
        /// <param name="sBasePath">The base path of the files. Within the destination Path a corresponding folder structure is created.</param>
        /// <param name="sl">A <c>StringList</c> containing the pathes and file names of the files to be copied. The pathes must start with the base path. </param>
        /// <param name="sDestinationPath">The destination path.</param>
        /// <returns>True, if all files are copied, false once no file could be copied.</returns>
        public static bool CopyFiles(string sBasePath, StringList sl, string sDestinationPath, bool Conversion = false)
        {
            // The result reflects only the last attempted copy. An empty list, or a list with no
            // file under the base path, returns false.
            bool bFileCopyOk = false;

            if (!Directory.Exists(sDestinationPath))
            {
                // Create Destination PathDef
                Directory.CreateDirectory(sDestinationPath);
            }

            foreach (string sFile in sl)
            {
                // Files outside the base path are only warned about and do not change the result.
                if (sFile.StartsWith(sBasePath))
                {
                    // Create directory structure first.
                    string sDestinationPath2Create = GetDestinationPath(sFile, sBasePath, sDestinationPath);
                    if (!Directory.Exists(sDestinationPath2Create))
                    {
                        // Create Destination PathDef
                        Directory.CreateDirectory(sDestinationPath2Create);
                    }

                    // Copy the file to the path if everything exists.
                    bFileCopyOk = CopyFile(sFile, sDestinationPath2Create);
                    // Stops at the first failed copy. Files copied before it remain.
                    if (!bFileCopyOk) // Break if we got a problem...
                    {
                        break;
                    }
                }
                else
                {
                    SimpleTrace.Warning(string.Format("Path: {0} doesnt start with base path: {1}", sFile, sBasePath));
                }
            }
            return bFileCopyOk;
        }

        private static string GetDestinationPath(string sFile, string sBasePath, string sDestinationPath)
        {
            // For example, base "C:\S", file "C:\S\PRJ\a.txt" and destination "D:\B" give
            // "D:\B\PRJ".
            string sPath2Create = sFile.Substring(sBasePath.Length, sFile.Length - sBasePath.Length);
            // The leading separator is removed because Path.Combine would treat a rooted second
            // part as absolute and drop the destination.
            if (sPath2Create.StartsWith(@"\"))
            {
                sPath2Create = sPath2Create.Substring(1, sPath2Create.Length - 1);
            }
            sPath2Create = Path.Combine(sDestinationPath, sPath2Create);
            sPath2Create = Path.GetDirectoryName(sPath2Create);
            return sPath2Create;
        }

        /// <summary>
        /// copies the given file into the destination path, preserving the filename.
        /// </summary>
        public static bool CopyFile(string sFile, string sDestinationPath)
        {
            bool bFileCopyOk = false;
            try
            {
                //Skip WT.Lock file, OS Error: The process cannot access the file, because it is being used by another process.
                if (System.IO.Path.GetFileName(sFile).Equals("WiredTiger.lock"))
                    return true;

                // Existing target files are overwritten.
                File.Copy(sFile, Path.Combine(sDestinationPath, Path.GetFileName(sFile)), true);
                bFileCopyOk = true;
            }
            catch (UnauthorizedAccessException uae)
            {
                SimpleTrace.Error(uae.ToString());
            }
            catch (ArgumentNullException ane)
            {
                SimpleTrace.Error(ane.ToString());
            }
            catch (ArgumentException ae)
            {
                SimpleTrace.Error(ae.ToString());
            }
            catch (PathTooLongException pte)
            {
                SimpleTrace.Error(pte.ToString());
            }
            catch (DirectoryNotFoundException dnfe)
            {
                SimpleTrace.Error(dnfe.ToString());
            }
            catch (FileNotFoundException fnfe)
            {
                SimpleTrace.Error(fnfe.ToString());
            }
            catch (System.IO.IOException iox) // The file to be copied already exists in the destination folder
            {
                SimpleTrace.Error(iox.ToString());
            }
            catch (NotSupportedException nse)
            {
                SimpleTrace.Error(nse.ToString());
            }
            return bFileCopyOk;
        }

        public static StringList GetSolutionFiles(string sSolutionPath)
        {
            StringList sl = new StringList();
            // Folders named "Backup" are excluded at every level.
            sl.Add("Backup");
            return GetFiles(sSolutionPath, sl);
        }

        public static StringList[] GetPageSubDirFiles(string sSolutionPath)
        {
            StringList[] slPages = null;

            DirectoryInfo pdi = new DirectoryInfo(sSolutionPath);
            // slPages is replaced for each PRJ* folder, so the result holds the pages of the last
            // folder enumerated. It is null when there is no PRJ* folder.
            DirectoryInfo[] sdis = pdi.GetDirectories("PRJ*");
            foreach (DirectoryInfo sdi in sdis)
            {
                DirectoryInfo di = new DirectoryInfo(sdi.FullName);
                DirectoryInfo[] dis = di.GetDirectories("PAG*");

                slPages = new StringList[dis.Length];
                for (int i = 0; i < slPages.Length; ++i)
                {
                    slPages[i] = GetPageFiles(dis[i].FullName, dis[i]);
                }
            }

            return slPages;
        }

        private static StringList GetPageFiles(string PagePath, DirectoryInfo di)
        {
            StringList sl = new StringList();
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo file in files)
            {
                sl.Add(file.FullName);
            }
            return sl;
        }

        /// <summary>
        /// delete file
        /// </summary>
        public static bool DeleteFile(string sPath)
        {
            bool fileDeleted = true;

            try
            {
                // File.Delete does not throw for a file that does not exist, so that case returns
                // true.
                File.Delete(sPath);
            }
            catch (ArgumentException exc)
            {
                fileDeleted = false;
                SimpleTrace.Error(string.Format("Error deleting file: {0}. Exception: {1}", sPath, exc));
            }
            catch (DirectoryNotFoundException exc)
            {
                fileDeleted = false;
                SimpleTrace.Error(string.Format("Error deleting file: {0}. Exception: {1}", sPath, exc));
            }
            catch (IOException exc)
            {
                fileDeleted = false;
                SimpleTrace.Error(string.Format("Error deleting file: {0}. Exception: {1}", sPath, exc));
            }
            catch (NotSupportedException exc)
            {
                fileDeleted = false;
                SimpleTrace.Error(string.Format("Error deleting file: {0}. Exception: {1}", sPath, exc));
            }
            catch (UnauthorizedAccessException exc)
            {
                fileDeleted = false;
                SimpleTrace.Error(string.Format("Error deleting file: {0}. Exception: {1}", sPath, exc));
            }
            return fileDeleted;
        }

        /// <summary>
        /// renames a file
        /// </summary>
        /// <param name="sPathFile">current file name with path</param>
        /// <param name="sNewFileName">file name with path that to be renamed</param>
        public static void Rename(string sPathFile, string sNewFileName)
        {
            try
            {
                // Failures are only traced. The caller gets no result and cannot tell whether the
                // rename happened.
                File.Move(sPathFile, sNewFileName);
            }
            catch (ArgumentNullException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
            catch (ArgumentException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
            catch (UnauthorizedAccessException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
            catch (PathTooLongException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
            catch (DirectoryNotFoundException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
            catch (NotSupportedException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
            catch (IOException exc)
            {
                SimpleTrace.Error(string.Format("Error renaming file: '{0}' to '{1}'. Exception: {2}", sPathFile, sNewFileName, exc));
            }
        }

        /// <summary>
        /// copies the given file into the destination path
        /// </summary>
        public static bool CopyFileWithGivenFileName(string sFile, string sDestinationPath, string fileName)
        {
            bool bFileCopyOk = false;
            try
            {
                // Overwrites an existing file of the same name.
                File.Copy(sFile, Path.Combine(sDestinationPath, fileName), true);
                bFileCopyOk = true;
            }
            catch (UnauthorizedAccessException uae)
            {
                SimpleTrace.Error(uae.ToString());
            }
            catch (ArgumentNullException ane)
            {
                SimpleTrace.Error(ane.ToString());
            }
            catch (ArgumentException ae)
            {
                SimpleTrace.Error(ae.ToString());
            }
            catch (PathTooLongException pte)
            {
                SimpleTrace.Error(pte.ToString());
            }
            catch (DirectoryNotFoundException dnfe)
            {
                SimpleTrace.Error(dnfe.ToString());
            }
            catch (FileNotFoundException fnfe)
            {
                SimpleTrace.Error(fnfe.ToString());
            }
            catch (IOException iox) // The file to be copied already exists in the destination folder
            {
                SimpleTrace.Error(iox.ToString());
            }
            catch (NotSupportedException nse)
            {
                SimpleTrace.Error(nse.ToString());
            }
            return bFileCopyOk;
        }

        public static string GetFileNameFromUri(string UriFormatFileName)
        {
            // Expects an absolute URI. A relative string throws UriFormatException, which is not
            // caught here.
            Uri selectedImageUri = new Uri(UriFormatFileName);
            return selectedImageUri.LocalPath;
        }


        /// <summary>
        /// Returns a value that indicates whether the specified file is locked.
        /// </summary>
        /// <param name="filePath">Specifies the path of the file to check.</param>
        /// <returns>true, if file is locked. Otherwise false.</returns>
        public static bool IsFileLocked(string filePath)
        {
            try
            {
                // File.Open with only a mode requests read/write access. A read-only file throws
                // UnauthorizedAccessException, which is not caught.
                using (var stream = File.Open(filePath, FileMode.Open))
                {
                    // The file is unlocked because it has just been opened
                }
            }
            /// IOException, if the file is locked...
            catch (IOException exception)
            {
                // The low 16 bits of the HRESULT hold the Win32 error code. Codes 32 and 33 are
                // the sharing and lock violations. Any other IOException, including a missing
                // file, returns false.
                var errorCode = Marshal.GetHRForException(exception) & ((1 << 16) - 1);
                return errorCode == 32 || errorCode == 33;
            }
            return false;
        }
    }
}
