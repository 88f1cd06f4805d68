/*
 * Declares the FTP client contract. Operations return a bool and report problems through out
 * parameters, and download progress is raised through OnDownloadStateChanged.
 */
using System.Collections.Generic;

namespace Sydefen.Utils.FTP
{
    public interface IFtpClient
    {
        event FTPDownloadStateDelegate OnDownloadStateChanged;

        /// <summary>
        /// Most methods here report through a connectionError out flag and an error message
        /// alongside the bool result; ConnectAndCheckConnection and ListDirectory return only an
        /// error message.
        /// </summary>
        bool MakeDirectory(string directoryPath, out bool connectionError, out string errorMessage);

        /// <summary>
        /// fnRemote defaults to an empty string.
        /// </summary>
        bool UploadFile(string remotePath, string localFile, bool bSolutionInfo, out bool connectionError, out string error, string fnRemote = "");

        /// <summary>
        /// DownloadType selects BUFFER_IN_MEMORY or DIRECT_TO_DISK. The method offers both
        /// downloadedData and pathToStore, matching those two choices.
        /// </summary>
        bool DownloadFile(string url, string filename, DownloadType type, out byte[] downloadedData, string pathToStore, out bool connectionError, out string errorMessage);

        bool CheckObjectExist(string url, string filename, out bool connectionError, out string errorMessage);

        bool ConnectAndCheckConnection(string url, out string errorMessage);

        void Disconnect();

        bool ListDirectory(string path, out List<string> objects, out string errorMessage);
    }
}
