using Sydefen.Layer.Communication.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Client.UI.ProgramSettings;
using Sydefen.Utils.Settings;
using Sydefen.Client.UI.ZoomControl;

namespace Sydefen.Client.UI.Pages
{
    /// <summary>
    /// Class For Contain managing the page controls Including Pageoutput and 
    /// Componenten control for the GUI Page
    /// </summary>
    public class PagesController : IPagesController
    {
        #region Privates

        private ZoomAndPanControl _PageContainer;
        private PageCachingParams CachingSettings;
        private IUIFacade _UIFacade;

        private object _lock = new object();

        #endregion

        #region Public API

        #region Initialisierung

        /// <summary>
        /// Das UIFacade an PagesControler anflanschen
        /// </summary>
        public IUIFacade UIFacade { set { _UIFacade = value; } }

        /// <summary>
        /// Aufruf wenn das Programm hochkommt
        /// </summary>
        /// <param name="PageContainer"></param>
        public void Initialize(ZoomAndPanControl PageContainer)
        {
            // If reading either setting fails, CachingSettings keeps its previous value (null on
            // first start) and startup continues.
            try
            {
                // Get Caching Settings
                CachingSettings = new PageCachingParams(
               (bool)ClientConfigSettingsManager.Singleton.GetConfigValue("PerformanceOptimization/PageCaching")
               , (int)ClientConfigSettingsManager.Singleton.GetConfigValue("PerformanceOptimization/CacheSize"));
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // Assigned after the settings block so the container is set even when the
            // configuration cannot be read.
            _PageContainer = PageContainer;
        }

        #endregion

        #region Control behaviour

        /// <summary>
        /// Empty hooks required by IPagesController; page switching needs no preparation here.
        /// </summary>
        public void PrepareCtrlsToPageSwitch() { }

        public void AfterPageSwitchCtrl() { }

        #endregion

        #region GUI

        /// <summary>
        /// Show / Löscht / Reset einer Page inklusive der aller Componenten in der 
        /// Indexpage.
        /// </summary>
        public void ClientShowPage(PPCID PageID, bool IsMasterPage, bool bShow)
        {
            // blendet die entsprechende Page ein
            bool success = _PageContainer.Load(PageID, IsMasterPage, bShow);
            // When the container cannot load the page (for example not cached), current values are
            // requested so the page can be filled with the latest state.
            if(!success)
            {
                // hole letzte gültige Werte
                LayerCommunicationFacade.Singleton.GetLatestValues(PageID, 0, false);
            }
        }

        #endregion

        #endregion
    }
}
