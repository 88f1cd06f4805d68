/*
 * Wraps SharpZipLib's ZipFile to unpack whole archives, to copy single entries out by name
 * (optionally with a password), and to add files to new or existing archives under several
 * entry-naming schemes. Each method that takes an archive path opens its own ZipFile, does its
 * work and closes it in a finally block, so no archive handle outlives a call. Adding follows the
 * sequence create-or-open, BeginUpdate, Add, CommitUpdate, and entries reach the disk only at
 * CommitUpdate. Extraction routes every entry through ExtractFile(ZipFile, ZipEntry, string),
 * which streams the entry into a new file. CustomStaticDataSource lets an open stream be added in
 * place of a file path.
 */
using System;
using System.Collections;
using System.IO;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Resources;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace Sydefen.Utils.ZipTools
{
    public class ZipTools
    {       
        /// <summary>
        /// Extracts every file entry beneath sExtractToDir and recreates subfolders from the entry
        /// names. Directory entries are skipped because each file's folder is created when that
        /// file is written. Errors are traced and swallowed, so the caller gets no exception and
        /// may be left with a partial extraction.
        /// </summary>
        public static void UnpackZipFile(string sZipFile, string sExtractToDir)
        {
            ZipFile zf = null;
            try
            {
                zf = new ZipFile(sZipFile);
                IEnumerator enumerator = zf.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ZipEntry zfsEntry = (ZipEntry)enumerator.Current;
                    if (zfsEntry.IsDirectory)
                    {
                        continue;
                    }
                    string sFileToExtractTo = Path.Combine(sExtractToDir, zfsEntry.Name);
                    // An entry name such as "../x.txt" combines into a path outside the target
                    // folder, so that entry is skipped with a warning and nothing is written for
                    // it.
                    if (!IsPathInsideDirectory(sFileToExtractTo, sExtractToDir))
                    {
                        SimpleTrace.Warning("Skipping zip entry outside of target directory: " + zfsEntry.Name);
                        continue;
                    }
                    string sDir = Path.GetDirectoryName(sFileToExtractTo);
                    if (!Directory.Exists(sDir))
                    {
                        Directory.CreateDirectory(sDir);
                    }

                    ExtractFile(zf, zfsEntry, sFileToExtractTo);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (zf != null)
                {
                    // Close runs in finally, so the archive file is released even when an entry
                    // fails part way.
                    zf.Close();
                }
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and tests for a case-insensitive prefix match. A
        /// null or empty base falls back to the current directory. The trailing separator stops
        /// sibling folders from matching: with base "C:\out", the path "C:\output\a.txt" is tested
        /// against "C:\out\" and fails.
        /// </summary>
        private static bool IsPathInsideDirectory(string sPath, string sBaseDir)
        {
            string sFullBase = Path.GetFullPath(string.IsNullOrEmpty(sBaseDir) ? "." : sBaseDir);
            if (!sFullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !sFullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                sFullBase += Path.DirectorySeparatorChar;
            }
            string sFullPath = Path.GetFullPath(sPath);
            return sFullPath.StartsWith(sFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies one entry's decompressed content into sFileToExtractTo, replacing any existing
        /// file. The target folder must already exist, and zf belongs to the caller and must stay
        /// open until the copy finishes.
        /// </summary>
        public static void ExtractFile(ZipFile zf, ZipEntry ze, string sFileToExtractTo)
        {         
            Stream zipStream = zf.GetInputStream(ze);
            byte[] buf = new byte[4096];
            using (FileStream streamWriter = File.Create(sFileToExtractTo))
            {
                // StreamUtils.Copy moves the data through buf in chunks of up to 4096 bytes until
                // the entry stream is exhausted.
                StreamUtils.Copy(zipStream, streamWriter, buf);
            }          
        }

        /// <summary>
        /// Extracts the first entry whose full name equals sZipFileEntryName with case ignored
        /// through ToLower on both sides, so "Data/File.XML" matches "data/file.xml" but a bare
        /// "File.XML" does not. When no entry matches, nothing is written and no error is raised.
        /// Exceptions from opening or copying reach the caller, and the archive is closed either
        /// way.
        /// </summary>
        public static void ExtractFile(string sZipFile, string sZipFileEntryName, string sPathFileToExtractTo)
        {
            ZipFile zf = null;
            try
            {
                zf = new ZipFile(sZipFile);
                IEnumerator enumerator = zf.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ZipEntry zfsEntry = (ZipEntry)enumerator.Current;
                    if (zfsEntry.Name.ToLower() == sZipFileEntryName.ToLower())
                    {
                        ExtractFile(zf, zfsEntry, sPathFileToExtractTo);
                        break;
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }
        }

        /// <summary>
        /// Performs the same lookup as ExtractFile by entry name. Returns true only when a matching
        /// entry was found and copied, and false when none matched.
        /// </summary>
        public static bool ExtractFileWithPWD(string sZipFile, string sZipFileEntryName, string sPathFileToExtractTo, string sPWD)
        {
            bool bRet = false;
            ZipFile zf = null;
            try
            {
                zf = new ZipFile(sZipFile);
                // The password is set before any entry stream is opened, so the copy of an
                // encrypted entry can be decrypted.
                zf.Password = sPWD;
                IEnumerator enumerator = zf.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ZipEntry zfsEntry = (ZipEntry)enumerator.Current;
                    if (zfsEntry.Name.ToLower() == sZipFileEntryName.ToLower())
                    {
                        ExtractFile(zf, zfsEntry, sPathFileToExtractTo);
                        bRet = true;
                        break;
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Adds sFileToAdd to sArchive, creating the archive when it does not exist, and encrypts
        /// the new entry with the resource string as password. Passing only a path leaves the entry
        /// name to the library's default name transform. When the source file is missing, only a
        /// warning is traced and the archive is not opened.
        /// </summary>
        private static void AddFileToSydefenArchive(string sArchive, string sFileToAdd)
        {
            ZipFile zf = null;          
            try
            {
                if (File.Exists(sFileToAdd))
                {
                    if (!File.Exists(sArchive))
                    {
                        // Create a new archive if none exists.
                        zf = ZipFile.Create(sArchive);
                    }
                    else
                    {
                        // Otherwise open the existing archive.
                        zf = new ZipFile(sArchive);
                    }                    
                    // Add is only valid between BeginUpdate and CommitUpdate.
                    zf.BeginUpdate();
                    zf.Password = IDEFrontendRes.SYDEFEN_EXPORT_PREFIX; // Set the password to be used for encrypting new entries.
                    zf.Add(sFileToAdd);
                    zf.CommitUpdate();                  
                }
                else
                {
                    SimpleTrace.Warning("Couldnt find file: " + sFileToAdd);
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }               
        }

        /// <summary>
        /// Stores the file under sDestDir and drops the source's own folders. For sFileToAdd
        /// "C:\work\a.txt" and sDestDir "cfg" the entry is "cfg\a.txt", and with sZipEntryFileName
        /// "sub\b.txt" it becomes "cfg\b.txt". No password is set here. Errors are traced and
        /// rethrown.
        /// </summary>
        public static void AddFileToSydefenArchiveWithoutDirectory(string sArchive, string sFileToAdd, string sDestDir, string sZipEntryFileName = "")
        {
            ZipFile zf = null;
            try
            {
                if (File.Exists(sFileToAdd))
                {
                    if (!File.Exists(sArchive))
                    {
                        // Create a new archive if none exists.
                        zf = ZipFile.Create(sArchive);
                    }
                    else
                    {
                        // Otherwise open the existing archive.
                        zf = new ZipFile(sArchive);
                    }

                    zf.BeginUpdate();
                    string sPathInArchive = string.Empty;
                    if (!string.IsNullOrEmpty(sZipEntryFileName))
                    { 
                        // Only the file-name part of sZipEntryFileName is used, so any folders in
                        // it are dropped.
                        sPathInArchive = Path.Combine(sDestDir, Path.GetFileName(sZipEntryFileName));
                    }
                    else
                    {
                        sPathInArchive = Path.Combine(sDestDir, Path.GetFileName(sFileToAdd));
                    }
                      
                    zf.Add(sFileToAdd, sPathInArchive);
                    zf.CommitUpdate();
                }
                else
                {
                    SimpleTrace.Warning("Couldnt find file: " + sFileToAdd);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                throw;
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }
        }

        /// <summary>
        /// Names the entry by the tail of sFileToAdd that starts at the first occurrence of
        /// sDestDirName. For example, "C:\proj\Export\x\y.dat" with "Export" gives
        /// "Export\x\y.dat". When the name is not found, sPathInArchive stays empty and is passed
        /// on unchanged. Exceptions propagate without being traced.
        /// </summary>
        public static void AddFileToSydefenArchiveWithDestDirectoryName(string sArchive, string sFileToAdd, string sDestDirName)
        {
            ZipFile zf = null;
            try
            {
                if (File.Exists(sFileToAdd))
                {
                    if (!File.Exists(sArchive))
                    {
                        // Create a new archive if none exists.
                        zf = ZipFile.Create(sArchive);
                    }
                    else
                    {
                        // Otherwise open the existing archive.
                        zf = new ZipFile(sArchive);
                    }
                    zf.BeginUpdate();
                    zf.Password = IDEFrontendRes.SYDEFEN_EXPORT_PREFIX; // Set the password to be used for encrypting new entries.
                    string sPathInArchive = string.Empty;
                    // IndexOf here is a case-sensitive search that can also match inside a longer
                    // folder or file name.
                    int iStartIndex = sFileToAdd.IndexOf(sDestDirName);
                    if (iStartIndex != -1)
                    { 
                        sPathInArchive = sFileToAdd.Substring(iStartIndex, sFileToAdd.Length - iStartIndex);
                    }
                    zf.Add(sFileToAdd, sPathInArchive);
                    zf.CommitUpdate();
                }
                else
                {
                    SimpleTrace.Warning("Couldnt find file: " + sFileToAdd);
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }
        }

        /// <summary>
        /// Adds the file through a stream data source with Deflate compression. The entry is named
        /// by the file's absolute path with the workingFolder text removed, so "C:\work\db\a.bak"
        /// with "C:\work" gives "\db\a.bak". The file is opened read-only and stays readable by
        /// others while it is open. Errors are traced and rethrown.
        /// </summary>
        public static void AddFileToBackupZipContainer(string sArchive, string sFileToAdd, string workingFolder)
        {
            ZipFile zf = null;
            try
            {
                if (File.Exists(sFileToAdd))
                {
                    if (!File.Exists(sArchive))
                    {
                        // Create a new archive if none exists.
                        zf = ZipFile.Create(sArchive);
                    }
                    else
                    {
                        // Otherwise open the existing archive.
                        zf = new ZipFile(sArchive);
                    }
                    zf.BeginUpdate();

                    string pathInArchive = Path.GetFullPath(sFileToAdd);
                    pathInArchive = pathInArchive.Replace(workingFolder, string.Empty);
                    // CommitUpdate runs inside the using block because the entry's data is read
                    // from this stream when the update is committed.
                    using (FileStream streamWriter = File.Open(sFileToAdd, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        CustomStaticDataSource sds = new CustomStaticDataSource();
                        sds.SetStream(streamWriter);
                        pathInArchive = pathInArchive.Replace(workingFolder, string.Empty);
                        // The last argument marks the entry name as Unicode text.
                        zf.Add(sds, pathInArchive, CompressionMethod.Deflated, true);
                        zf.CommitUpdate();
                    }
                }
                else
                {
                    SimpleTrace.Warning("Couldnt find file: " + sFileToAdd);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                throw;
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }
        }

        /// <summary>
        /// Adds every listed file that exists to zfi.ZipContainerFile and skips missing ones
        /// silently. Each entry is named by its absolute path with the zfi.SolutionPath text
        /// removed. All entries are written by the single CommitUpdate after the loop.
        /// </summary>
        public static void ZipSolution(ZipFilesInfo zfi)
        {
            ZipFile zf = null;
            try
            {
                StringList files = zfi.Files;
                string sArchive = zfi.ZipContainerFile;
                string sSolutionPath = zfi.SolutionPath;
                if (!File.Exists(sArchive))
                {
                    // Create a new archive if none exists.
                    zf = ZipFile.Create(sArchive);
                }
                else
                {
                    // Otherwise open the existing archive.
                    zf = new ZipFile(sArchive);
                }
                zf.BeginUpdate();
                foreach (string sFileToAdd in files)
                { 
                    if (File.Exists(sFileToAdd))
                    {
                        string pathInArchive = Path.GetFullPath(sFileToAdd);
                        // Replace removes every occurrence and is case-sensitive, so a path whose
                        // casing differs from SolutionPath keeps its full absolute form as the
                        // entry name.
                        pathInArchive = pathInArchive.Replace(zfi.SolutionPath, string.Empty);
                        zf.Add(sFileToAdd, pathInArchive);
                    }                    
                }
                zf.CommitUpdate();
                
            }
            catch (Exception ex)
            {
                // Failures are traced at debug level and passed on to the caller; the update may be left uncommitted.
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
                throw;
            }
            finally
            {
                if (zf != null)
                {
                    zf.Close();
                    zf = null;
                }
            }
        }
    }

    /// <summary>
    /// Adapts an open stream to IStaticDataSource so that ZipFile.Add can obtain the entry's data
    /// through GetSource. It holds the stream without disposing it, and the caller closes it.
    /// </summary>
    public class CustomStaticDataSource : IStaticDataSource
    {
        private Stream _stream;
        // Implement method from IStaticDataSource
        public Stream GetSource()
        {
            return _stream;
        }
        // Call this to provide the file to add to the Zip
        public void SetStream(Stream inputStream)
        {
            _stream = inputStream;
            // Rewinds so the entry gets the whole stream from the start. The stream must be
            // seekable, or setting Position throws NotSupportedException.
            _stream.Position = 0;
        }
    }
}
