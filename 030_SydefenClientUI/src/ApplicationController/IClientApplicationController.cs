/*
 * Contract for the client application controller. Collaborators are handed in through write-only
 * properties, then the implementer starts, opens and closes the client, switches pages, reacts to
 * license and reload events, checks the server connection and runs an auto-logoff timer.
 */
using System.Threading.Tasks;
using System.Windows;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Client.UI.Pages;
using Sydefen.Utils;
using Sydefen.DataPackets;



namespace Sydefen.Client.UI.ApplicationController
{
    /// <summary>
    /// Invariante Anteile im einem Schutz/Sparten Programm
    /// </summary>
    public interface IClientApplicationController
    {

        /// <summary>
        /// These are write-only, so callers can inject the collaborators but cannot read them back
        /// through this interface.
        /// </summary>
        IUIFacade UIFacade { set; }
        IPagesController PagesController { set; }
        ISettingsManager GlobalSettingsManager { set; }

        event UICommandDelegate UpdateUI;

        void Autostart ( );
        Task AutostartAsync ( );

        Task OpenAsync ( Window wnd );
        
        void Close ( );
        
        
        bool SwitchPageTo ( PPCID PageID, bool WithLogin = true, PPCID ID = default ( PPCID ), bool RespectVisibleRight = false );
        

        void OnLicenseInfo(bool bLicense, bool bServerShutsDown);
        bool SolutionLoaded {  get; }

        Task<bool> OnReload(SydefenServerInfo esi);

        bool CheckServerConnect ( );
        bool DisposeGrafikOnPageSwitch { get; set; }

        void SetMainWindow ( Window wnd );


        void InitAutoLogoffTimer ( );
        void DeInitAutoLogoffTimer ( );

    }
}
