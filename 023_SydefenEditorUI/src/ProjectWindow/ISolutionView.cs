/*
 * Declares the solution tree view and the delegate types that it shares with its presenter.
 * Project nodes are added, page nodes go under a project node, and component nodes go under a
 * parent node or parent id. Each Add method takes an index, and the component Add methods also
 * take an optional MakroID. The view reports user actions through its events: selection, deletion,
 * drag-and-drop moves, new and copied pages, renames and password protection. Some of these events
 * return a value, so the handler can answer the view.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.ProjectWindow
{
   public delegate void SetActiveProjectDelegate( PPCID ProjID );
   
   public delegate void PPCIDDelegateNoReturn(PPCID ComponentID);
   
   public delegate void SolutionIDDelegateNoReturn(SolutionID solID);
   
   public delegate void PPCIDListDelegateNoReturn(PPCIDList ComponentIDs);

   /// <summary>
   /// Carries an id with a bool, as used by OnSelectComponent.
   /// </summary>
   public delegate void PPCIDBoolDelegateNoReturn(PPCID ComponentID, bool bValue);

   /// <summary>
   /// ISolutionViewPresenter uses this type for OnAddNewPage and OnAddNewMasterPage, so those
   /// handlers answer with a bool.
   /// </summary>
   public delegate bool PPCIDDelegateBoolReturn(PPCID ComponentID);

   /// <summary>
   /// ISolutionViewPresenter.OnCopyPage uses this bool-returning form, while the view's OnCopyPage
   /// uses the void CopyPageDelegate with the same two ids.
   /// </summary>
   public delegate bool PPCIDCopyPageBoolReturn(PPCID parentId, PPCID pageId);

   /// <summary>
   /// OnGetImageList uses this type, so the view obtains its ImageCollection from whoever handles
   /// the event.
   /// </summary>
   public delegate DevExpress.Utils.ImageCollection GetImageListDelegate();

   /// <summary>
   /// Takes the target parent and the dragged items as an ItemDragPacketList and returns a bool, as
   /// MoveComponentsDelegate does for components.
   /// </summary>
   public delegate bool MovePageDelegate( PPCID ParentID, ItemDragPacketList PageIDs);

   public delegate bool MoveComponentsDelegate(PPCID ParentID, ItemDragPacketList ComponentIDs);

   public delegate void ShowPropertiesDelegate();

   /// <summary>
   /// Passes the id as an untyped object, so a handler has to cast it to the id type it expects.
   /// </summary>
   public delegate void NodeNameChanged( string newName, object id );

   public delegate void CopyPageDelegate( PPCID ParentID, PPCID PageID );

   public delegate void AddPasswordProtection();

   public delegate void RemovePasswordProtection();

   public interface ISolutionView : IUserControlView, IDisposable
   {
      #region events

      event PPCIDDelegateNoReturn OnSelectPage;

      event PPCIDBoolDelegateNoReturn OnSelectComponent;

      event PPCIDListDelegateNoReturn OnSelectComponents;

      event PPCIDDelegateNoReturn OnDeselectComponent;
      
      event PPCIDDelegateNoReturn OnSelectProject;
      
      event SolutionIDDelegateNoReturn OnSelectSolution;
      
      event ShowPropertiesDelegate OnShowProperties;

      event PPCIDDelegateNoReturn OnDeleteItem;

      /// <summary>
      /// When several handlers are attached to a delegate with a return value, the caller gets only
      /// the last handler's result.
      /// </summary>
      event GetImageListDelegate OnGetImageList;
      
      event SetActiveProjectDelegate OnSetActiveProjectFromView;
      
      event PPCIDDelegateNoReturn OnSetStartPageFromView;
      
      event MovePageDelegate OnMovePageFromView;
      
      event MoveComponentsDelegate OnMoveComponentFromView;
      
      event PPCIDDelegateNoReturn OnAddNewPage;

      event CopyPageDelegate OnCopyPage;
      
      event PPCIDDelegateNoReturn OnAddNewMasterPage;
      
      event PPCIDDelegateNoReturn OnDeletePage;

      event NodeNameChanged OnNodeNameChanged;

      event AddPasswordProtection OnAddPasswordProtection;

      event RemovePasswordProtection OnRemovePasswordProtection;

      #endregion

      #region methods

      void Clear();

      void BeginUpdate();

      void EndUpdate();

      void AddSolutionNode( SolutionID id, string sSolutionName, int nIndex );

      TreeListNode AddProjectNode( PPCID ProjID, string sProjName, int nIndex );

      TreeListNode GetProjectNodeByID( PPCID ProjID );

      TreeListNode GetNodeByID( PPCID id );
      
      TreeListNode AddPageNode( TreeListNode tlnProject, PPCID PageID, string PageName, int nIndex );

      void ChangeItemNodeName( SydefenID id, string sNewName );

      void DeletePageNode( PPCID PageID );

      /// <summary>
      /// This overload adds under a given parent node and returns the new node, while the next
      /// takes the parent's id and returns nothing; both default MakroID to zero.
      /// </summary>
      TreeListNode AddComponentNode( TreeListNode tln, PPCID ComponentID, string sComponentName, string sComponentType, int nIndex, uint MakroID = 0 );
                  
      void AddComponentNode( PPCID ParentID, PPCID ComponentID, string sComponentName, string sComponentType, int nIndex, uint MakroID = 0u );

      void ChangeComponentNameType( PPCID ComponentID, string sNewName, string sNewType );

      void DeleteComponentNode( PPCID ComponentID );

      void SetActiveProjectNode( PPCID id );

      void SetStartPage( PPCID id );

      void SelectPage(TreeListNode tlnPage);

      void SelectPage( PPCID PageID);

      void DeselectPage( PPCID PageID );

      void SelectProject(PPCID ProjID);

      void SelectComponent( PPCID CompPagID);

      void SelectComponents( PPCIDList  lstSelectedComponentIDs );
      
      void DeselectAll();

      void DeselectComponent( PPCID CompPagID );

      void ForceResortingOfTreeList(int ColumnID);

      void CollapseAllNodes();

      void ExpandSolutionNode();

      /// <summary>
      /// One overload moves dragged items under a new parent; the other moves a single item whose
      /// id goes from OldComponentID to NewComponentID.
      /// </summary>
      void MoveNodeTo( PPCID NewParentID, ItemDragPacketList Items );
      
      void MoveNodeTo(PPCID OldComponentID, PPCID NewComponentID, PPCID NewParentID);

      #endregion
   }
}
