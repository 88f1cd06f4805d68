/*
 * Declares the layer control view, a DevExpress tree list whose layer nodes belong to a page and
 * whose component nodes hang under a parent node or a LayerID. It raises events for layer
 * creation, deletion, state change, rename, component state change and layer selection. The
 * presenter drives it through node-creating and state-changing methods keyed by page PPCID and
 * byte LayerID.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.LayerControlWindow
{
   public interface ILayerControlView : IUserControlView, IDisposable
   {
      #region events

      event CreateLayerDelegate OnCreateLayerNode;

      event DeleteLayerDelegate OnDeleteLayerNode;

      event LayerStateChangeDelegate OnLayerStateChange;

      event LayerRenameDelegate OnLayerRename;

      event ComponentStateChangeDelegate OnComponentStateChange;

      event SelectedLayerChanged OnSelectedLayerChanged;

      #endregion

      /// <summary>
      /// Takes the image collection plus the indexes within it for the locked, unlocked, visible
      /// and invisible layer icons and for the layer image.
      /// </summary>
      void InitializeImageLists(ImageCollection il, int indexLayerIconLocked, int indexLayerIconUnlocked, int indexLayerIconVisible, int indexLayerIconInvisible, int LayerImageIndex);

      TreeListNode CreateLayerNode(PPCID PageID, LayerInfo li);

      /// <summary>
      /// This overload puts the component under a given parent node and returns the new node; the
      /// next overload takes a page PPCID and a LayerID instead and returns nothing.
      /// </summary>
      TreeListNode CreateComponentNode(ComponentInfo compInfo, int imageIndex, TreeListNode parentNode);

      void CreateComponentNode(PPCID PageID, ComponentInfo compInfo, int ImageIndex, byte LayerID);

      void AddComponentToLayer(ComponentInfo compInfo, int ImageIndex);

      void DeleteComponentFromLayer( PPCID ComponentID );

      void SelectActiveLayer(PPCID PageID, byte LayerID);

      void ChangeLayerState(PPCID PageID, byte LayerID, byte Flag, bool SetFlag);

      void ChangeComponentState(PPCID ComponentID, byte Flag, bool SetFlag);

      void RenameLayer(PPCID PageID, byte LayerID, string LayerName);

      void DeleteLayer(PPCID PageID, byte LayerID);

      void DeleteSubNotesOfLayer(PPCID PageID, byte LayerID);
            
      TreeListNode CreateLayer( PPCID PageID, byte LayerID, string LayerName, byte LayerState );

      TreeListNode GetLayerNodeByLayerID(byte LayerID);

      void Clear();

      void BeginUpdate();
      
      void EndUpdate();

      void ChangeItemNodeName(PPCID ItemID, string sNewName);

      void DeselectAll();

      void SelectComponent( PPCID cpid );

      void DeselectComponent( PPCID ppcid );
   }
}
