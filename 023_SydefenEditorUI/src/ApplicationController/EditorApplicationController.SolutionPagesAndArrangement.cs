using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.DataPackets;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Rights;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Resources;
using Sydefen.Utils.WpfUtils;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.UI.Pages;
using Sydefen.UI;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI.ApplicationController
{
    /// <summary>
    /// The controller's part for the solution, its projects and pages (new, open, save, close,
    /// delete, copy, rename, password), the arrangement of the selected components that the page
    /// designer carries out, the autosave's questions and the developer tools.
    /// </summary>
    public partial class EditorApplicationController
    {
        #region Events
        public event RecentBarLinkItemClickedDelegate OnBarLinkItemClicked;
        #endregion Events

        #region Solution
        /// <summary>
        /// Asks for the settings of a new solution (the new-solution wizard), makes it in the
        /// folder of the solutions and shows its start page.
        /// </summary>
        public bool CreateNewSolutionOnNoSolution()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            SolutionInfo si = new SolutionInfo();
            if (uifac == null || uifac.GetNewSolutionSettings(_GSM.GetSolutionBasePath(), ref si) != DialogResult.OK || si.Projects.Count == 0)
            {
                return false;
            }
            string sSolutionFile = ComponentModelFacade.Singleton.CreateSolution(_GSM.GetSolutionBasePath(), si);
            if (sSolutionFile == null)
            {
                _UIFacade.ShowErrorMessage(UserMessages.ERROR_COULDNT_LOAD_SOLUTION);
                return false;
            }
            InternalLoadSolution(ComponentModelFacade.Singleton.SolutionInfo);
            InternalCreateSolution(ComponentModelFacade.Singleton.SolutionInfo);
            AddToMostRecentFiles(sSolutionFile);
            return true;
        }

        public bool CreateNewSolutionOnExistingSolution()
        {
            return CloseSolution() && CreateNewSolutionOnNoSolution();
        }

        /// <summary>
        /// Asks for a solution file and opens it.
        /// </summary>
        public bool OpenSolutionOnNoSolution()
        {
            string sFile = string.Empty;
            if (_UIFacade.GetOpenFile(UIElementTitle.PROJECT_WINDOW_TITLE, SolutionFileSelectHelper.GetOpenFileDialogFilter(), _GSM.GetSolutionBasePath(), ref sFile) != DialogResult.OK)
            {
                return false;
            }
            return OpenSolutionOnNoSolution(sFile);
        }

        /// <summary>
        /// Opens a solution file (a password protected one after the password is given) and shows
        /// its start page.
        /// </summary>
        public bool OpenSolutionOnNoSolution(string sSolutionFile)
        {
            bool bLoaded = false;
            try
            {
                UpdateUI(UIUpdateCommand.BeginWaitCursor, null);
                bLoaded = ComponentModelFacade.Singleton.LoadSolution(sSolutionFile, _UIFacade as ILoadSolutionUserReply, new SolutionHandlingInfo());
                if (bLoaded && ComponentModelFacade.Singleton.IsSolutionPasswordProtected())
                {
                    UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
                    string sPwd = uifac != null ? uifac.Authentication(ComponentModelFacade.Singleton.GetSolutionID().ToString(), ComponentModelFacade.Singleton.GetSolutionName()) : string.Empty;
                    if (!ComponentModelFacade.Singleton.CheckSolutionPassword(sPwd))
                    {
                        ComponentModelFacade.Singleton.UnloadSolution(false);
                        if (uifac != null)
                        {
                            uifac.SolutionAccessDenied();
                        }
                        return false;
                    }
                    _LoginPwd = sPwd;
                }
            }
            finally
            {
                UpdateUI(UIUpdateCommand.EndWaitCursor, null);
            }
            if (!bLoaded)
            {
                _UIFacade.ShowErrorMessage(UIElementTitle.SOLUTION_FILE_NOT_FOUND_EXCEPTION_MESSAGE);
                return false;
            }
            InternalLoadSolution(ComponentModelFacade.Singleton.SolutionInfo);
            InternalCreateSolution(ComponentModelFacade.Singleton.SolutionInfo);
            AddToMostRecentFiles(sSolutionFile);
            return true;
        }

        public bool OpenSolutionOnNewSolution()
        {
            return CloseSolution() && OpenSolutionOnNoSolution();
        }

        public bool OpenSolutionOnNewSolution(string sSolutionFile)
        {
            return CloseSolution() && OpenSolutionOnNoSolution(sSolutionFile);
        }

        public bool OpenSolutionOnLoadedSolution()
        {
            return CloseSolution() && OpenSolutionOnNoSolution();
        }

        public bool OpenSolutionOnLoadedSolution(string sSolutionFile)
        {
            return CloseSolution() && OpenSolutionOnNoSolution(sSolutionFile);
        }

        /// <summary>
        /// Closes the solution; changed pages are offered for saving first (Cancel keeps it open).
        /// </summary>
        public bool CloseSolution()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() == SolutionState.NO_SOLUTION)
            {
                return true;
            }
            if (_PageDesigner.IsSimulationOn())
            {
                OnActivateSimulationMode(false);
            }
            if (IsAnyPageModified())
            {
                DialogResult dr = _UIFacade is UIFacadeImpl ? ((UIFacadeImpl)_UIFacade).YesNoCancelQuestion(string.Empty, UserMessages.QUESTION_SOLUTION_IS_NOT_SAVED_WOULD_YOU_LIKE_TO_SAVE) : _UIFacade.YesNoQuestion(UserMessages.QUESTION_SOLUTION_IS_NOT_SAVED_WOULD_YOU_LIKE_TO_SAVE);
                if (dr == DialogResult.Cancel)
                {
                    return false;
                }
                if (dr == DialogResult.Yes && !SaveSolution(true))
                {
                    return false;
                }
            }
            InternalUnloadSolution();
            ComponentModelFacade.Singleton.UnloadSolution(false);
            UpdateUI(UIUpdateCommand.SOLUTION_SAVEDSTATE_RESET, true);
            return true;
        }

        private bool IsAnyPageModified()
        {
            SydefenSolution solution = ComponentModelFacade.Singleton.Solution;
            return solution != null && solution.Projects.Any(p => p.Pages.Values.Any(page => page.IsModified()));
        }

        /// <summary>
        /// Saves the whole solution.
        /// </summary>
        public bool SaveSolution(bool bOverwriteAll)
        {
            bool bSaved;
            try
            {
                UpdateUI(UIUpdateCommand.SOLUTION_SAVING_BEGIN, null);
                bSaved = ComponentModelFacade.Singleton.SaveSolution();
            }
            finally
            {
                UpdateUI(UIUpdateCommand.SOLUTION_SAVING_END, null);
            }
            UpdateUI(UIUpdateCommand.AppModified, false);
            return bSaved;
        }

        /// <summary>
        /// Asks for a new name and folder and saves the solution there; the copy is the open
        /// solution then.
        /// </summary>
        public bool SaveSolutionAs()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            string sPath = _GSM.GetSolutionBasePath();
            string sName = ComponentModelFacade.Singleton.GetSolutionName();
            if (uifac == null || !uifac.AskForSaveAsSolutionName(ref sPath, ref sName))
            {
                return false;
            }
            InternalUnloadSolution();
            string sSolutionFile = ComponentModelFacade.Singleton.SaveSolutionAs(sPath, sName);
            if (sSolutionFile == null)
            {
                return false;
            }
            InternalLoadSolution(ComponentModelFacade.Singleton.SolutionInfo);
            InternalCreateSolution(ComponentModelFacade.Singleton.SolutionInfo);
            AddToMostRecentFiles(sSolutionFile);
            return true;
        }

        private void AddToMostRecentFiles(string sSolutionFile)
        {
            if (_MRFManager != null && _parentItem != null)
            {
                _MRFManager.AddToMostRecentFiles(sSolutionFile, _parentItem, _barManager);
                _MRFManager.SaveMostRecentFiles(_EditorFileManager.GetLastRecentlyUsedFile(), _parentItem);
            }
        }

        public void RemoveUnavailableSolutionFromMRFManager(string sSolutionFile)
        {
            if (_MRFManager != null && _parentItem != null)
            {
                _MRFManager.RemoveFromMostRecentFiles(_parentItem, sSolutionFile);
                _MRFManager.SaveMostRecentFiles(_EditorFileManager.GetLastRecentlyUsedFile(), _parentItem);
            }
        }

        /// <summary>
        /// Renames the solution, a project, a page or a component as the solution tree asks.
        /// </summary>
        public void OnNodeNameChanged(string newName, object Id)
        {
            if (ComponentModelFacade.Singleton.RenameNode(Id, newName) && Id is SydefenID)
            {
                _SolutionPresenter.ChangeName((SydefenID)Id, newName);
            }
        }

        /// <summary>
        /// Protects the solution by a password (asked twice by the password dialog); it is asked
        /// when the solution is opened.
        /// </summary>
        public void OnAddPasswordProtection()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            string sPwd = uifac != null ? uifac.SetPassword(string.Empty) : null;
            if (!string.IsNullOrEmpty(sPwd))
            {
                ComponentModelFacade.Singleton.SetSolutionPassword(sPwd);
                _LoginPwd = sPwd;
            }
        }

        /// <summary>
        /// Takes the password off the solution once its password is given.
        /// </summary>
        public void OnRemovePasswordProtection()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            if (!ComponentModelFacade.Singleton.IsSolutionPasswordProtected())
            {
                if (uifac != null)
                {
                    uifac.NoPasswordSet();
                }
                return;
            }
            if (uifac != null && uifac.RemovePassword(_LoginPwd))
            {
                ComponentModelFacade.Singleton.SetSolutionPassword(null);
            }
        }
        #endregion Solution

        #region Projects and pages
        /// <summary>
        /// Asks for the name of a new project and adds it with a first page.
        /// </summary>
        public bool OnNewProject()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            ProjectInfo pi = new ProjectInfo();
            SolutionInfo si = ComponentModelFacade.Singleton.SolutionInfo;
            if (uifac == null || si == null || uifac.GetProjectName(UIElementTitle.PROJECT_WINDOW_TITLE, string.Empty,
                name => si.Projects.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)), ref pi) != DialogResult.OK)
            {
                return false;
            }
            if (pi.Pages.Count == 0)
            {
                pi.Pages.Add(new PageInfo() { Name = pi.Name });
            }
            PPCID ProjID = ComponentModelFacade.Singleton.AddProject(pi);
            _SolutionPresenter.LoadSolution(si, true);
            SetActiveProject(ProjID);
            return true;
        }

        public bool OnNewPage(PPCID idParent)
        {
            return AddNewPage(idParent, false);
        }

        public bool OnNewMasterPage(PPCID idParent)
        {
            return AddNewPage(idParent, true);
        }

        /// <summary>
        /// Asks for the new page's settings and adds it below idParent (a project or page; empty:
        /// the active project), then shows it.
        /// </summary>
        private bool AddNewPage(PPCID idParent, bool bMasterPage)
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            PPCID parent = idParent.IsEmpty() ? ComponentModelFacade.Singleton.GetActiveProject() : idParent;
            ProjectInfo project = ComponentModelFacade.Singleton.SolutionInfo != null ? ComponentModelFacade.Singleton.SolutionInfo.GetProject(parent) : null;
            if (uifac == null || project == null)
            {
                return false;
            }
            List<PageInfo> masterPages = GetAllPages(project.Pages).Where(p => p.IsMasterPage).ToList();
            PageInfo pi = new PageInfo() { IsMasterPage = bMasterPage };
            if (uifac.GetPageName(project.ID, bMasterPage, UIElementTitle.PROJECT_WINDOW_TITLE, string.Empty, masterPages, ref pi,
                (ProjID, sName) => !GetAllPages(project.Pages).Any(p => string.Equals(p.Name, sName, StringComparison.OrdinalIgnoreCase))) != DialogResult.OK)
            {
                return false;
            }
            pi.IsMasterPage = bMasterPage;
            PPCID PageID = ComponentModelFacade.Singleton.AddPage(parent, pi);
            _SolutionPresenter.AddPage(parent.IsPage() ? parent : project.ID, pi);
            return LoadAndShowPage(PageID);
        }

        private static IEnumerable<PageInfo> GetAllPages(List<PageInfo> pages)
        {
            return pages.SelectMany(p => new[] { p }.Concat(GetAllPages(p.SubPages)));
        }

        /// <summary>
        /// Adds a copy of the page with its components below idParent and shows it.
        /// </summary>
        public bool OnCopyPage(PPCID idParent, PPCID idPage)
        {
            PPCID parent = idParent.IsEmpty() ? idPage.ToProjID() : idParent;
            PPCID newID = ComponentModelFacade.Singleton.CopyPage(parent, idPage);
            _SolutionPresenter.AddPage(parent, ComponentModelFacade.Singleton.GetPageInfo(newID));
            return LoadAndShowPage(newID);
        }

        /// <summary>
        /// Asks for a solution page to show (the selected page of the solution tree, else the
        /// start page of the active project) and shows it.
        /// </summary>
        public bool OnOpenPage()
        {
            PPCID PageID = ApplicationState.Singleton.SelectedPage;
            if (PageID.IsEmpty())
            {
                PageInfo start = ComponentModelFacade.Singleton.GetPageInfo(ComponentModelFacade.Singleton.SolutionInfo?.GetProject(ComponentModelFacade.Singleton.GetActiveProject())?.MainPage ?? new PPCID());
                PageID = start != null ? start.ID : new PPCID();
            }
            return !PageID.IsEmpty() && LoadAndShowPage(PageID);
        }

        public bool OnSaveActivePage()
        {
            PPCID PageID = _PageViews.GetActivePageID();
            bool bSaved = !PageID.IsEmpty() && ComponentModelFacade.Singleton.SavePage(_GSM.GetSolutionBasePath(), PageID, _UIFacade);
            if (bSaved)
            {
                UpdateUI(UIUpdateCommand.AppModified, false);
            }
            return bSaved;
        }

        /// <summary>
        /// Saves the active page as a copy under a new name (a page added beside it).
        /// </summary>
        public bool OnSavePageAs()
        {
            PPCID PageID = _PageViews.GetActivePageID();
            return !PageID.IsEmpty() && OnCopyPage(PageID.ToProjID(), PageID);
        }

        public bool OnDeleteActivePage()
        {
            PPCID PageID = _PageViews.GetActivePageID();
            if (PageID.IsEmpty() || !AskForDeletePage())
            {
                return false;
            }
            DeletePageInternal(PageID);
            return true;
        }

        /// <summary>
        /// Deletes a page (with its sub pages and components) after the user agreed.
        /// </summary>
        public void OnDeletePage(PPCID PageId)
        {
            if (!PageId.IsEmpty() && AskForDeletePage())
            {
                DeletePageInternal(PageId);
            }
        }

        private bool AskForDeletePage()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            return uifac != null && uifac.AskForDeleteActivePage() == DialogResult.Yes;
        }

        private void DeletePageInternal(PPCID PageID)
        {
            if (_PageViews.GetActivePageID() == PageID)
            {
                InternalClosePage();
            }
            else if (_PageViews.Contains(PageID))
            {
                DisposePageView(PageID);
            }
            ComponentModelFacade.Singleton.DeletePage(PageID);
            _SolutionPresenter.DeletePage(PageID);
            EditorCommandFacade.Singleton.Clear();
            _UndoRedoPresenter.Clear();
        }

        public int GetPageCount()
        {
            return ComponentModelFacade.Singleton.GetPageCount();
        }

        /// <summary>
        /// Shows a page (switched to from a component), if the user may see it.
        /// </summary>
        public bool SwitchPageTo(PPCID PageID, bool WithLogin = true, PPCID ID = new PPCID(), bool RespectVisibleRight = false)
        {
            if (PageID.IsEmpty() || (RespectVisibleRight && !ComponentModelFacade.Singleton.HasUserPageRights(PageID, WithLogin)))
            {
                return false;
            }
            return LoadAndShowPage(PageID.ToPageID());
        }

        /// <summary>
        /// Takes every page view off the designer.
        /// </summary>
        private void UnloadPages()
        {
            foreach (PPCID ProjID in _PageViews.GetProjectIDs())
            {
                foreach (PPCID PageID in _PageViews.GetPageIDs(ProjID))
                {
                    DisposePageView(PageID);
                }
            }
        }
        #endregion Projects and pages

        #region Arrange
        public void ActivateSnapToGrid(bool ActivateSnapToGrid)
        {
            _PageDesigner.ActivateSnapToGrid(ActivateSnapToGrid);
        }

        public void SetGridX(int GridSize)
        {
            _PageDesigner.SetGridX(GridSize);
        }

        public void OnAlignLeft() { Arrange(_PageDesigner.OnAlignLeft); }
        public void OnAlignRight() { Arrange(_PageDesigner.OnAlignRight); }
        public void OnAlignTop() { Arrange(_PageDesigner.OnAlignTop); }
        public void OnAlignBottom() { Arrange(_PageDesigner.OnAlignBottom); }
        public void OnAlignHorizontalCenter() { Arrange(_PageDesigner.OnAlignHorizontalCenter); }
        public void OnAlignVerticalCenter() { Arrange(_PageDesigner.OnAlignVerticalCenter); }
        public void OnIncreaseVerticalSpacing() { Arrange(_PageDesigner.IncreaseVerticalSpacing); }
        public void OnReduceVerticalSpacing() { Arrange(_PageDesigner.ReduceVerticalSpacing); }
        public void OnSetEvenVerticalSpacing() { Arrange(_PageDesigner.EvenVerticalSpacing); }
        public void OnIncreaseHorizontalSpacing() { Arrange(_PageDesigner.IncreaseHorizontalSpacing); }
        public void OnReduceHorizontalSpacing() { Arrange(_PageDesigner.ReduceHorizontalSpacing); }
        public void OnSetEvenHorizontalSpacing() { Arrange(_PageDesigner.EvenHorizontalSpacing); }
        public void OnBringToFront() { Arrange(_PageDesigner.OnBringToFront); }
        public void OnSendToBack() { Arrange(_PageDesigner.OnSendToBack); }
        public void OnOneForward() { Arrange(_PageDesigner.OnOneForward); }
        public void OnOneBackward() { Arrange(_PageDesigner.OnOneBackward); }
        public void OnRotate90Left() { Arrange(_PageDesigner.OnRotate90Left); }
        public void OnRotate90Right() { Arrange(_PageDesigner.OnRotate90Right); }

        /// <summary>
        /// Mirrors the selected components left to right: each turned half round and turned
        /// upside down again is its mirror image (a rotation of 180 degrees twice around the
        /// other axis); the page designer rotates, so the rotation of each is set to its
        /// counterpart (360 - angle).
        /// </summary>
        public void OnFlipHorizontal() { Flip(0); }

        /// <summary>
        /// Mirrors the selected components top to bottom (rotation 180 - angle).
        /// </summary>
        public void OnFlipVertical() { Flip(180); }

        private void Flip(double dAxis)
        {
            MacroCommand cmd = new MacroCommand("Flip");
            int nCount = 0;
            foreach (PPCID id in _PageDesigner.GetSelectedRootItems())
            {
                SydefenVisibleComponentViewModel vm = ComponentModelFacade.Singleton.GetViewModel(id) as SydefenVisibleComponentViewModel;
                if (vm != null)
                {
                    double dAngle = ((dAxis - vm.RotationAngle) % 360 + 360) % 360;
                    cmd.Add(new PropertyChangeCommand(id, "RotationAngle", dAngle));
                    nCount++;
                }
            }
            if (nCount > 0)
            {
                TriggerCommand(Sydefen.Editor.Definitions.Commands.EditorCommandSender.InteractiveUser, cmd);
            }
        }

        /// <summary>
        /// Runs an arrangement of the page designer; a failure is traced, never shown.
        /// </summary>
        private static void Arrange(Action arrangement)
        {
            try
            {
                arrangement();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion Arrange

        #region Autosave
        /// <summary>
        /// The autosave wants to know whether to save now: the main form asks the user.
        /// </summary>
        public void AskForAutosave()
        {
            UpdateUI(UIUpdateCommand.AutosaveTriggered, null);
        }

        /// <summary>
        /// The autosave began or ended: the main form's progress bar runs meanwhile.
        /// </summary>
        public void AutosaveStarted(bool bStarted)
        {
            UpdateUI(UIUpdateCommand.AutosaveProcessBar, bStarted);
        }
        #endregion Autosave

        #region Licence
        /// <summary>
        /// Shows the licence held and the licence the project needs.
        /// </summary>
        private void UpdateLicenseType()
        {
            UpdateUI(UIUpdateCommand.UPDATE_LICENSE_INFORMATION, ComponentModelFacade.Singleton.GetLicenseType());
            UpdateUI(UIUpdateCommand.UPDATE_NEEDED_LICENSE_INFORMATION, ComponentModelFacade.Singleton.GetNeededLicenseType());
        }
        #endregion Licence

        #region Users, images, web support
        /// <summary>
        /// Opens the user management of the active project; the users, groups and rights set
        /// there are the project's then (saved with it).
        /// </summary>
        public void ConfigureUserManagement()
        {
            UIFacadeImpl uifac = _UIFacade as UIFacadeImpl;
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            if (uifac == null || project == null)
            {
                return;
            }
            UserManagerInfo umi = ComponentModelFacade.Singleton.GetUserInfos(project.ID);
            if (uifac.ConfigureUserManagement(umi) == DialogResult.OK)
            {
                project.UserManager.SetUserManagerInfo(umi);
                ComponentModelFacade.Singleton.SetPageModified(project.Info.MainPage, true);
            }
        }

        /// <summary>
        /// Copies image files the user chooses into the active project's image folder.
        /// </summary>
        public void ImagesImport()
        {
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            if (project == null || project.ProjectMediaManager == null)
            {
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog() { Multiselect = true, Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif" })
            {
                if (dlg.ShowDialog(_MainForm) != DialogResult.OK)
                {
                    return;
                }
                string sFolder = project.ProjectMediaManager.ProjectImageFolder;
                System.IO.Directory.CreateDirectory(sFolder);
                foreach (string sFile in dlg.FileNames)
                {
                    System.IO.File.Copy(sFile, System.IO.Path.Combine(sFolder, System.IO.Path.GetFileName(sFile)), true);
                }
            }
        }

        /// <summary>
        /// Starts the remote support program installed beside the editor; a message when it is
        /// not there.
        /// </summary>
        public void StartSydefenWebSupport()
        {
            string sProgram = System.IO.Path.Combine(PathDef.InstallalationPath, WEB_SUPPORT_PROGRAM);
            try
            {
                if (System.IO.File.Exists(sProgram))
                {
                    System.Diagnostics.Process.Start(sProgram);
                }
                else
                {
                    _UIFacade.ShowInfoMessage(UserMessages.MSG_TEAMVIEWER_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private const string WEB_SUPPORT_PROGRAM = "SydefenWebSupport.exe";

        /// <summary>
        /// Uploads the solution to a server the discovery finds (after saving it).
        /// </summary>
        public void UploadSolution()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() == SolutionState.NO_SOLUTION || !SaveSolution(true))
            {
                return;
            }
            SydefenServerInfo esi = new SydefenServerInfo();
            bool bIncludeRtDb = false;
            if (!_Discovery.Discover(ref esi, ref bIncludeRtDb, false))
            {
                return;
            }
            try
            {
                UpdateUI(UIUpdateCommand.PopUpShow, null);
                if (!new Sydefen.Editor.UI.ServerDiscovery.SolutionUploader().Upload(esi, ComponentModelFacade.Singleton, bIncludeRtDb))
                {
                    _UIFacade.ShowErrorMessage(UserMessages.ERR_MSG_DURING_UPLOAD);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
                _UIFacade.ShowErrorMessage(ex.Message);
            }
            finally
            {
                UpdateUI(UIUpdateCommand.PopUpClose, null);
            }
        }
        #endregion Users, images, web support

        #region Nets
        /// <summary>
        /// Shows the members of a net of the active project.
        /// </summary>
        public void GetNetInfo(uint NetId)
        {
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            SydefenNet net = project != null ? project.Nets.Find(n => n.NETID == NetId) : null;
            if (net == null)
            {
                _UIFacade.ShowInfoMessage(CommonDef.GetNetName(NetId) + ": -");
                return;
            }
            StringBuilder sb = new StringBuilder(net.Name).AppendLine();
            foreach (NetworkSharedPropertyInfo member in net.SPs)
            {
                ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(member.ComponentID);
                sb.AppendLine((ci != null ? ci.Name : member.ComponentID.ToString()) + "." + member.SPName);
            }
            _UIFacade.ShowInfoMessage(sb.ToString());
        }

        /// <summary>
        /// Lists the nets of the active project that join shared properties of one component
        /// (a component talking to itself) or have fewer than two members.
        /// </summary>
        public void CheckSPsInSameNet()
        {
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            if (project == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (SydefenNet net in project.Nets)
            {
                if (net.SPs.Count < 2)
                {
                    sb.AppendLine(net.Name + ": " + net.SPs.Count);
                }
                foreach (IGrouping<PPCID, NetworkSharedPropertyInfo> g in net.SPs.GroupBy(m => m.ComponentID).Where(g => g.Count() > 1))
                {
                    ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(g.Key);
                    sb.AppendLine(net.Name + ": " + (ci != null ? ci.Name : g.Key.ToString()) + " (" + string.Join(", ", g.Select(m => m.SPName)) + ")");
                }
            }
            _UIFacade.ShowInfoMessage(sb.Length > 0 ? sb.ToString() : "OK");
        }
        #endregion Nets

        #region Developer tools
        /// <summary>
        /// Creates a component of every registered type on the active page (a test of every
        /// component's creation).
        /// </summary>
        public void OnCreateAllComponents()
        {
            CreateComponents(cti => true);
        }

        /// <summary>
        /// Creates a component of every container type (panel, macro panel) on the active page.
        /// </summary>
        public void OnCreateContainerComponents()
        {
            CreateComponents(cti => cti.ViewModelTypeName.Contains("Panel"));
        }

        private void CreateComponents(Func<IComponentTypeInfo, bool> filter)
        {
            PPCID PageID = _PageViews.GetActivePageID();
            if (PageID.IsEmpty())
            {
                return;
            }
            int nX = 0;
            foreach (IComponentTypeInfo cti in ItemsProvider.Singleton.GetComponentTypeInfoList().Where(filter).ToList())
            {
                _PageDesigner.ep_ComponentCreateDragAndDrop(nX % 1000, nX / 1000 * 60, PageID, cti);
                nX += 110;
            }
        }

        /// <summary>
        /// Copies everything of the active page to the clipboard and pastes it on the page (a
        /// test of copy and paste).
        /// </summary>
        public void OnCopynPasteTest()
        {
            OnCopyPageSelectAll();
            CopyInternal(false, true);
            OnCopyPagePage();
        }

        /// <summary>
        /// Shows the page again and traces how long its views took to be made.
        /// </summary>
        public void MeasureControlCreation()
        {
            PPCID PageID = _PageViews.GetActivePageID();
            if (PageID.IsEmpty())
            {
                return;
            }
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            ReloadPage(PageID);
            sw.Stop();
            string sResult = string.Format("Views of page {0} made in {1} ms", PageID, sw.ElapsedMilliseconds);
            SimpleTrace.Info(sResult);
            _UIFacade.ShowInfoMessage(sResult);
        }
        #endregion Developer tools
    }
}
