using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Files;
using Sydefen.Utils.Paths;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The editor's work on the solution as a whole: a new solution made from the new-solution
    /// wizard's info, saving (also under another name), projects and pages added, copied, deleted
    /// and renamed.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Attributes
        private volatile bool _SaveInProgress;
        #endregion Attributes

        #region Solution
        /// <summary>
        /// Makes a new solution in its folder below sSolutionBasePath from the wizard's info (its
        /// projects and pages get their IDs, each project starts with its first page), writes its
        /// files and loads it. Returns the solution file; the solution counts as new until saved.
        /// </summary>
        public string CreateSolution(string sSolutionBasePath, SolutionInfo si)
        {
            string sFolder = Path.Combine(sSolutionBasePath, si.Name);
            Directory.CreateDirectory(sFolder);
            si.ID = new SolutionID(Guid.NewGuid());
            ushort nProject = 1;
            foreach (ProjectInfo pi in si.Projects)
            {
                pi.ID = new PPCID(nProject++, 0, 0);
                ushort nPage = 1;
                AssignPageIDs(pi.ID, pi.Pages, ref nPage);
                if (pi.MainPage.IsEmpty() && pi.Pages.Count > 0)
                {
                    pi.MainPage = pi.Pages[0].ID;
                }
            }
            string sSolutionFile = Path.Combine(sFolder, FileNameGenerator.GetSolutionFileName(si.Name));
            File.WriteAllText(sSolutionFile, string.Empty);
            SolutionFiles.WriteSolutionInfo(Path.Combine(sFolder, FileNameGenerator.GetSolutionInfoFileName()), si);
            if (!LoadSolution(sSolutionFile, null, new SolutionHandlingInfo()))
            {
                return null;
            }
            SaveSolution();
            _SolutionState = SolutionState.NEW_SOLUTION;
            return sSolutionFile;
        }

        private static void AssignPageIDs(PPCID ProjID, List<PageInfo> pages, ref ushort nPage)
        {
            foreach (PageInfo page in pages)
            {
                page.ID = new PPCID(ProjID.ProjID, nPage++, 0);
                AssignPageIDs(ProjID, page.SubPages, ref nPage);
            }
        }

        /// <summary>
        /// true while SaveSolution writes the files.
        /// </summary>
        public bool IsSaveInProgress()
        {
            return _SaveInProgress;
        }

        /// <summary>
        /// Saves every page of the solution (with the solution info, nets and users); the solution
        /// is a loaded one from then on. false if a page was not saved.
        /// </summary>
        public bool SaveSolution()
        {
            SydefenSolution solution = _Solution;
            if (solution == null)
            {
                return false;
            }
            _SaveInProgress = true;
            try
            {
                bool bSaved = true;
                SolutionFiles.WriteSolutionInfo(Path.Combine(SolutionPath, FileNameGenerator.GetSolutionInfoFileName()), solution.Info);
                foreach (SydefenProject project in solution.Projects)
                {
                    foreach (PPCID pageID in project.Pages.Keys.ToList())
                    {
                        bSaved &= SavePage(SolutionPath, pageID, null);
                    }
                }
                _SolutionState = SolutionState.SOLUTION_LOADED;
                return bSaved;
            }
            finally
            {
                _SaveInProgress = false;
            }
        }

        /// <summary>
        /// Saves the solution, copies its folder to sNewName below sSolutionBasePath with the
        /// solution file renamed, and loads it from there. Returns the new solution file (null if
        /// it could not be saved or loaded).
        /// </summary>
        public string SaveSolutionAs(string sSolutionBasePath, string sNewName)
        {
            if (_Solution == null || !SaveSolution())
            {
                return null;
            }
            string sOldFolder = SolutionPath;
            string sOldFile = _Solution.SolutionFile;
            string sNewFolder = Path.Combine(sSolutionBasePath, sNewName);
            UnloadSolution(false);
            CopyFolder(sOldFolder, sNewFolder);
            File.Delete(Path.Combine(sNewFolder, Path.GetFileName(sOldFile)));
            string sNewFile = Path.Combine(sNewFolder, FileNameGenerator.GetSolutionFileName(sNewName));
            File.WriteAllText(sNewFile, string.Empty);
            if (!LoadSolution(sNewFile, null, new SolutionHandlingInfo()))
            {
                return null;
            }
            _Solution.Info.Name = sNewName;
            SaveSolution();
            return sNewFile;
        }

        /// <summary>
        /// true if the editor asks a password before it shows the loaded solution.
        /// </summary>
        public bool IsSolutionPasswordProtected()
        {
            return _Solution != null && !string.IsNullOrEmpty(_Solution.Info.PasswordHash);
        }

        /// <summary>
        /// true if the password is the loaded solution's (or it has none).
        /// </summary>
        public bool CheckSolutionPassword(string sPassword)
        {
            return !IsSolutionPasswordProtected() || HashPassword(_Solution.Info.ID, sPassword) == _Solution.Info.PasswordHash;
        }

        /// <summary>
        /// Protects the loaded solution by a password (null or empty: no more); its hash is
        /// written at once with the solution info.
        /// </summary>
        public void SetSolutionPassword(string sPassword)
        {
            if (_Solution == null)
            {
                return;
            }
            _Solution.Info.PasswordHash = string.IsNullOrEmpty(sPassword) ? string.Empty : HashPassword(_Solution.Info.ID, sPassword);
            SolutionFiles.WriteSolutionInfo(Path.Combine(SolutionPath, FileNameGenerator.GetSolutionInfoFileName()), _Solution.Info);
        }

        /// <summary>
        /// The password's SHA-256 with the solution's ID as salt, in Base64.
        /// </summary>
        private static string HashPassword(SolutionID ID, string sPassword)
        {
            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(ID.ID.ToString() + (sPassword ?? string.Empty))));
            }
        }

        private static void CopyFolder(string sSource, string sDestination)
        {
            Directory.CreateDirectory(sDestination);
            foreach (string sFile in Directory.GetFiles(sSource))
            {
                File.Copy(sFile, Path.Combine(sDestination, Path.GetFileName(sFile)), true);
            }
            foreach (string sDir in Directory.GetDirectories(sSource))
            {
                CopyFolder(sDir, Path.Combine(sDestination, Path.GetFileName(sDir)));
            }
        }
        #endregion Solution

        #region Projects and pages
        /// <summary>
        /// Adds a project (the next project ID) with the pages its info names, loaded empty.
        /// Returns the new project's ID.
        /// </summary>
        public PPCID AddProject(ProjectInfo pi)
        {
            SydefenSolution solution = _Solution;
            if (solution == null)
            {
                throw new InvalidOperationException("No solution loaded.");
            }
            ushort nProject = (ushort)(solution.Info.Projects.Count > 0 ? solution.Info.Projects.Max(p => p.ID.ProjID) + 1 : 1);
            pi.ID = new PPCID(nProject, 0, 0);
            ushort nPage = 1;
            AssignPageIDs(pi.ID, pi.Pages, ref nPage);
            if (pi.MainPage.IsEmpty() && pi.Pages.Count > 0)
            {
                pi.MainPage = pi.Pages[0].ID;
            }
            SydefenProject project = LoadProject(pi, Path.Combine(SolutionPath, PathNameGenerator.GetProjectDirName(pi.ID)), _UserReply);
            Directory.CreateDirectory(project.ProjectPath);
            lock (_Lock)
            {
                solution.Info.Projects.Add(pi);
                solution.Projects.Add(project);
            }
            foreach (PageInfo page in GetAllPageInfos(pi.Pages))
            {
                LoadPageFromFiles(project, page);
                SetPageModified(page.ID, true);
            }
            return pi.ID;
        }

        /// <summary>
        /// Adds a page (the next page ID of the project) below ParentID, the project or a page;
        /// it is loaded empty and marked modified. Returns the new page's ID.
        /// </summary>
        public PPCID AddPage(PPCID ParentID, PageInfo pi)
        {
            SydefenProject project = GetActiveProjectObject(ParentID);
            List<PageInfo> list = project != null ? GetSubPageList(project, ParentID.IsPage() ? ParentID.ToPageID() : ParentID.ToProjID()) : null;
            if (list == null)
            {
                throw new ArgumentException("No project or page " + ParentID);
            }
            lock (_Lock)
            {
                ushort nPage = (ushort)(GetAllPageInfos(project.Info.Pages).Select(p => (int)p.ID.PageID).DefaultIfEmpty(0).Max() + 1);
                pi.ID = new PPCID(project.ID.ProjID, nPage, 0);
                list.Add(pi);
                if (project.Info.MainPage.IsEmpty())
                {
                    project.Info.MainPage = pi.ID;
                }
            }
            LoadPageFromFiles(project, pi);
            SetPageModified(pi.ID, true);
            return pi.ID;
        }

        /// <summary>
        /// Adds a copy of a page below ParentID: its settings, its view model's properties and its
        /// components (new IDs and names, nets among them copied). Returns the new page's ID.
        /// </summary>
        public PPCID CopyPage(PPCID ParentID, PPCID PageID)
        {
            PageInfo source = GetPageInfo(PageID);
            SydefenPageViewModel sourceVm = GetExistingPageViewModel(PageID);
            if (source == null || sourceVm == null)
            {
                throw new ArgumentException("No page " + PageID);
            }
            PageInfo copy = new PageInfo()
            {
                Name = source.Name + " (2)",
                IsMasterPage = source.IsMasterPage,
                MasterPageID = source.MasterPageID,
                HorizontalResolution = source.HorizontalResolution,
                VerticalResolution = source.VerticalResolution
            };
            copy.Layers.AddRange(source.Layers.Select(l => new LayerInfo() { LayerID = l.LayerID, Name = l.Name, LayerState = l.LayerState }));
            PPCID newID = AddPage(ParentID, copy);
            SydefenPageViewModel copyVm = GetExistingPageViewModel(newID);
            foreach (string sName in sourceVm.GetStoredPropertyNames())
            {
                Type type = sourceVm.GetStoredPropertyType(sName);
                copyVm.SetValue(sName, Copy(sName, type, sourceVm.GetValue(sName)));
            }
            PPCIDList roots;
            lock (_Lock)
            {
                roots = new PPCIDList(source.Components.Where(c => c.ParentID == PageID).Select(c => c.ID));
            }
            bool bOtherPage;
            PasteFromString(newID, new PasteInfo() { NetCopyOptions = NetCopyOptions.CopyWithRelation }, SerializeToString(roots), false, out bOtherPage);
            return newID;
        }

        /// <summary>
        /// Deletes a page with its sub pages: their components leave their nets and are disposed,
        /// the pages leave the page tree and their folders are deleted; the solution info is
        /// written. A start page that went is taken over by the first page left.
        /// </summary>
        public bool DeletePage(PPCID PageID)
        {
            SydefenProject project = GetActiveProjectObject(PageID);
            PageInfo page = GetPageInfo(PageID);
            if (project == null || page == null)
            {
                return false;
            }
            foreach (PageInfo pi in GetAllPageInfos(new List<PageInfo> { page }).ToList())
            {
                SydefenPage loaded = GetLoadedPage(pi.ID);
                if (loaded != null)
                {
                    DeleteComponents(new PPCIDList(pi.Components.Where(c => c.ParentID == pi.ID).Select(c => c.ID)));
                    loaded.PageViewModel.Dispose();
                }
                lock (_Lock)
                {
                    project.Pages.Remove(pi.ID);
                }
                string sPagePath = Path.Combine(project.ProjectPath, PathNameGenerator.GetPageDirName(pi.ID));
                if (Directory.Exists(sPagePath))
                {
                    Directory.Delete(sPagePath, true);
                }
            }
            lock (_Lock)
            {
                RemovePageInfo(project.Info.Pages, page);
                if (!GetAllPageInfos(project.Info.Pages).Any(p => p.ID == project.Info.MainPage))
                {
                    project.Info.MainPage = project.Info.Pages.Count > 0 ? project.Info.Pages[0].ID : new PPCID();
                }
                SolutionFiles.WriteSolutionInfo(Path.Combine(SolutionPath, FileNameGenerator.GetSolutionInfoFileName()), _Solution.Info);
            }
            return true;
        }

        private static bool RemovePageInfo(List<PageInfo> pages, PageInfo page)
        {
            return pages.Remove(page) || pages.Any(p => RemovePageInfo(p.SubPages, page));
        }

        /// <summary>
        /// Renames the solution (a SolutionID), a project, a page or a component (a PPCID); the
        /// component's and view model's Name follow. The change is saved with the next save.
        /// </summary>
        public bool RenameNode(object ID, string sNewName)
        {
            if (_Solution == null || string.IsNullOrEmpty(sNewName))
            {
                return false;
            }
            if (ID is SolutionID)
            {
                _Solution.Info.Name = sNewName;
                return true;
            }
            if (!(ID is PPCID))
            {
                return false;
            }
            PPCID id = (PPCID)ID;
            if (id.IsProject())
            {
                ProjectInfo pi = _Solution.Info.GetProject(id);
                if (pi != null)
                {
                    pi.Name = sNewName;
                    SetPageModified(pi.MainPage, true);
                }
                return pi != null;
            }
            if (id.IsPage())
            {
                PageInfo page = GetPageInfo(id);
                SydefenPageViewModel pvm = GetExistingPageViewModel(id);
                if (page != null)
                {
                    page.Name = sNewName;
                    if (pvm != null)
                    {
                        pvm.Name = sNewName;
                    }
                    SetPageModified(id, true);
                }
                return page != null;
            }
            ComponentInfo ci = GetComponentInfo(id);
            if (ci == null)
            {
                return false;
            }
            ci.Name = sNewName;
            SydefenComponent component = GetComponent(id);
            if (component != null)
            {
                component.Name = sNewName;
            }
            SydefenComponentViewModel vm = GetViewModel(id);
            if (vm != null)
            {
                vm.Name = sNewName;
            }
            SetPageModified(id, true);
            return true;
        }

        /// <summary>
        /// The number of pages of the solution.
        /// </summary>
        public int GetPageCount()
        {
            SydefenSolution solution = _Solution;
            return solution != null ? solution.Info.Projects.Sum(p => GetAllPageInfos(p.Pages).Count()) : 0;
        }
        #endregion Projects and pages
    }
}
