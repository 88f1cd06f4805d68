using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Serialization;
using Sydefen.Utils.Database.RunTimeDataStore;
using Sydefen.Utils.Files;
using Sydefen.Utils.MediaManager;
using Sydefen.Utils.Paths;
using Sydefen.Utils.UserManagement;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// Loading and saving a solution: the solution folder holds &lt;Name&gt;.SydefenV3Solution,
    /// Solution.SydefenSolutionInfo and one folder a project (PRJnnnn: Project.SydefenNet,
    /// Project.SydefenUser, DBs) with one folder a page (PAGnnnn: Page.SydefenComponents,
    /// Page.SydefenViewModels, Page.SydefenPageViewModel).
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Constants
        /// <summary>
        /// Properties the component model sets itself; they are saved for the readers of the
        /// files and not loaded back as properties.
        /// </summary>
        private const string EP_ID = "ID";
        private const string EP_NAME = "Name";
        private const string EP_PARENT = "Parent";
        private const string EP_AUTOINCREMENTID = "AutoIncrementID";

        private const string RUNTIME_DB = "RunTimeConfigData";
        #endregion Constants

        #region Loading
        /// <summary>
        /// The format version of a solution's files and the program version that wrote them.
        /// </summary>
        public int GetSerializationVersion(string sSolutionFile, out Version slnVersion)
        {
            int nSerV;
            SolutionFiles.ReadSolutionInfo(GetSolutionInfoFile(sSolutionFile), out nSerV, out slnVersion);
            return nSerV;
        }

        /// <summary>
        /// Loads a solution: its projects with their users and nets, every page with its view
        /// model, the components (not in a client, which runs none) and their view models,
        /// created from the type infos of the items provider. Each component and view model gets
        /// its static properties, then the saved values, then its dynamic properties; when all
        /// are there and the nets are joined, each gets AfterLoad. Files of another format version
        /// are refused (they are converted first). The first project becomes the active one.
        /// </summary>
        public bool LoadSolution(string sSolutionFile, ILoadSolutionUserReply lsur, SolutionHandlingInfo shi)
        {
            if (GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                UnloadSolution(false);
            }
            if (shi != null && shi.ZipSolution)
            {
                SimpleTrace.Error("Zipped solutions are not loaded: " + sSolutionFile);
                return false;
            }

            try
            {
                int nSerV;
                Version version;
                SolutionInfo si = SolutionFiles.ReadSolutionInfo(GetSolutionInfoFile(sSolutionFile), out nSerV, out version);
                if (nSerV != SerializationVersion.Singleton.ActualVersion)
                {
                    SimpleTrace.Error(string.Format("Solution {0} has format version {1}, this program reads {2}.", sSolutionFile, nSerV, SerializationVersion.Singleton.ActualVersion));
                    return false;
                }

                SydefenSolution solution = new SydefenSolution(si, sSolutionFile);
                string sSolutionPath = Path.GetDirectoryName(Path.GetFullPath(sSolutionFile));
                _UserReply = lsur;
                foreach (ProjectInfo pi in si.Projects)
                {
                    solution.Projects.Add(LoadProject(pi, Path.Combine(sSolutionPath, PathNameGenerator.GetProjectDirName(pi.ID)), lsur));
                }

                lock (_Lock)
                {
                    _Solution = solution;
                    _ActiveProject = si.Projects.Count > 0 ? si.Projects[0].ID : new PPCID();
                    _SolutionState = SolutionState.SOLUTION_LOADED;
                }
                LoadedSolutionProperties.Singleton.SolutionPath = sSolutionPath;
                SydefenProject active = solution.GetProject(_ActiveProject);
                LoadedSolutionProperties.Singleton.ProjectPath = active != null ? active.ProjectPath : string.Empty;

                foreach (SydefenProject project in solution.Projects)
                {
                    foreach (PageInfo page in GetAllPageInfos(project.Info.Pages))
                    {
                        LoadPageFromFiles(project, page);
                    }
                    ApplyNets(project);
                }
                foreach (SydefenProject project in solution.Projects)
                {
                    AfterLoad(project);
                }
                return true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Loading solution " + sSolutionFile + " failed: " + ex);
                UnloadSolution(false);
                return false;
            }
        }

        /// <summary>
        /// A loaded page; pages are loaded with their solution.
        /// </summary>
        public SydefenPage LoadPage(PPCID PageID, ILoadSolutionUserReply lsur, bool bHoldInCache)
        {
            return GetLoadedPage(PageID);
        }

        private SydefenProject LoadProject(ProjectInfo pi, string sProjectPath, ILoadSolutionUserReply lsur)
        {
            SydefenProject project = new SydefenProject(pi, sProjectPath);

            string sUserFile = Path.Combine(sProjectPath, FileNameGenerator.GetProjectUserManagementFileName());
            EiSUserManager um;
            if (File.Exists(sUserFile))
            {
                using (FileStream fs = File.OpenRead(sUserFile))
                {
                    um = (EiSUserManager)XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserManager)).Deserialize(fs);
                }
            }
            else
            {
                um = new EiSUserManager();
                um.Initialize();
            }
            um.SetLogin(lsur);
            project.UserManager = um;

            project.Nets.AddRange(SolutionFiles.ReadNets(Path.Combine(sProjectPath, FileNameGenerator.GetProjectNetworkFileName())));

            ProjectMediaManager pmm = new ProjectMediaManager();
            pmm.Initialize();
            project.ProjectMediaManager = pmm;

            if (!AppFunctions.IsClient())
            {
                project.RTValueStore = OpenRTValueStore(sProjectPath);
                project.ConfigDbAccess = new Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager();
                project.ConfigDbAccess.Initialize(Path.Combine(Path.Combine(sProjectPath, PathNameGenerator.GetProjectDBPathName()), FileNameGenerator.GetDatabaseFileName(RUNTIME_DB)));
            }
            return project;
        }

        /// <summary>
        /// Opens the project's runtime database; without one the components keep no runtime
        /// values (traced).
        /// </summary>
        private static IRTValueStore OpenRTValueStore(string sProjectPath)
        {
            try
            {
                string sDbPath = Path.Combine(sProjectPath, PathNameGenerator.GetProjectDBPathName());
                Directory.CreateDirectory(sDbPath);
                RunTimeDataDatabaseAccessLayer db = new RunTimeDataDatabaseAccessLayer();
                db.InitRunTimeDataDatabaseAccessLayer(Path.Combine(sDbPath, FileNameGenerator.GetDatabaseFileName(RUNTIME_DB)), DatabaseDef.DatabaseType.SqliteDb);
                return new ProjectRTValueStore(db);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Runtime database not opened: " + ex.Message);
                return null;
            }
        }

        private void LoadPageFromFiles(SydefenProject project, PageInfo pi)
        {
            string sPagePath = Path.Combine(project.ProjectPath, PathNameGenerator.GetPageDirName(pi.ID));

            SydefenPageViewModel pvm = CreatePageViewModel(pi);
            string sPageVmFile = FileNameGenerator.GetPageViewModelFile(sPagePath);
            if (File.Exists(sPageVmFile))
            {
                LoadProperties(XDocument.Load(sPageVmFile).Root, pvm.GetStoredPropertyType, pvm.SetValue);
            }

            SydefenPage page = new SydefenPage(pi, pvm);
            Dictionary<PPCID, ComponentInfo> infos = pi.Components.ToDictionary(c => c.ID);

            string sComponentsFile = Path.Combine(sPagePath, FileNameGenerator.GetPageComponentsFileName());
            if (!AppFunctions.IsClient() && File.Exists(sComponentsFile))
            {
                foreach (XElement comp in XDocument.Load(sComponentsFile).Root.Elements(SolutionFiles.COMPONENT))
                {
                    ComponentInfo ci = GetComponentInfo(comp, infos);
                    IComponentTypeInfo cti = ci != null ? GetTypeInfo((string)comp.Attribute("Type")) : null;
                    SydefenComponent component = cti != null ? CreateComponent(cti) : null;
                    if (component == null)
                    {
                        SimpleTrace.Error("Component not loaded: " + (string)comp.Attribute("Type") + " " + (ci != null ? ci.Name : string.Empty));
                        continue;
                    }
                    SetUpComponent(project, component, ci);
                    component.InitStaticProperties();
                    LoadProperties(comp, component.GetStoredPropertyType, component.SetValue);
                    component.InitDynamicProperties();
                    page.Components[ci.ID] = component;
                }
            }

            string sViewModelsFile = Path.Combine(sPagePath, FileNameGenerator.GetPageViewModelsFileName());
            if (File.Exists(sViewModelsFile))
            {
                foreach (XElement pres in XDocument.Load(sViewModelsFile).Root.Elements(SolutionFiles.VIEWMODEL))
                {
                    ComponentInfo ci = GetComponentInfo(pres, infos);
                    IComponentTypeInfo cti = ci != null ? ItemsProvider.Singleton.GetViewModelTypeInfo((string)pres.Attribute("Type")) : null;
                    SydefenComponentViewModel vm = cti != null ? CreateViewModel(cti) : null;
                    if (vm == null)
                    {
                        SimpleTrace.Error("View model not loaded: " + (string)pres.Attribute("Type") + " " + (ci != null ? ci.Name : string.Empty));
                        continue;
                    }
                    SetUpViewModel(vm, ci);
                    vm.InitStaticProperties();
                    LoadProperties(pres, vm.GetStoredPropertyType, vm.SetValue);
                    pvm.ViewModels[ci.ID] = vm;
                }
            }

            lock (_Lock)
            {
                project.Pages[pi.ID] = page;
            }
        }

        /// <summary>
        /// The view model of a page with the settings of its info (master page, size, layers).
        /// </summary>
        private static SydefenPageViewModel CreatePageViewModel(PageInfo pi)
        {
            SydefenPageViewModel pvm = new SydefenPageViewModel();
            pvm.ID = pi.ID;
            pvm.Name = pi.Name;
            pvm.InitStaticProperties();
            pvm.IsMasterPage = pi.IsMasterPage;
            pvm.EditorLayer = pi.Layers;
            MasterPageSolutionInfo master = new MasterPageSolutionInfo();
            if (!pi.MasterPageID.IsEmpty())
            {
                master.SetSelectedPageFromPageId(pi.MasterPageID);
            }
            pvm.MasterPageID = master;
            if (pi.HorizontalResolution > 0 && pi.VerticalResolution > 0)
            {
                pvm.Width = (int)pi.HorizontalResolution;
                pvm.Height = (int)pi.VerticalResolution;
            }
            return pvm;
        }

        /// <summary>
        /// The info of a saved component or view model, found by its ID property.
        /// </summary>
        private static ComponentInfo GetComponentInfo(XElement element, Dictionary<PPCID, ComponentInfo> infos)
        {
            XElement ep = element.Elements(SolutionFiles.PROPERTY).FirstOrDefault(e => (string)e.Attribute("Name") == EP_ID);
            XElement id = ep != null ? ep.Elements().FirstOrDefault() : null;
            ComponentInfo ci = null;
            if (id != null)
            {
                infos.TryGetValue(PPCID.Parse(id.Value), out ci);
            }
            return ci;
        }

        private static void LoadProperties(XElement element, Func<string, Type> getType, Action<string, object> setValue)
        {
            foreach (XElement ep in element.Elements(SolutionFiles.PROPERTY))
            {
                string sName = (string)ep.Attribute("Name");
                if (sName == EP_ID || sName == EP_NAME || sName == EP_PARENT || sName == EP_AUTOINCREMENTID)
                {
                    continue;
                }
                Type registered = getType(sName);
                if (registered == null)
                {
                    SimpleTrace.Warning("Saved property no longer exists: " + sName);
                    continue;
                }
                object value;
                if (SolutionFiles.ReadProperty(ep, registered, out value))
                {
                    setValue(sName, value);
                }
            }
        }

        private void AfterLoad(SydefenProject project)
        {
            List<SydefenPage> pages;
            lock (_Lock)
            {
                pages = project.Pages.Values.ToList();
            }
            foreach (SydefenPage page in pages)
            {
                foreach (SydefenComponent component in page.Components.Values)
                {
                    Call(component, "AfterLoad", component.AfterLoad);
                }
                page.PageViewModel.AfterLoad();
                foreach (SydefenComponentViewModel vm in page.PageViewModel.ViewModels.Values)
                {
                    try
                    {
                        vm.AfterLoad();
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("AfterLoad of " + vm.Name + " failed: " + ex);
                    }
                }
            }
        }

        private static IEnumerable<PageInfo> GetAllPageInfos(List<PageInfo> pages)
        {
            foreach (PageInfo page in pages)
            {
                yield return page;
                foreach (PageInfo sub in GetAllPageInfos(page.SubPages))
                {
                    yield return sub;
                }
            }
        }

        private static string GetSolutionInfoFile(string sSolutionFile)
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sSolutionFile)), FileNameGenerator.GetSolutionInfoFileName());
        }
        #endregion Loading

        #region Unloading
        /// <summary>
        /// Stops and disposes the components and view models and forgets the solution; with
        /// bSaveSolution its pages are saved first.
        /// </summary>
        public void UnloadSolution(bool bSaveSolution)
        {
            SydefenSolution solution = _Solution;
            if (solution == null)
            {
                return;
            }
            if (bSaveSolution)
            {
                foreach (SydefenProject project in solution.Projects)
                {
                    foreach (PPCID pageID in project.Pages.Keys.ToList())
                    {
                        SavePage(SolutionPath, pageID, null);
                    }
                }
            }
            Stop();

            foreach (SydefenProject project in solution.Projects)
            {
                foreach (SydefenPage page in project.Pages.Values)
                {
                    foreach (SydefenComponent component in page.Components.Values)
                    {
                        IDataConfigAccess configAccess = component as IDataConfigAccess;
                        if (configAccess != null && project.ConfigDbAccess != null)
                        {
                            Call(component, "DisconnectFromRTConfigDataStore", configAccess.DisconnectFromRTConfigDataStore);
                        }
                        CloseDataStore(component);
                        Call(component, "Dispose", component.Dispose);
                    }
                    foreach (SydefenComponentViewModel vm in page.PageViewModel.ViewModels.Values)
                    {
                        InvokeOnViews(vm.Dispose);
                    }
                    page.PageViewModel.Dispose();
                }
                ProjectRTValueStore store = project.RTValueStore as ProjectRTValueStore;
                if (store != null)
                {
                    store.Close();
                }
                if (project.ConfigDbAccess != null)
                {
                    project.ConfigDbAccess.Dispose();
                }
                if (project.UserManager != null)
                {
                    project.UserManager.Dispose();
                }
            }

            lock (_Lock)
            {
                _Solution = null;
                _ActiveProject = new PPCID();
                _SolutionState = SolutionState.NO_SOLUTION;
                _UserReply = null;
            }
            LoadedSolutionProperties.Singleton.SolutionPath = string.Empty;
            LoadedSolutionProperties.Singleton.ProjectPath = string.Empty;
        }
        #endregion Unloading

        #region Saving
        /// <summary>
        /// Saves a page into the folder of the loaded solution: the solution info (the tree of
        /// projects, pages and components), the page's components, view models and page view
        /// model, and the nets and users of its project. sBasePath is the editor's folder of
        /// solutions; the page is written where its solution was loaded from.
        /// </summary>
        public bool SavePage(string sBasePath, PPCID PageID, IUIFacade uifac)
        {
            SydefenProject project = GetActiveProjectObject(PageID);
            SydefenPage page = GetLoadedPage(PageID);
            if (project == null || page == null)
            {
                return false;
            }
            try
            {
                string sPagePath = Path.Combine(project.ProjectPath, PathNameGenerator.GetPageDirName(page.ID));
                Directory.CreateDirectory(sPagePath);

                XElement comps = new XElement(SolutionFiles.COMPONENTS_ROOT);
                XElement press = new XElement(SolutionFiles.VIEWMODELS_ROOT);
                lock (_Lock)
                {
                    SolutionFiles.WriteSolutionInfo(Path.Combine(SolutionPath, FileNameGenerator.GetSolutionInfoFileName()), _Solution.Info);
                    foreach (ComponentInfo ci in page.Info.Components)
                    {
                        AddComponentElements(page, ci, comps, press);
                    }
                    SolutionFiles.WriteNets(Path.Combine(project.ProjectPath, FileNameGenerator.GetProjectNetworkFileName()), project.Nets);
                }
                new XDocument(comps).Save(Path.Combine(sPagePath, FileNameGenerator.GetPageComponentsFileName()));
                new XDocument(press).Save(Path.Combine(sPagePath, FileNameGenerator.GetPageViewModelsFileName()));

                SydefenPageViewModel pvm = page.PageViewModel;
                XElement pagePres = new XElement(SolutionFiles.VIEWMODEL, new XAttribute("Type", pvm.GetType().FullName));
                AddProperty(pagePres, EP_ID, typeof(PPCID), page.ID);
                AddProperty(pagePres, EP_NAME, typeof(string), pvm.Name);
                SaveProperties(pagePres, pvm.GetStoredPropertyNames(), pvm.GetStoredPropertyType, pvm.GetValue);
                new XDocument(pagePres).Save(FileNameGenerator.GetPageViewModelFile(sPagePath));

                using (FileStream fs = File.Create(Path.Combine(project.ProjectPath, FileNameGenerator.GetProjectUserManagementFileName())))
                {
                    XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserManager)).Serialize(fs, project.UserManager);
                }

                foreach (SydefenComponentViewModel vm in page.PageViewModel.ViewModels.Values)
                {
                    SydefenVisibleComponentViewModel vvm = vm as SydefenVisibleComponentViewModel;
                    if (vvm != null)
                    {
                        InvokeOnViews(vvm.AfterSaving);
                    }
                }
                page.Modified = false;
                return true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Saving page " + PageID + " failed: " + ex);
                if (uifac != null)
                {
                    uifac.ShowErrorMessage(ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// The saved form of a component (COMP) and of its view model (PRES).
        /// </summary>
        private static void AddComponentElements(SydefenPage page, ComponentInfo ci, XElement comps, XElement press)
        {
            SydefenComponent component;
            if (page.Components.TryGetValue(ci.ID, out component))
            {
                XElement comp = new XElement(SolutionFiles.COMPONENT, new XAttribute("Type", component.GetType().FullName), new XElement("PID", ci.ParentID.ToString()));
                AddProperty(comp, EP_ID, typeof(PPCID), ci.ID);
                AddProperty(comp, EP_NAME, typeof(string), component.Name);
                AddProperty(comp, EP_AUTOINCREMENTID, typeof(uint), component.AutoIncrementID);
                component.OnSave();
                SaveProperties(comp, component.GetStoredPropertyNames(), component.GetStoredPropertyType, component.GetValue);
                comps.Add(comp);
            }
            SydefenComponentViewModel vm = page.PageViewModel.ViewModels[ci.ID] as SydefenComponentViewModel;
            if (vm != null)
            {
                XElement pres = new XElement(SolutionFiles.VIEWMODEL, new XAttribute("Type", vm.GetType().FullName));
                AddProperty(pres, EP_ID, typeof(PPCID), ci.ID);
                AddProperty(pres, EP_PARENT, typeof(PPCID), ci.ParentID);
                AddProperty(pres, EP_NAME, typeof(string), vm.Name);
                SaveProperties(pres, vm.GetStoredPropertyNames(), vm.GetStoredPropertyType, vm.GetValue);
                press.Add(pres);
            }
        }

        /// <summary>
        /// Writes a macro (a macro panel with the components it holds, in the order given) to a
        /// file: the components and view models as the page files hold them.
        /// </summary>
        public void ExportMakro(string sFile, PPCIDList IDs)
        {
            XElement comps = new XElement(SolutionFiles.COMPONENTS_ROOT);
            XElement press = new XElement(SolutionFiles.VIEWMODELS_ROOT);
            foreach (PPCID id in IDs)
            {
                SydefenPage page = GetLoadedPage(id);
                if (page == null)
                {
                    continue;
                }
                lock (_Lock)
                {
                    ComponentInfo ci = page.Info.Components.Find(c => c.ID == id);
                    if (ci != null)
                    {
                        AddComponentElements(page, ci, comps, press);
                    }
                }
            }
            new XDocument(new XElement("MAKRO", comps, press)).Save(sFile);
        }

        private static void AddProperty(XElement element, string sName, Type type, object value)
        {
            XElement ep = SolutionFiles.WriteProperty(sName, type, value);
            if (ep != null)
            {
                element.Add(ep);
            }
        }

        private static void SaveProperties(XElement element, List<string> names, Func<string, Type> getType, Func<string, object> getValue)
        {
            names.Sort(StringComparer.Ordinal);
            foreach (string sName in names)
            {
                AddProperty(element, sName, getType(sName), getValue(sName));
            }
        }
        #endregion Saving
    }
}
