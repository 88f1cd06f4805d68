using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Layer.Communication.Definitions;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// What the client's pages ask of the component model: the page view models, their graphics,
    /// the latest values of a page's components and the user's logoff.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Pages of the views
        /// <summary>
        /// The resources every page of the views shares; the component model keeps no graphics
        /// of its own, each page brings its own dictionary.
        /// </summary>
        public ResourceDictionary CreateDefaultResourceDictionary()
        {
            return new ResourceDictionary();
        }

        /// <summary>
        /// The view model of a page; pages are loaded with their solution. null if there is none.
        /// </summary>
        public SydefenPageViewModel LoadPageViewModel(PPCID PageID, ILoadSolutionUserReply lsur, bool bHoldInCache)
        {
            return GetExistingPageViewModel(PageID);
        }

        /// <summary>
        /// Gives the views of a page their view models' values again (after their graphics were
        /// let go on a page switch).
        /// </summary>
        public void PatchPageViewModelGrafics(PPCID PageID)
        {
            foreach (SydefenComponentViewModel vm in GetViewModels(PageID))
            {
                InvokeOnViews(vm.TriggerVisiblePropertyValues);
            }
        }

        /// <summary>
        /// The latest values of the visible components of a page (what each would send its view
        /// now), for the client ClientId.
        /// </summary>
        public List<SydefenDataPacket> GetActualValues(PPCID PageID, int ClientId)
        {
            List<SydefenDataPacket> values = new List<SydefenDataPacket>();
            SydefenPage page = GetLoadedPage(PageID);
            if (page == null)
            {
                return values;
            }
            List<SydefenComponent> components;
            lock (_Lock)
            {
                components = new List<SydefenComponent>(page.Components.Values);
            }
            foreach (SydefenComponent component in components)
            {
                SydefenVisibleComponent visible = component as SydefenVisibleComponent;
                SydefenDataPacket value = visible != null ? visible.GetActualValue(ClientId) : null;
                if (value != null)
                {
                    values.Add(value);
                }
            }
            return values;
        }
        #endregion Pages of the views

        #region Users
        /// <summary>
        /// Logs the user off to the account of sUser (the client's own user); bUserChanged tells
        /// whether the logged-in user changed (the views are told then). Returns the start page of
        /// that user, empty when there is none.
        /// </summary>
        public PPCID LogOff(PPCID ActualPageID, string sUser, ref bool bUserChanged)
        {
            PPCID next = UserManager.Logoff(ActualPageID, sUser, ref bUserChanged);
            if (bUserChanged)
            {
                FireUserChangedEvent();
            }
            return next;
        }
        #endregion Users

        #region Component to layer
        /// <summary>
        /// The connection members of the local way: components and views are in this process, so
        /// there is no server to open, register with or to lose.
        /// </summary>
        private partial class LocalLayerCommunication
        {
            public event SwitchPageDelegate OnSwitchPage;
            public event LicenseInfoDelegate OnLicenseInfo;
            public event ReloadDelegate Reload;
            public event UpdateAvailableDelegate OnUpdateAvailable;

            public string LocalSolutionFile
            {
                get { return _Facade.Solution != null ? _Facade.Solution.SolutionFile : string.Empty; }
            }

            public bool Open(SydefenServerInfo esi, IUIFacade uifac)
            {
                return false;
            }

            public void Close()
            {
            }

            public void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName)
            {
            }

            /// <summary>
            /// The page's latest values, handed to its view models too.
            /// </summary>
            public Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId, bool IsHybridAppRequest)
            {
                List<SydefenDataPacket> values = _Facade.GetActualValues(PageID, ClientId);
                foreach (SydefenDataPacket value in values)
                {
                    _Facade.SendDataToViewModel(value);
                }
                return Task.FromResult(values);
            }
        }
        #endregion Component to layer
    }
}
