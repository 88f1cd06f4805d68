using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Rights;
using Sydefen.Utils.UserManagement;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The component model of the process: it loads a solution (projects, pages, the components
    /// and their view models, created from the type infos of the items provider), starts and
    /// stops the components, carries the values of shared properties over their nets and the
    /// packets between components and view models, and answers what the views, the editor and
    /// the components ask about the solution. One instance a process (Singleton).
    /// </summary>
    public partial class ComponentModelFacade : IModelFacade
    {
        #region Delegates
        /// <summary>
        /// The logged-in user changed.
        /// </summary>
        public delegate void UserChangedDelegate();
        #endregion Delegates

        #region Attributes
        private static readonly ComponentModelFacade _Singleton = new ComponentModelFacade();

        private readonly object _Lock = new object();
        private SydefenSolution _Solution;
        private SolutionState _SolutionState = SolutionState.NO_SOLUTION;
        private PPCID _ActiveProject;
        private ILoadSolutionUserReply _UserReply;

        /// <summary>
        /// Used while no project is loaded: everybody may do everything.
        /// </summary>
        private readonly EiSUserManager _NoUserManager = new EiSUserManager();
        #endregion Attributes

        #region Constructors
        private ComponentModelFacade()
        {
            _Router = new SharedPropertyRouter(this);
        }
        #endregion Constructors

        #region Properties
        public static ComponentModelFacade Singleton
        {
            get { return _Singleton; }
        }

        /// <summary>
        /// The dispatcher of the views' thread; set by the programs that show views. Packets for
        /// the view models are handed over on it; without one they are handed over at once.
        /// </summary>
        public Dispatcher dispatcher;

        /// <summary>
        /// The loaded solution; null while none is loaded.
        /// </summary>
        public SydefenSolution Solution
        {
            get { return _Solution; }
        }

        /// <summary>
        /// Info of the loaded solution; null while none is loaded.
        /// </summary>
        public SolutionInfo SolutionInfo
        {
            get { return _Solution != null ? _Solution.Info : null; }
        }

        /// <summary>
        /// Folder of the loaded solution; empty while none is loaded.
        /// </summary>
        public string SolutionPath
        {
            get { return _Solution != null ? System.IO.Path.GetDirectoryName(_Solution.SolutionFile) : string.Empty; }
        }

        /// <summary>
        /// Users and rights of the active project.
        /// </summary>
        public EiSUserManager UserManager
        {
            get
            {
                SydefenProject project = GetActiveProjectObject(_ActiveProject);
                return project != null && project.UserManager != null ? project.UserManager : _NoUserManager;
            }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Raised when the logged-in user changed.
        /// </summary>
        public event UserChangedDelegate OnUserChanged;

        /// <summary>
        /// Tells the views that the logged-in user changed: each view model applies the rights of
        /// the new user, then OnUserChanged is raised.
        /// </summary>
        public void FireUserChangedEvent()
        {
            foreach (SydefenComponentViewModel vm in GetAllViewModels())
            {
                SydefenVisibleComponentViewModel vvm = vm as SydefenVisibleComponentViewModel;
                if (vvm != null)
                {
                    InvokeOnViews(vvm.ApplyUserRights);
                }
            }

            UserChangedDelegate handler = OnUserChanged;
            if (handler != null)
            {
                handler();
            }
        }
        #endregion Events

        #region Solution
        public SolutionState GetSolutionState()
        {
            return _SolutionState;
        }

        public SolutionID GetSolutionID()
        {
            return _Solution != null ? _Solution.Info.ID : new SolutionID();
        }

        public string GetSolutionName()
        {
            return _Solution != null ? _Solution.Info.Name : string.Empty;
        }

        /// <summary>
        /// The project the editor edits or the client shows.
        /// </summary>
        public PPCID GetActiveProject()
        {
            return _ActiveProject;
        }

        public void SetActiveProjectID(PPCID ProjID)
        {
            _ActiveProject = ProjID.ToProjID();
        }

        public SydefenProject GetActiveProjectObject(PPCID ProjID)
        {
            SydefenSolution solution = _Solution;
            return solution != null ? solution.GetProject(ProjID) : null;
        }

        /// <summary>
        /// The info of a page of the solution; null if there is none with this ID.
        /// </summary>
        public PageInfo GetPageInfo(PPCID PageID)
        {
            SydefenProject project = GetActiveProjectObject(PageID);
            return project != null ? FindPageInfo(project.Info.Pages, PageID.ToPageID()) : null;
        }

        private static PageInfo FindPageInfo(List<PageInfo> pages, PPCID PageID)
        {
            foreach (PageInfo page in pages)
            {
                if (page.ID == PageID)
                {
                    return page;
                }
                PageInfo sub = FindPageInfo(page.SubPages, PageID);
                if (sub != null)
                {
                    return sub;
                }
            }
            return null;
        }

        /// <summary>
        /// The pages of the solution as the page switches offer them.
        /// </summary>
        public void FillSwitchPageSolutionInfo(SwitchPageSolutionInfo spsi)
        {
            if (spsi == null || _Solution == null)
            {
                return;
            }
            spsi.Projects.Clear();
            foreach (ProjectInfo pi in _Solution.Info.Projects)
            {
                SwitchPageProjectInfo sppi = new SwitchPageProjectInfo() { ProjectID = pi.ID, ProjectName = pi.Name };
                foreach (PageInfo page in pi.Pages)
                {
                    sppi.Pages.Add(CreateSwitchPageInfo(page, pi.Name));
                }
                spsi.Projects.Add(sppi);
            }
        }

        private static SwitchPageInfo CreateSwitchPageInfo(PageInfo page, string sProjectName)
        {
            SwitchPageInfo spi = new SwitchPageInfo() { PageID = page.ID, PageName = page.Name, ProjectName = sProjectName, IsMasterPage = page.IsMasterPage };
            foreach (PageInfo sub in page.SubPages)
            {
                spi.SubPages.Add(CreateSwitchPageInfo(sub, sProjectName));
            }
            return spi;
        }

        /// <summary>
        /// Project and page the client starts with: the start page of the logged-in user, else
        /// the main page of the first project.
        /// </summary>
        public void GetStartProjectAndPageIDForClient(ref PPCID ProjectID, ref PPCID PageID)
        {
            if (_Solution == null || _Solution.Info.Projects.Count == 0)
            {
                return;
            }
            ProjectInfo pi = _Solution.Info.GetProject(_ActiveProject) ?? _Solution.Info.Projects[0];
            ProjectID = pi.ID;
            PPCID userStart = UserManager.GetStartPage();
            PageID = !userStart.IsEmpty() ? userStart : pi.MainPage;
        }

        /// <summary>
        /// Name of the client screen a view runs on; a client shows one screen, the main one.
        /// </summary>
        public string GetSelectedStartPage(string Uid)
        {
            return Startpage.GetClientScreenNameForMain();
        }

        /// <summary>
        /// Component and page name of every component of the active project, for the search of
        /// the lookup editor.
        /// </summary>
        public List<string[]> GetComponentInfoForLookUp()
        {
            List<string[]> result = new List<string[]>();
            SydefenProject project = GetActiveProjectObject(_ActiveProject);
            if (project != null)
            {
                AddComponentInfoForLookUp(project.Info.Pages, result);
            }
            return result;
        }

        private static void AddComponentInfoForLookUp(List<PageInfo> pages, List<string[]> result)
        {
            foreach (PageInfo page in pages)
            {
                foreach (ComponentInfo ci in page.Components)
                {
                    result.Add(new string[] { ci.Name, page.Name });
                }
                AddComponentInfoForLookUp(page.SubPages, result);
            }
        }

        /// <summary>
        /// A resource of the views' application (styles); null outside a WPF application.
        /// </summary>
        public object FindResource(object resourceKey)
        {
            Application app = Application.Current;
            return app != null ? app.TryFindResource(resourceKey) : null;
        }
        #endregion Solution

        #region Components and view models
        /// <summary>
        /// The component of this ID; null if none is loaded (a client runs none).
        /// </summary>
        public SydefenComponent GetComponent(PPCID ID)
        {
            SydefenPage page = GetLoadedPage(ID);
            SydefenComponent component = null;
            if (page != null)
            {
                lock (_Lock)
                {
                    page.Components.TryGetValue(ID, out component);
                }
            }
            return component;
        }

        /// <summary>
        /// The view model of a component; null if its page is not loaded.
        /// </summary>
        public SydefenComponentViewModel GetViewModel(PPCID ID)
        {
            SydefenPage page = GetLoadedPage(ID);
            if (page == null)
            {
                return null;
            }
            lock (_Lock)
            {
                return page.PageViewModel.ViewModels[ID] as SydefenComponentViewModel;
            }
        }

        /// <summary>
        /// The view models of a page that match the filter (all without one).
        /// </summary>
        public SydefenComponentViewModelList GetViewModels(PPCID PageID, Predicate<SydefenComponentViewModel> filter = null)
        {
            SydefenComponentViewModelList result = new SydefenComponentViewModelList();
            SydefenPage page = GetLoadedPage(PageID);
            if (page != null)
            {
                lock (_Lock)
                {
                    foreach (SydefenComponentViewModel vm in page.PageViewModel.ViewModels.Values)
                    {
                        if (filter == null || filter(vm))
                        {
                            result.Add(vm);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The view model of a loaded page; null if the page is not loaded.
        /// </summary>
        public SydefenPageViewModel GetExistingPageViewModel(PPCID PageID)
        {
            SydefenPage page = GetLoadedPage(PageID);
            return page != null ? page.PageViewModel : null;
        }

        /// <summary>
        /// A property of a component's view model.
        /// </summary>
        public object GetPropertyValue(PPCID ID, string sInternalPropertyName)
        {
            SydefenComponentViewModel vm = GetViewModel(ID);
            return vm != null ? vm.GetValue(sInternalPropertyName) : null;
        }

        private SydefenPage GetLoadedPage(PPCID ID)
        {
            SydefenProject project = GetActiveProjectObject(ID);
            if (project == null)
            {
                return null;
            }
            SydefenPage page;
            lock (_Lock)
            {
                project.Pages.TryGetValue(ID.ToPageID(), out page);
            }
            return page;
        }

        private List<SydefenComponentViewModel> GetAllViewModels()
        {
            List<SydefenComponentViewModel> result = new List<SydefenComponentViewModel>();
            SydefenSolution solution = _Solution;
            if (solution == null)
            {
                return result;
            }
            lock (_Lock)
            {
                foreach (SydefenProject project in solution.Projects)
                {
                    foreach (SydefenPage page in project.Pages.Values)
                    {
                        foreach (SydefenComponentViewModel vm in page.PageViewModel.ViewModels.Values)
                        {
                            result.Add(vm);
                        }
                    }
                }
            }
            return result;
        }

        private List<SydefenComponent> GetAllComponents(PPCID ProjID)
        {
            List<SydefenComponent> result = new List<SydefenComponent>();
            SydefenProject project = GetActiveProjectObject(ProjID);
            if (project == null)
            {
                return result;
            }
            lock (_Lock)
            {
                foreach (SydefenPage page in project.Pages.Values)
                {
                    result.AddRange(page.Components.Values);
                }
            }
            return result;
        }

        /// <summary>
        /// The components of a button matrix of the active project by name: those whose name is
        /// "first_row_last" (first and last underscore parts as given), as the multiconverter's
        /// matrix function reads their states.
        /// </summary>
        public Dictionary<string, object> GetMatrixButtonState(string first, string last)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (SydefenComponent component in GetAllComponents(_ActiveProject))
            {
                string[] parts = component.Name != null ? component.Name.Split('_') : new string[0];
                if (parts.Length > 2 && parts[0] == first && parts[parts.Length - 1] == last)
                {
                    result[component.Name] = component;
                }
            }
            return result;
        }
        #endregion Components and view models

        #region Users
        /// <summary>
        /// Logs in the user of a user package (name and password, as the client sends them).
        /// </summary>
        public void SetLoggedInUser(string sUserPackage)
        {
            UserManager.SetLoggedInUser(sUserPackage);
            FireUserChangedEvent();
        }

        /// <summary>
        /// The users, groups and rights of a project; empty if it is not loaded.
        /// </summary>
        public UserManagerInfo GetUserInfos(PPCID ProjID)
        {
            UserManagerInfo umi = new UserManagerInfo();
            SydefenProject project = GetActiveProjectObject(ProjID);
            if (project != null && project.UserManager != null)
            {
                project.UserManager.GetUserManagerInfo(umi);
            }
            return umi;
        }

        /// <summary>
        /// Fills the given info with the users, groups and rights of a project (left as it is if
        /// the project is not loaded).
        /// </summary>
        public void FillUserManagerInfo(PPCID ProjID, UserManagerInfo umi)
        {
            SydefenProject project = GetActiveProjectObject(ProjID);
            if (umi != null && project != null && project.UserManager != null)
            {
                project.UserManager.GetUserManagerInfo(umi);
            }
        }

        /// <summary>
        /// true if the logged-in user may see the page; asks for a login when WithLogin is set
        /// and the user may not.
        /// </summary>
        public bool HasUserPageRights(PPCID PageID, bool WithLogin)
        {
            return UserManager.PageAuthorization(PageID.ToPageID(), WithLogin);
        }

        /// <summary>
        /// true if the logged-in user may use what rc protects; if not, the user is asked to log
        /// in and the new user's rights decide. A changed user is told to the views.
        /// </summary>
        public bool UsableAuthorizationWithLogin(RightsConfiguration rc, PPCID PageID)
        {
            bool bUserChanged = false;
            bool bRet = UserManager.UsableAuthorizationWithLogin(rc, ref PageID, ref bUserChanged);
            if (bUserChanged)
            {
                FireUserChangedEvent();
            }
            return bRet;
        }

        /// <summary>
        /// true if the logged-in user may change values of the view; if not, the user is asked to
        /// log in and the rights of the new user decide.
        /// </summary>
        public bool ModifiableAuthorizationWithLogin(RightsConfiguration rc, PPCID PageID)
        {
            bool bUserChanged = false;
            bool bRet = UserManager.ModifiableAuthorizationWithLogin(rc, ref PageID, ref bUserChanged);
            if (bUserChanged)
            {
                FireUserChangedEvent();
            }
            return bRet;
        }
        #endregion Users

        #region Views' thread
        /// <summary>
        /// Runs an action on the views' thread (see dispatcher), at once without one.
        /// </summary>
        private void InvokeOnViews(Action action)
        {
            try
            {
                Dispatcher d = dispatcher;
                if (d != null && !d.CheckAccess())
                {
                    d.BeginInvoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion Views' thread
    }
}
