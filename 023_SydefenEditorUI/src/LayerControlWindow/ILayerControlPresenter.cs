/*
 * Declares the presenter of the layer control window, which mirrors the layers of a page and the
 * components on them. Its methods are grouped by caller, as the inline comments mark: page display
 * for the project, layer and state changes for business components, and reload or rename for user
 * commands, followed by component selection. Layers are addressed by page PPCID plus a byte
 * LayerID. State changes pass a byte flag with a bool that tells whether to set or clear it.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.LayerControlWindow
{
    public interface ILayerControlPresenter :IDockingWindowPresenter, IDisposable
    {
       IUIFacade UIFacade { set;}

       void Initialize(ILayerControlView view);

       void Uninitialize();

        // project notification
       void ShowPageLayer( PPCID PageID );

        // business component notification
       void CreateLayer( PPCID PageID, byte LayerID, string LayerName, byte LayerState );

       void DeleteLayer(PPCID PageID, byte LayerID);

       void ChangeLayerState(PPCID PageID, byte LayerID, byte Flag, bool SetFlag);

       void ChangeComponentState(PPCID ComponentID, byte Flag, bool SetFlag);

       void SelectActiveLayer(PPCID PageID, byte LayerID);

        // UserCommands notification
       void ReloadLayer(PPCID PageID, byte LayerID);

       void RenameLayer(PPCID PageID, byte LayerID, string LayerName);

       void AddComponentToLayer(PPCID ComponentID);

        void AddComponentsToLayer(PPCIDList list);

        void DeleteComponentFromLayer(PPCID ComponentID);

       void Clear();

       void UpdateViewAfterPropertyChange(PPCID CompID, string sInternalPropName, object Value);
      
       void SelectSingleComponent(PPCID cpid);

       void SelectAdditionalComponent( PPCID cpid );

       void DeselectAdditionalComponent( PPCID ppcid );

       void DeselectAll();

       event TriggerCommandDelegate OnTriggerCommand;
    }
}
