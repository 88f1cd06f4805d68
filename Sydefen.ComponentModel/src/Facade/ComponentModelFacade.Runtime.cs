using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Database;
using Sydefen.Utils.Files;
using Sydefen.Utils.Paths;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// Creating components and view models from the type infos, and their life cycle.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Attributes
        private readonly Dictionary<string, Assembly> _Assemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<SydefenComponent, IDatabaseAccess> _DataStores = new Dictionary<SydefenComponent, IDatabaseAccess>();
        private bool _Running;
        private bool _SimulationOn;
        private PPCID _RunningProject;
        private LocalLayerCommunication _LocalCommunication;
        #endregion Attributes

        #region Start / Stop
        /// <summary>
        /// Starts the components and view models of a project: every component is turned on,
        /// then each sends its start values (SendValuesAfterAllComponentsAreTurnedOn) and the
        /// connection components open their connections (StartConnection); the view
        /// models likewise (TurnOn, AfterAllComponentsAreTurnedOn). When no way to the views is
        /// set (no server or client layer), components and view models of this process are joined
        /// directly. In the editor this is the simulation.
        /// </summary>
        public void Start(PPCID ProjID)
        {
            lock (_Lock)
            {
                if (_Running)
                {
                    return;
                }
                _Running = true;
                _RunningProject = ProjID.ToProjID();
            }

            if (LayerCommunicationFacade.Singleton.CommunicationStrategy == null)
            {
                _LocalCommunication = new LocalLayerCommunication(this);
                LayerCommunicationFacade.Singleton.CommunicationStrategy = _LocalCommunication;
            }
            ComponentCommunicationFacade.Singleton = _Router;
            _SimulationOn = AppFunctions.IsEditor();

            List<SydefenComponent> components = GetAllComponents(_RunningProject);
            foreach (SydefenComponent component in components)
            {
                Call(component, "TurnOn", component.TurnOn);
            }
            foreach (SydefenComponent component in components)
            {
                Call(component, "SendValuesAfterAllComponentsAreTurnedOn", component.SendValuesAfterAllComponentsAreTurnedOn);
            }
            // The connection components open their links (bus, gateway) once every component is on.
            foreach (SydefenComponent component in components)
            {
                Call(component, "StartConnection", component.StartConnection);
            }

            List<SydefenVisibleComponentViewModel> viewModels = GetVisibleViewModels(_RunningProject);
            foreach (SydefenVisibleComponentViewModel vm in viewModels)
            {
                if (_SimulationOn)
                {
                    InvokeOnViews(vm.SimulationOn);
                }
                InvokeOnViews(vm.TurnOn);
            }
            foreach (SydefenVisibleComponentViewModel vm in viewModels)
            {
                InvokeOnViews(vm.AfterAllComponentsAreTurnedOn);
            }
        }

        /// <summary>
        /// Stops the components and view models that Start started.
        /// </summary>
        public void Stop()
        {
            PPCID projID;
            lock (_Lock)
            {
                if (!_Running)
                {
                    return;
                }
                _Running = false;
                projID = _RunningProject;
            }

            foreach (SydefenComponent component in GetAllComponents(projID))
            {
                Call(component, "TurnOff", component.TurnOff);
                if (_SimulationOn)
                {
                    Call(component, "SimulationOff", component.SimulationOff);
                }
            }
            foreach (SydefenVisibleComponentViewModel vm in GetVisibleViewModels(projID))
            {
                InvokeOnViews(vm.TurnOff);
                if (_SimulationOn)
                {
                    InvokeOnViews(vm.SimulationOff);
                }
            }
            _SimulationOn = false;

            if (ComponentCommunicationFacade.Singleton == _Router)
            {
                ComponentCommunicationFacade.Singleton = null;
            }
            if (_LocalCommunication != null && LayerCommunicationFacade.Singleton.CommunicationStrategy == _LocalCommunication)
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
            }
            _LocalCommunication = null;
        }

        /// <summary>
        /// true while the editor runs the components (simulation).
        /// </summary>
        public bool IsSimulationOn()
        {
            return _SimulationOn;
        }

        private List<SydefenVisibleComponentViewModel> GetVisibleViewModels(PPCID ProjID)
        {
            List<SydefenVisibleComponentViewModel> result = new List<SydefenVisibleComponentViewModel>();
            foreach (SydefenComponentViewModel vm in GetAllViewModels())
            {
                SydefenVisibleComponentViewModel vvm = vm as SydefenVisibleComponentViewModel;
                if (vvm != null && vvm.ID.ToProjID() == ProjID)
                {
                    result.Add(vvm);
                }
            }
            return result;
        }

        /// <summary>
        /// A component's fault stays with the component: it is traced and the others go on.
        /// </summary>
        private static void Call(SydefenComponent component, string sStep, Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(string.Format("{0} of {1} ({2}) failed: {3}", sStep, component.Name, component.ID, ex));
            }
        }
        #endregion Start / Stop

        #region Creating components
        /// <summary>
        /// Adds a new component of the type to a page or container (ParentID): the component (not
        /// in a client, which runs none) and its view model are created and initialised, get the
        /// next free ID of the project and a name of their type. Returns the new ID.
        /// </summary>
        public PPCID AddNewComponentConglomerate(PPCID ParentID, IComponentTypeInfo cti)
        {
            SydefenProject project = GetActiveProjectObject(ParentID);
            if (project == null || cti == null)
            {
                throw new ArgumentException("Page not loaded: " + ParentID.ToString());
            }
            return AddNewComponentConglomerate(ParentID, new PPCID(ParentID.ProjID, ParentID.PageID, GetNextComponentNumber(project)), GetNewComponentName(project, cti), cti);
        }

        /// <summary>
        /// Adds a component of the type with the given ID and name (the editor's redo of a created
        /// component); a container parent holds it then. The page is marked modified.
        /// </summary>
        public PPCID AddNewComponentConglomerate(PPCID ParentID, PPCID ID, string sName, IComponentTypeInfo cti)
        {
            SydefenProject project = GetActiveProjectObject(ParentID);
            SydefenPage page = GetLoadedPage(ParentID);
            if (project == null || page == null || cti == null)
            {
                throw new ArgumentException("Page not loaded: " + ParentID.ToString());
            }
            ComponentInfo ci = new ComponentInfo()
            {
                ID = ID,
                ParentID = ParentID,
                Name = sName,
                Type = cti.ComponentTypeName
            };

            SydefenComponent component = AppFunctions.IsClient() ? null : CreateComponent(cti);
            SydefenComponentViewModel vm = CreateViewModel(cti);
            if (component != null)
            {
                SetUpComponent(project, component, ci);
                component.InitStaticProperties();
                component.InitDynamicProperties();
                component.AfterLoad();
            }
            if (vm != null)
            {
                SetUpViewModel(vm, ci);
                vm.InitStaticProperties();
                vm.IsMasterPageComponent = page.Info.IsMasterPage;
                vm.AfterLoad();
            }

            lock (_Lock)
            {
                page.Info.Components.Add(ci);
                if (component != null)
                {
                    page.Components.Add(ID, component);
                }
                if (vm != null)
                {
                    page.PageViewModel.ViewModels[ID] = vm;
                }
            }
            AddToContainer(ParentID, ID);
            SetPageModified(ID, true);
            TurnOnIfRunning(ID, component, vm);
            return ID;
        }

        /// <summary>
        /// A component added while its project runs is turned on and sends its start values.
        /// </summary>
        private void TurnOnIfRunning(PPCID ID, SydefenComponent component, SydefenComponentViewModel vm)
        {
            if (_Running && ID.ToProjID() == _RunningProject)
            {
                if (component != null)
                {
                    Call(component, "TurnOn", component.TurnOn);
                    Call(component, "SendValuesAfterAllComponentsAreTurnedOn", component.SendValuesAfterAllComponentsAreTurnedOn);
                }
                SydefenVisibleComponentViewModel vvm = vm as SydefenVisibleComponentViewModel;
                if (vvm != null)
                {
                    InvokeOnViews(vvm.TurnOn);
                }
            }
        }

        private uint GetNextComponentNumber(SydefenProject project)
        {
            uint nMax = 0;
            lock (_Lock)
            {
                foreach (SydefenPage page in project.Pages.Values)
                {
                    foreach (ComponentInfo ci in page.Info.Components)
                    {
                        nMax = Math.Max(nMax, ci.ID.CompID);
                    }
                }
            }
            return nMax + 1;
        }

        /// <summary>
        /// The type's name without "Component", numbered: Counter1, Counter2, ...
        /// </summary>
        private string GetNewComponentName(SydefenProject project, IComponentTypeInfo cti)
        {
            string sBase = cti.ComponentTypeName;
            if (sBase.EndsWith("Component", StringComparison.Ordinal) && sBase.Length > "Component".Length)
            {
                sBase = sBase.Substring(0, sBase.Length - "Component".Length);
            }
            HashSet<string> used = new HashSet<string>();
            lock (_Lock)
            {
                foreach (SydefenPage page in project.Pages.Values)
                {
                    foreach (ComponentInfo ci in page.Info.Components)
                    {
                        used.Add(ci.Name);
                    }
                }
            }
            int n = 1;
            while (used.Contains(sBase + n))
            {
                n++;
            }
            return sBase + n;
        }

        /// <summary>
        /// Hands a component what the runtime gives it: ID, name, number, the nets, the way to
        /// its views, the store of its runtime values and, where it keeps configuration values,
        /// the runtime configuration store; where it keeps records, its own database.
        /// </summary>
        private void SetUpComponent(SydefenProject project, SydefenComponent component, ComponentInfo ci)
        {
            component.ID = ci.ID;
            component.Name = ci.Name;
            component.AutoIncrementID = ci.ID.CompID;
            component.CommunicationFacade = _Router;
            component.RTValueStore = project.RTValueStore;
            component.SolutionPath = SolutionPath;
            IDataConfigAccess configAccess = component as IDataConfigAccess;
            if (configAccess != null && project.ConfigDbAccess != null)
            {
                Call(component, "ConnectToRTConfigDataStore", () => configAccess.ConnectToRTConfigDataStore(project.ConfigDbAccess));
            }
            IDataStoreAccess storeAccess = component as IDataStoreAccess;
            if (storeAccess != null && project.ConfigDbAccess != null)
            {
                Call(component, "ConnectToDataStore", () => storeAccess.ConnectToDataStore(OpenDataStore(project, component, storeAccess)));
            }
            SydefenVisibleComponent visible = component as SydefenVisibleComponent;
            if (visible != null)
            {
                visible.ViewCommunication = _ViewCommunication;
                visible.MakroContainerAutoID = ci.MakroContainerAutoID;
            }
        }

        /// <summary>
        /// Opens the component's own database (named by its data store identifier, in the
        /// project's database folder); it is closed when the component is unloaded.
        /// </summary>
        private IDatabaseAccess OpenDataStore(SydefenProject project, SydefenComponent component, IDataStoreAccess storeAccess)
        {
            SQLiteDatabaseAccess db = new SQLiteDatabaseAccess();
            db.InitializeConnectionToDatabase(Path.Combine(Path.Combine(project.ProjectPath, PathNameGenerator.GetProjectDBPathName()),
                FileNameGenerator.GetDatabaseFileName(storeAccess.GetDataStoreIdentifier())), new List<KeyValuePair<string, string>>());
            lock (_DataStores)
            {
                _DataStores[component] = db;
            }
            return db;
        }

        private void CloseDataStore(SydefenComponent component)
        {
            IDatabaseAccess db;
            lock (_DataStores)
            {
                if (!_DataStores.TryGetValue(component, out db))
                {
                    return;
                }
                _DataStores.Remove(component);
            }
            Call(component, "DisconnectFromDataStore", ((IDataStoreAccess)component).DisconnectFromDataStore);
            db.DisposeDatabaseConnection();
        }

        private static void SetUpViewModel(SydefenComponentViewModel vm, ComponentInfo ci)
        {
            vm.ID = ci.ID;
            vm.Parent = ci.ParentID;
            vm.Name = ci.Name;
            vm.LayerID = ci.LayerID;
        }

        private SydefenComponent CreateComponent(IComponentTypeInfo cti)
        {
            return CreateInstance(cti.ComponentTypeAssemblyFile, cti.ComponentTypeNamespace, cti.ComponentTypeName) as SydefenComponent;
        }

        private SydefenComponentViewModel CreateViewModel(IComponentTypeInfo cti)
        {
            return CreateInstance(cti.ViewModelTypeAssemblyFile, cti.ViewModelTypeNamespace, cti.ViewModelTypeName) as SydefenComponentViewModel;
        }

        /// <summary>
        /// Creates an object of a type the type infos name by assembly file, namespace and name;
        /// the assembly is looked for beside this one. null (traced) if it can't be had.
        /// </summary>
        private object CreateInstance(string sAssemblyFile, string sNamespace, string sTypeName)
        {
            try
            {
                Type type = ResolveType(sAssemblyFile, sNamespace + "." + sTypeName);
                if (type == null)
                {
                    SimpleTrace.Warning("Type not found: " + sNamespace + "." + sTypeName + " in " + sAssemblyFile);
                    return null;
                }
                return Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Creating " + sNamespace + "." + sTypeName + " failed: " + ex);
                return null;
            }
        }

        private Type ResolveType(string sAssemblyFile, string sFullName)
        {
            if (string.IsNullOrEmpty(sAssemblyFile))
            {
                return null;
            }
            Assembly assembly;
            lock (_Assemblies)
            {
                if (!_Assemblies.TryGetValue(sAssemblyFile, out assembly))
                {
                    string sName = Path.GetFileNameWithoutExtension(sAssemblyFile);
                    foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (string.Equals(loaded.GetName().Name, sName, StringComparison.OrdinalIgnoreCase))
                        {
                            assembly = loaded;
                            break;
                        }
                    }
                    if (assembly == null)
                    {
                        string sPath = Path.Combine(Path.GetDirectoryName(typeof(ComponentModelFacade).Assembly.Location), sAssemblyFile);
                        if (File.Exists(sPath))
                        {
                            assembly = Assembly.LoadFrom(sPath);
                        }
                    }
                    _Assemblies[sAssemblyFile] = assembly;
                }
            }
            return assembly != null ? assembly.GetType(sFullName) : null;
        }

        /// <summary>
        /// The type info of a component type ("Namespace.Name"); null if none is registered.
        /// </summary>
        private static IComponentTypeInfo GetTypeInfo(string sComponentType)
        {
            return ItemsProvider.Singleton.GetComponentTypeInfo(sComponentType);
        }
        #endregion Creating components
    }
}
