/*
 * Extracts entries from zip archives with SharpZipLib. UnpackZipFile writes every file entry under
 * a target directory. The two by-name methods copy a single entry, matched case-insensitively, to
 * a given path. All of them stream each entry to disk through ExtractFile(ZipFile, ZipEntry,
 * string). UnpackZipFile logs and swallows errors, while the by-name methods let exceptions
 * propagate and close the archive in a finally block.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sydefen.ServiceUtil.Application
{
    public class ZipTools
    {
        public static void UnpackZipFile(string sZipFile, string sExtractToDir)
        {
            // Declared outside the try so finally can close the archive when enumeration or
            // extraction throws; it stays null if opening the archive fails.
            ICSharpCode.SharpZipLib.Zip.ZipFile zipFile = null;
            try
            {
                zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(sZipFile);

                System.Collections.IEnumerator enumerator = zipFile.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ZipEntry zEntry = (ZipEntry)enumerator.Current;

                    if (zEntry.IsDirectory == false) //its a directory, we can ignore it, as we create the needed directory on the fly!
                    {
                        string sFileToExtractTo = Path.Combine(sExtractToDir, zEntry.Name);
                        // Entry names can hold relative segments; with base C:\app, the entry
                        // ../x.dll combines to C:\x.dll, which is not under C:\app\, so it is
                        // skipped.
                        if (IsInsideDirectory(sExtractToDir, sFileToExtractTo) == false)
                        {
                            Sydefen.ServiceUtil.Application.EventLogTrace.Error("Skipping entry outside of extraction folder: " + zEntry.Name);
                            continue;
                        }
                        // Folders come from each file's own path, so archives without explicit
                        // directory entries still extract.
                        string sPathOfFile = Path.GetDirectoryName(sFileToExtractTo);
                        if (Directory.Exists(sPathOfFile) == false)
                        {
                            Directory.CreateDirectory(sPathOfFile);
                        }

                        Sydefen.ServiceUtil.Application.EventLogTrace.Info("Extracting File: " + sFileToExtractTo);

                        ExtractFile(zipFile, zEntry, sFileToExtractTo);
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing entry stops the rest of the archive, and files already written stay
                // on disk.
                Sydefen.ServiceUtil.Application.EventLogTrace.Error(ex.ToString());
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.Close();
                }
            }
        }

        private static bool IsInsideDirectory(string sBaseDir, string sPath)
        {
            // An empty or null base resolves against the current working directory.
            string sFullBase = Path.GetFullPath(string.IsNullOrEmpty(sBaseDir) ? "." : sBaseDir);
            // The trailing separator stops a sibling such as C:\appX from passing as inside
            // C:\app.
            if (sFullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
            {
                sFullBase += Path.DirectorySeparatorChar;
            }
            string sFullPath = Path.GetFullPath(sPath);
            // Case is ignored, as Windows file paths are.
            return sFullPath.StartsWith(sFullBase, StringComparison.OrdinalIgnoreCase);
        }

        public static void ExtractFile(ICSharpCode.SharpZipLib.Zip.ZipFile zf, ZipEntry ze, string sFileToExtractTo)
        {
            Stream zipStream = zf.GetInputStream(ze);

            byte[] buffer = new byte[4096];
            // File.Create overwrites an existing file, and StreamUtils.Copy reuses the 4096-byte
            // buffer for each chunk.
            using (System.IO.FileStream fsOutput = File.Create(sFileToExtractTo))
            {
                StreamUtils.Copy(zipStream, fsOutput, buffer);
            }
        }

        public static void ExtractFile(String sZipFile, String sZipFileEntryName, String sPathFileToExtractTo)
        {
            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(sZipFile);

                System.Collections.IEnumerator enumerator = zipFile.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ZipEntry zipEntry = (ZipEntry)enumerator.Current;
                    // Only the first match is extracted; if no entry matches, the method returns
                    // without writing anything.
                    if (zipEntry.Name.ToLower() == sZipFileEntryName.ToLower())
                    {
                        ExtractFile(zipFile, zipEntry, sPathFileToExtractTo);
                        break;
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.Close();
                    zipFile = null;
                }
            }
        }

        public static Boolean ExtractFileWithPWD(String sZipFile, String sZipFileEntryName, String sPathFileToExtractTo, String sPWD)
        {
            // Stays false when no entry matches; exceptions from opening or reading propagate
            // rather than turning into false.
            Boolean gelungen = false;
            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(sZipFile);
                // Set before any entry is read so GetInputStream can decrypt encrypted entries.
                zipFile.Password = sPWD;
                System.Collections.IEnumerator enumerator = zipFile.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ZipEntry zipEntry = (ZipEntry)enumerator.Current;
                    if (zipEntry.Name.ToLower() == sZipFileEntryName.ToLower())
                    {
                        ExtractFile(zipFile, zipEntry, sPathFileToExtractTo);
                        gelungen = true;
                        break;
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.Close();
                    zipFile = null;
                }
            }
            return gelungen;
        }
    }
}
