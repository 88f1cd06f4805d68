/*
 * Uploads a local file by HTTP multipart POST or through an FtpClient, and reports the public URL
 * the file should appear under. Both methods catch every exception and turn it into a false
 * result, with a prefixed message in error. Both build url from their inputs whether or not the
 * upload succeeded.
 */
using Sydefen.Utils.FTP;
using System;
using System.Collections.Specialized;
using System.Threading;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    public static class UploadHelper
    {
        public static bool UploadFileHttp(string localFilename, string remoteFilename, string componentType, out string url,
            out string error, string subfolder = "", string contentType = "image/png")
        {
            bool success = true;
            error = "";
            url = "";

            try
            {
                UploadFile[] files = new UploadFile[]
                {
                    new UploadFile{
                        Name = componentType,
                        Filename = remoteFilename,
                        ContentType = contentType,
                        Stream = null }
                };

                string uploadAddress = "https://uploads.example/scripte/upload.php";
                NameValueCollection nvc = new NameValueCollection
                {
                    { "subfolder:" , subfolder }
                };

                HttpPostUploadFiles hpuf = new HttpPostUploadFiles(uploadAddress, files, nvc);
                var result = hpuf.DoUploadAndWait(localFilename);

                string sub = subfolder != "" ? subfolder + "/" : "";
                url = "https://uploads.example/" + componentType + "/" + sub + remoteFilename;

                success = result == "SUCCEEDED";
                if (!success)
                {
                    error = "UploadFileHttp() Error: " + result;
                }
            }
            catch (Exception ex)
            {
                error = "UploadFileHttp() Exception: " + ex.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// userDefinedSubFolder replaces remotePath and userDefinedUrlBase replaces the default URL
        /// prefix. With useTimestampInFile, every .png in the name becomes _yyyyMMdd_HHmmss.png in
        /// local time, so chart.png becomes chart_ followed by the stamp and .png; names with other
        /// extensions stay unchanged.
        /// </summary>
        public static bool UploadFileFtp(FtpClient ftpClient, string localFilename, string remoteFilename, string remotePath, string urlSubfolder, int uploadDelay,
            out string url, out string error, string userDefinedSubFolder = null, string userDefinedUrlBase = null, bool useTimestampInFile = false)
        {
            bool success = true;
            url = "";
            try
            {
                if (ftpClient == null)
                {
                    error = "FTP client object is null.";
                    return false;
                }

                if (userDefinedSubFolder != null)
                {
                    remotePath = userDefinedSubFolder;
                }

                if (useTimestampInFile)
                {
                    remoteFilename = remoteFilename.Replace(".png", "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
                }

                if (!ftpClient.UploadFile(remotePath, localFilename, false, out bool _, out error, remoteFilename))
                {
                    success = false;
                }

                if (userDefinedUrlBase != null)
                {
                    url = userDefinedUrlBase + remoteFilename;
                }
                else
                {
                    url = "https://uploads.example/" + urlSubfolder + "/" + remoteFilename;
                }

                // uploadDelay is in milliseconds and blocks the calling thread after every
                // attempt, failed ones included.
                if (uploadDelay > 0)
                {
                    Thread.Sleep(uploadDelay);
                }
            }
            catch (Exception ex)
            {
                error = "UploadFileFtp() Exception: " + ex.Message;
                success = false;
            }

            return success;
        }
    }
}
