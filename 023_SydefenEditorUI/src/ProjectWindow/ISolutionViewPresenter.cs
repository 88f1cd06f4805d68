/*
 * Declares the presenter of the solution tree window. It is bound to an ISolutionView by
 * Initialize, fills it from a SolutionInfo in LoadSolution, and then keeps it in step through
 * calls for projects, pages and components being added, moved, renamed or deleted and for
 * selection changes. Toward the rest of the editor it raises selection events, OnTriggerCommand
 * and OnTriggerNonUndoableCommand. It also raises page events whose delegates return bool.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.ProjectWindow
{
   public interface ISolutionViewPresenter : IDockingWindowPresenter, IDisposable
   {
      void Initialize(ISolutionView view);

      void Uninitialize();

      #region Events

      /// <summary>
      /// Page and component selection go out as TriggerActionDelegate, unlike the view's own
      /// OnSelectPage and OnSelectComponent delegate types.
      /// </summary>
      event Editor.Definitions.Actions.TriggerActionDelegate OnSelectPage;

      event Editor.Definitions.Actions.TriggerActionDelegate OnSelectComponent;

      event PPCIDListDelegateNoReturn OnSelectComponents;

      event PPCIDDelegateNoReturn OnDeselectComponent;

      event PPCIDDelegateNoReturn OnSelectProject;

      event SolutionIDDelegateNoReturn OnSelectSolution;

      event ShowPropertiesDelegate OnShowProperties;

      event SetActiveProjectDelegate OnSetActiveProject;

      event Editor.Definitions.Commands.TriggerCommandDelegate OnTriggerCommand;

      event Editor.Definitions.Commands.TriggerCommandDelegate OnTriggerNonUndoableCommand;

      event PPCIDDelegateNoReturn OnDeletePage;

      event PPCIDDelegateBoolReturn OnAddNewPage;

      event PPCIDCopyPageBoolReturn OnCopyPage;

      event PPCIDDelegateBoolReturn OnAddNewMasterPage;

      #endregion

      void LoadSolution( SolutionInfo fi, bool refresh = false);

      void Clear();

      void AddNewProject( PPCID ProjID, String sProjectName );

      void SetActiveProject( PPCID ProjID );

      void SetStartPage( PPCID id );

      void AddPage(PPCID ParentID, PageInfo pag);

      void DeletePage( PPCID PageID );

      void MovePageTo(PPCID PageID, PPCID PageNewID, PPCID NewParentID);
      
      /// <summary>
      /// MovePageTo and MoveComponentTo take the old id, the new id and the new parent, matching
      /// the three-id overload of ISolutionView.MoveNodeTo.
      /// </summary>
      void MoveComponentTo(PPCID OldComponentID, PPCID NewComponentID, PPCID NewParentID);
      
      void UpdateViewAfterPropertyChange(PPCID ItemID, string sPropertyName, Object Value);

      void SelectProject(PPCID cpid);

      void SelectPage( PPCID cpid );

      void DeselectPage(PPCID cpid);

      void SelectPageOrComponent(PPCID PageOrComponentID);

      void SelectSingleComponent(PPCID cpid);

      void SelectComponents( PPCIDList lstSelectedComponentIDs );

      void SelectAdditionalComponent( PPCID cpid );

      void SelectAdditionalComponents(PPCIDList list);

      void DeselectAdditionalComponent(PPCID cpid);

      void OnDeselectAll();

      void AddComponent(PPCID ComponentID, bool FromCreate = false);

      void AddComponents( PPCIDList list, bool FromPaste = false );
 
      void DeleteComponent( PPCID ComponentID );

      void ChangeName( SydefenID ItemID, string sSolutionName );

      void ComponentEditModeChanged(bool EditMode, PPCID ID );

      #region passowrd protection
      event NodeNameChanged OnNodeNameChanged;

      event AddPasswordProtection OnAddPasswordProtection;

      event RemovePasswordProtection OnRemovePasswordProtection;

      #endregion
   }
}
