/*
 * Contract for showing client pages by PPCID inside a ZoomAndPanControl container, with hooks
 * before and after page switches.
 */
using Sydefen.Definitions.IDs;


using Sydefen.Client.UI.ZoomControl;

namespace Sydefen.Client.UI.Pages
{
    public interface IPagesController
    {
        void ClientShowPage ( PPCID PageID, bool IsMasterPageID, bool bShow );
        void Initialize ( ZoomAndPanControl PageContainer );
        void PrepareCtrlsToPageSwitch ( );
        void AfterPageSwitchCtrl ( );
    }

}
