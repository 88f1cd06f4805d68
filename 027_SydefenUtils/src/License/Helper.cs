/*
 * Keeps three license files in the application's base directory refreshed from a web server, at
 * most about once per day. Check is the periodic entry point: it remembers, for the life of the
 * process, a reference time of 05:00 on some day, and calls Download once more than a day has
 * passed since then. Download chooses the target folder, DownloadLicenceFiles fetches each file
 * from a primary address and then a mirror, and DownloadHttp replaces one file while keeping a
 * .bak copy so that a failed transfer leaves the previous file in place.
 */
using System;
using Sydefen.Definitions;
using System.Windows;
using System.Security.Cryptography;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Sydefen.Utils.License
{
     public class Helper
    {
        /// <summary>
        /// Reference time for the daily refresh; DateTime.MinValue means Check has not run yet in
        /// this process.
        /// </summary>
        static DateTime Last = DateTime.MinValue;
        public static void Check()
        {
            try
            {
                // On the first call the reference is set to 05:00 today with no download, so the
                // first refresh waits for the next day.
                if(Last == DateTime.MinValue)
                {
                    Last = (DateTime.Now.Date).AddHours(5);
                }

                // Example: with Last at Monday 05:00, a call on Tuesday at 06:00 gives about 1.04
                // days and downloads, while Tuesday at 04:59 gives under one day and waits.
                if ((DateTime.Now - Last).TotalDays > 1)
                {
                    Last = (DateTime.Now.Date).AddHours(5);
                    // Last is reset before downloading, so a failed download is not retried until
                    // the next day, and the result of Download is ignored here.
                    Download();
                }
            }
            catch
            {
            }
        }
        public static bool Download()
        {
            bool success = true;
            // The files are stored directly under the base directory, so this path is joined to
            // the file name by plain concatenation.
            string InstallDir = AppDomain.CurrentDomain.BaseDirectory;
            if (string.IsNullOrEmpty(InstallDir))
            {
                return false;
            }

            try
            {
                // Any exception escaping the download chain is logged and reported as false.
                success = DownloadLicenceFiles(InstallDir);
            }
            catch (Exception ex)
            {
                success = false;
                SimpleTrace.Error(ex.Message);
            }
            return success;
        }

        private static bool DownloadLicenceFiles(String InstallDir)
        {
            bool success = true;

            try
            {
                // Each of the three files is tried first at the primary address and then at the
                // mirror; a file missing from both makes the result false, but the remaining files
                // are still attempted.
                bool res = DownloadHttp("http://www.update-primary.example/download/online-update3/", "Sydefen3.EisD", string.Format("{0}{1}", InstallDir, "Sydefen3.EisD"));
                if (res == false)
                {
                    res = DownloadHttp("http://update-mirror.example/online-update3/", "Sydefen3.EisD", string.Format("{0}{1}", InstallDir, "Sydefen3.EisD"));
                    if (res == false)
                    {
                        success = false;
                    }
                }

                res = DownloadHttp("http://www.update-primary.example/download/online-update3/", "Sydefen3.EisH", string.Format("{0}{1}", InstallDir, "Sydefen3.EisH"));
                if (res == false)
                {
                    res = DownloadHttp("http://update-mirror.example/online-update3/", "Sydefen3.EisH", string.Format("{0}{1}", InstallDir, "Sydefen3.EisH"));
                    if (res == false)
                    {
                        success = false;
                    }
                }

                res = DownloadHttp("http://www.update-primary.example/download/online-update3/", "Sydefen3.EisW", string.Format("{0}{1}", InstallDir, "Sydefen3.EisW"));
                if (res == false)
                {
                    res = DownloadHttp("http://update-mirror.example/online-update3/", "Sydefen3.EisW", string.Format("{0}{1}", InstallDir, "Sydefen3.EisW"));
                    if (res == false)
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
                success = false;
            }

            return success;
        }

        private static bool DownloadHttp(string address, string fileName, string PathToStore)
        {
            bool success = true;
            // The backup is named after the file plus .bak and placed in the same folder as the
            // target.
            string disabledFileName = string.Format("{0}.bak", Path.GetFileName(fileName));
            string path = Path.GetDirectoryName(PathToStore);

            string disabledFilePath = Path.Combine(path, disabledFileName);
            System.Net.WebClient client = new System.Net.WebClient();

            try
            {
                string url = string.Format("{0}{1}", address, fileName);

                // The current file is moved aside before downloading so that it can be restored if
                // the new copy does not arrive.
                if (File.Exists(PathToStore))
                {
                    File.Move(PathToStore, disabledFilePath);
                }

                // The URL is the base address plus the file name, so each address must end with a
                // slash.
                client.DownloadFile(url, PathToStore);

            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }

                // No new file arrived, so the backup, if any, is moved back to its original name.
                if (File.Exists(PathToStore) == false)
                {
                    if (File.Exists(disabledFilePath))
                    {
                        File.Move(disabledFilePath, PathToStore);
                    }
                }
                else
                {
                    // A file is present at the target, so the backup is no longer needed and is
                    // deleted.
                    if (File.Exists(disabledFilePath))
                    {
                        File.Delete(disabledFilePath);
                    }
                }
            }

            return success;
        }
    }
}
