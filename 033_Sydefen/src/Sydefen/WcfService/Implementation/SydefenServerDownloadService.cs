using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Utils.Files;
using Sydefen.Utils.Paths;
using Sydefen.WcfService.DataContracts;
using Sydefen.WcfService.DataContracts.DataContracts;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.WcfService.Implementation
{
    /// <summary>
    /// The server's download service (contract ISydefenServerDownloadService): the files of the
    /// running solution for the clients (the status of each, then each file by request), the
    /// whole solution zipped for the editor, users checked against the running project's users,
    /// an uploaded zipped solution handed to the service utility (Sydefen.ServiceUtil.Application
    /// beside the program), which stops the server's Windows service, unpacks it into the
    /// solution's folder and starts the service again. One instance for all calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SydefenServerDownloadService : ISydefenServerDownloadService
    {
        #region Constants
        /// <summary>
        /// The program that unpacks an uploaded solution into the server's folder.
        /// </summary>
        public const string SERVICE_UTIL_APPLICATION = "Sydefen.ServiceUtil.Application.exe";
        #endregion Constants

        #region Attributes
        private readonly PPCID _ProjectID;
        #endregion Attributes

        #region Constructors
        /// <summary>
        /// The service of the solution loaded in the component model, whose project ProjID runs.
        /// </summary>
        public SydefenServerDownloadService(PPCID ProjID)
        {
            _ProjectID = ProjID.ToProjID();
        }
        #endregion Constructors

        #region ISydefenServerDownloadService
        public bool CheckUser(string sPackage, bool IgnoreFullTrust = false, bool AdminOnly = false)
        {
            return CheckUser(sPackage, false, IgnoreFullTrust, AdminOnly);
        }

        /// <summary>
        /// The running solution (ServerIsUp) with its file of the solution, its info and of its
        /// running project the user, net, statistics, database, custom variable and page files
        /// (each with its folder in the solution and its last write time).
        /// </summary>
        public SolutionStatusInfo RequestActiveSolutionStatusInfo()
        {
            SolutionStatusInfo ssi = new SolutionStatusInfo();
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            SydefenSolution solution = cmf.Solution;
            SydefenProject project = GetProject();
            ssi.ProgramVersion = GetProgramVersion();
            if (solution == null || project == null)
            {
                return ssi;
            }
            ssi.ServerIsUp = true;
            ssi.ID = cmf.GetSolutionID();
            ssi.AppSolutionArchiveSize = GetArchiveZipSize();
            ssi.SolutionFile = GetFileStatus(new PPCID(), solution.SolutionFile);
            ssi.SolutionInfoFile = GetFileStatus(new PPCID(), GetSolutionInfoFile());

            ProjectStatusInfo psi = ssi.ActiveProject;
            psi.ID = project.ID;
            psi.ProjectFile = GetFileStatus(project.ID, GetProjectFile(project));
            psi.ProjectNetFile = psi.ProjectFile;
            psi.ProjectUserFile = GetFileStatus(project.ID, Path.Combine(project.ProjectPath, FileNameGenerator.GetProjectUserManagementFileName()));
            string sStatistics = Path.Combine(project.ProjectPath, FileNameGenerator.GetStatisticsFileName(project.ID));
            if (File.Exists(sStatistics))
            {
                psi.StatisticsFile = GetFileStatus(project.ID, sStatistics);
            }
            foreach (string sDb in GetFiles(GetDbPath(project)))
            {
                psi.Databases.Add(GetFileStatus(project.ID, sDb));
            }
            foreach (string sCustomVariables in GetFiles(PathDef.ProjectCustomVariablePath))
            {
                psi.CustomVariableFiles.Add(GetFileStatus(project.ID, sCustomVariables));
            }
            foreach (PPCID pageID in project.Pages.Keys.OrderBy(id => id.PageID))
            {
                string sPagePath = GetPagePath(project, pageID);
                psi.PageViewModels.Add(GetFileStatus(pageID, FileNameGenerator.GetPageViewModelFile(sPagePath)));
                psi.Pages.Add(GetFileStatus(pageID, Path.Combine(sPagePath, FileNameGenerator.GetPageViewModelsFileName())));
            }
            return ssi;
        }

        public Stream RequestSolutionInfoFile()
        {
            return OpenFile(GetSolutionInfoFile());
        }

        public Stream RequestSolutionFile()
        {
            SydefenSolution solution = ComponentModelFacade.Singleton.Solution;
            return OpenFile(solution != null ? solution.SolutionFile : null);
        }

        /// <summary>
        /// The file of the running project in the solution's format: its nets (the project
        /// itself is kept in the solution info).
        /// </summary>
        public Stream RequestProjectFile()
        {
            return OpenFile(GetProjectFile(GetProject()));
        }

        /// <summary>
        /// A language file of the customer's own variables (one file a language).
        /// </summary>
        public Stream RequestCustomVariablesFile(string sFileName)
        {
            return OpenFile(Path.Combine(PathDef.ProjectCustomVariablePath, Path.GetFileName(sFileName)));
        }

        /// <summary>
        /// A settings file of a plotter, in the running project's folder.
        /// </summary>
        public Stream RequestPlotterSettingsfile(string sFileName)
        {
            SydefenProject project = GetProject();
            return OpenFile(project != null ? Path.Combine(project.ProjectPath, Path.GetFileName(sFileName)) : null);
        }

        public Stream RequestProjectUserFile()
        {
            SydefenProject project = GetProject();
            return OpenFile(project != null ? Path.Combine(project.ProjectPath, FileNameGenerator.GetProjectUserManagementFileName()) : null);
        }

        /// <summary>
        /// A database of the running project (its DBs folder).
        /// </summary>
        public Stream RequestDbFile(string sFileName)
        {
            SydefenProject project = GetProject();
            return OpenFile(project != null ? Path.Combine(GetDbPath(project), Path.GetFileName(sFileName)) : null);
        }

        public Stream RequestPageViewModelFile(PPCID PageID)
        {
            SydefenProject project = GetProject();
            return OpenFile(project != null ? FileNameGenerator.GetPageViewModelFile(GetPagePath(project, PageID)) : null);
        }

        public Stream RequestViewModelsFile(PPCID PageID)
        {
            SydefenProject project = GetProject();
            return OpenFile(project != null ? Path.Combine(GetPagePath(project, PageID), FileNameGenerator.GetPageViewModelsFileName()) : null);
        }

        /// <summary>
        /// The client setup the server keeps for its clients (the newest program in its setup
        /// folder).
        /// </summary>
        public Stream RequestSetup()
        {
            return OpenFile(GetSetupFile());
        }

        /// <summary>
        /// The version of the client setup the server keeps; null when it keeps none.
        /// </summary>
        public Version RequestAvailableSetupVersion()
        {
            string sSetup = GetSetupFile();
            if (sSetup == null)
            {
                return null;
            }
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(sSetup);
            Version version;
            return Version.TryParse(fvi.FileVersion ?? string.Empty, out version) ? version : null;
        }

        /// <summary>
        /// Keeps the uploaded zip file and starts the service utility with the solution's folder
        /// and the file: it stops the server's Windows service, unpacks the file into the folder
        /// and starts the service again. The file is deleted when the utility has ended.
        /// </summary>
        public void UploadZippedProject(Stream str)
        {
            string sSolutionPath = ComponentModelFacade.Singleton.SolutionPath;
            if (string.IsNullOrEmpty(sSolutionPath))
            {
                throw new FaultException("No solution is running, the upload has no place.");
            }
            string sZip = Path.Combine(Path.GetTempPath(), "SydefenUpload_" + Guid.NewGuid().ToString("N") + ".zip");
            using (FileStream fs = File.Create(sZip))
            {
                str.CopyTo(fs);
            }
            SimpleTrace.Info("Solution uploaded, unpacked into " + sSolutionPath + " by " + SERVICE_UTIL_APPLICATION);

            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(PathDef.InstallalationPath, SERVICE_UTIL_APPLICATION),
                string.Format("\"{0}\" \"{1}\"", Path.GetFullPath(sSolutionPath), sZip));
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            Process util = new Process() { StartInfo = psi, EnableRaisingEvents = true };
            util.Exited += (s, e) => DeleteFile(sZip);
            util.Start();
        }

        /// <summary>
        /// A file a client chose for a component: kept in a temporary file and handed to the
        /// component (the packet's channel says what it is for).
        /// </summary>
        public void UploadFileToServer(FileData fileData)
        {
            SydefenVisibleComponent component = ComponentModelFacade.Singleton.GetComponent(PPCID.Parse(fileData.ID)) as SydefenVisibleComponent;
            string sFile = Path.Combine(Path.GetTempPath(), "SydefenFile_" + Guid.NewGuid().ToString("N"));
            using (FileStream fs = File.Create(sFile))
            {
                fileData.FileByteByStream.CopyTo(fs);
            }
            if (component == null)
            {
                SimpleTrace.Warning("File uploaded for a component that is not running: " + fileData.ID);
                DeleteFile(sFile);
                return;
            }
            component.FileUploaded(sFile, fileData.ChannelID, fileData.ClientID);
        }

        /// <summary>
        /// The data a component exports (empty when it has none).
        /// </summary>
        public Stream GetDataExport(PPCID ComponentID, object parameter)
        {
            SydefenVisibleComponent component = ComponentModelFacade.Singleton.GetComponent(ComponentID) as SydefenVisibleComponent;
            Stream data = component != null ? component.GetDataExportFile(parameter) : null;
            return data ?? new MemoryStream();
        }

        /// <summary>
        /// The running solution zipped (without its runtime databases), for an administrator of
        /// its project.
        /// </summary>
        public Stream DownloadZippedProject(string sPackage)
        {
            if (!CheckUser(sPackage, true, true))
            {
                throw new FaultException("The user may not download the solution.");
            }
            string sZip = ComponentModelFacade.Singleton.ZipSolution(false);
            if (sZip == null)
            {
                throw new FaultException("No solution is running.");
            }
            return new FileStream(sZip, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
        }
        #endregion ISydefenServerDownloadService

        #region Methods
        /// <summary>
        /// true if the package names a user of the running project with page rights (web clients
        /// give IsHttp).
        /// </summary>
        public bool CheckUser(string sPackage, bool IsHttp, bool IgnoreFullTrust, bool AdminOnly)
        {
            SydefenProject project = GetProject();
            if (project == null || project.UserManager == null || string.IsNullOrEmpty(sPackage))
            {
                return false;
            }
            try
            {
                return project.UserManager.ExistUserAndHasPageRights(sPackage, IsHttp, IgnoreFullTrust, AdminOnly);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning("User package not read: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The size of the running solution zipped as DownloadZippedProject gives it.
        /// </summary>
        public long GetArchiveZipSize()
        {
            string sZip = ComponentModelFacade.Singleton.ZipSolution(false);
            if (sZip == null)
            {
                return 0;
            }
            long size = new FileInfo(sZip).Length;
            DeleteFile(sZip);
            return size;
        }

        private SydefenProject GetProject()
        {
            return ComponentModelFacade.Singleton.GetActiveProjectObject(_ProjectID);
        }

        private static string GetProgramVersion()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? typeof(SydefenServerDownloadService).Assembly;
            return program.GetName().Version.ToString();
        }

        private static string GetSolutionInfoFile()
        {
            string sSolutionPath = ComponentModelFacade.Singleton.SolutionPath;
            return string.IsNullOrEmpty(sSolutionPath) ? null : Path.Combine(sSolutionPath, FileNameGenerator.GetSolutionInfoFileName());
        }

        private static string GetProjectFile(SydefenProject project)
        {
            return project != null ? Path.Combine(project.ProjectPath, FileNameGenerator.GetProjectNetworkFileName()) : null;
        }

        private static string GetPagePath(SydefenProject project, PPCID PageID)
        {
            return Path.Combine(project.ProjectPath, PathNameGenerator.GetPageDirName(PageID));
        }

        private static string GetDbPath(SydefenProject project)
        {
            return Path.Combine(project.ProjectPath, PathNameGenerator.GetProjectDBPathName());
        }

        private static string[] GetFiles(string sPath)
        {
            return Directory.Exists(sPath) ? Directory.GetFiles(sPath) : new string[0];
        }

        private static string GetSetupFile()
        {
            return GetFiles(PathDef.SetupDownloadFolder).Where(f => f.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(f => File.GetLastWriteTimeUtc(f)).FirstOrDefault();
        }

        /// <summary>
        /// A file's status: the ID it belongs to, its folder below the solution's folder, its name
        /// and last write time.
        /// </summary>
        private static FileStatusInfo GetFileStatus(PPCID ID, string sFile)
        {
            FileStatusInfo fsi = new FileStatusInfo();
            fsi.ID = ID;
            if (sFile == null)
            {
                return fsi;
            }
            string sSolutionPath = Path.GetFullPath(ComponentModelFacade.Singleton.SolutionPath);
            string sDir = Path.GetDirectoryName(Path.GetFullPath(sFile));
            fsi.DirectoryName = sDir.StartsWith(sSolutionPath) ? sDir.Substring(sSolutionPath.Length).TrimStart(Path.DirectorySeparatorChar) : string.Empty;
            fsi.FileName = Path.GetFileName(sFile);
            fsi.FileLastWriteTime = File.Exists(sFile) ? File.GetLastWriteTimeUtc(sFile) : DateTime.MinValue;
            return fsi;
        }

        /// <summary>
        /// The file for reading (closed by WCF once sent); a fault when it is not there.
        /// </summary>
        private static Stream OpenFile(string sFile)
        {
            if (sFile == null || !File.Exists(sFile))
            {
                throw new FaultException("File not found: " + Path.GetFileName(sFile ?? string.Empty));
            }
            return File.Open(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        private static void DeleteFile(string sFile)
        {
            try
            {
                File.Delete(sFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.Message);
            }
        }
        #endregion Methods
    }
}
