using System;
using System.IO;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Paths;
using Sydefen.Utils.ZipTools;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The loaded solution as one zip file: uploaded to a server's download service (the editor),
    /// zipped for a download (the server), and a server's solution downloaded into a folder.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Upload / Download
        /// <summary>
        /// Uploads the loaded solution, zipped, to the server of the download service (its
        /// runtime databases only with IncludeRtDb). false when none is loaded or the upload failed.
        /// </summary>
        public bool Upload(ISydefenServerDownloadService facade, bool IncludeRtDb)
        {
            string sZip = ZipSolution(IncludeRtDb);
            if (sZip == null)
            {
                return false;
            }
            try
            {
                using (FileStream fs = File.OpenRead(sZip))
                {
                    facade.UploadZippedProject(fs);
                }
                return true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Upload of the solution failed: " + ex);
                return false;
            }
            finally
            {
                File.Delete(sZip);
            }
        }

        /// <summary>
        /// Downloads the solution of the download service's server (zipped, for the user of the
        /// package) and unpacks it into sDestDirectory. false when the download failed.
        /// </summary>
        public bool Download(ISydefenServerDownloadService facade, string sDestDirectory, string sUserPackage)
        {
            string sZip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                using (Stream download = facade.DownloadZippedProject(sUserPackage))
                using (FileStream fs = File.Create(sZip))
                {
                    download.CopyTo(fs);
                }
                Directory.CreateDirectory(sDestDirectory);
                ZipTools.UnpackZipFile(sZip, sDestDirectory);
                return true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Download of the solution failed: " + ex);
                return false;
            }
            finally
            {
                File.Delete(sZip);
            }
        }

        /// <summary>
        /// Zips the files of the loaded solution's folder (the runtime databases of its projects
        /// only with IncludeRtDb) into a new temporary file and returns its path; null when no
        /// solution is loaded. The caller deletes the file.
        /// </summary>
        public string ZipSolution(bool IncludeRtDb)
        {
            if (_Solution == null)
            {
                return null;
            }
            string sSolutionPath = Path.GetFullPath(SolutionPath);
            StringList files = new StringList();
            foreach (string sFile in Directory.GetFiles(sSolutionPath, "*", SearchOption.AllDirectories))
            {
                string sDir = Path.GetFileName(Path.GetDirectoryName(sFile));
                if (IncludeRtDb || sDir != PathNameGenerator.GetProjectDBPathName())
                {
                    files.Add(sFile);
                }
            }
            ZipFilesInfo zfi = new ZipFilesInfo();
            zfi.Files = files;
            zfi.SolutionPath = sSolutionPath;
            zfi.ZipContainerFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            ZipTools.ZipSolution(zfi);
            return zfi.ZipContainerFile;
        }
        #endregion Upload / Download
    }
}
