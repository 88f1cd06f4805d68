/*
 * Reports the executing assembly's version and checks a version file on an update server for a
 * newer one. CheckForUpdate asks the primary server first and uses the mirror only when that
 * request fails. It then compares the two versions. GetCurrentVersionInfo does the download and
 * parses version and file lines out of the text.
 */
using System.Net;
using System.Reflection;

namespace Sydefen.ComponentProvider.Components.SystemInfo
{
    internal static class SydefenVersionHelper
    {
        public static string GetCurrentVersion()
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Version version = assembly.GetName().Version;
            return version.ToString();
        }
        /// <summary>
        /// Returns true only when the server version is strictly greater than the current one. If
        /// both servers fail, serverVersion stays empty and the result is false.
        /// </summary>
        public static bool CheckForUpdate(out string serverVersion)
        {

            bool IsUpdateAvailable = false;
            serverVersion = "";
            string filename = string.Empty;

            if (GetCurrentVersionInfo("http://www.updates.example/download/online-update3/", "current_version.txt", ref serverVersion, ref filename) == false)
            {
                var r = GetCurrentVersionInfo("http://mirror.example/online-update3/", "current_version.txt", ref serverVersion, ref filename);
                if (r == true)
                {
                    System.Version cur = new System.Version(GetCurrentVersion());
                    // The server string must be a version that System.Version can parse; anything
                    // else throws out of this method.
                    System.Version server = new System.Version(serverVersion);
                    if (cur.CompareTo(server) < 0)
                    {
                        IsUpdateAvailable = true;
                    }
                }
            }
            else
            {
                System.Version cur = new System.Version(GetCurrentVersion());
                System.Version server = new System.Version(serverVersion);
                if (cur.CompareTo(server) < 0)
                {
                    IsUpdateAvailable = true;
                }
            }

            return IsUpdateAvailable;
        }

        /// <summary>
        /// Downloads url plus file name, decodes it as code page 1252 and splits on CR and LF, so
        /// CRLF text also yields empty lines. Any exception makes the method return false, and
        /// values already written through the ref arguments remain.
        /// </summary>
        private static bool GetCurrentVersionInfo(string url, string versionInfoFile, ref string version, ref string filename)
        {
            bool result = true;


            byte[] downloaded_data = new byte[0];
            System.Net.WebClient client = new System.Net.WebClient();
            try
            {
                System.Uri uri = new System.Uri($"{url}{versionInfoFile}");
                using (var ms = new System.IO.MemoryStream(client.DownloadData(uri)))
                {
                    downloaded_data = ms.ToArray();
                }

                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(1252);
                string content = encoding.GetString(downloaded_data);
                string[] parts = content.Split(System.Environment.NewLine.ToCharArray());
                foreach (string p in parts)
                {
                    if (p.ToLower().Contains("version"))
                    {
                        version = p.Split(new char[] { ':' })[1];
                    }
                    else if (p.ToLower().Contains("file"))
                    {
                        filename = p.Split(new char[] { ':' })[1];
                    }
                }

            }
            catch
            {
                result = false;
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }
            }

            return result;
        }


    }
}
