/*
 * Refreshes the editor's views after a command has run or been undone, and runs queued UI actions
 * on the main form's thread. Each After-handler takes the sender, the command and an Undo flag.
 * With Undo false it pushes the command's new state (new IDs, values, net IDs) into the page
 * designer and the presenters: communication, component properties, solution tree, layer control
 * and datapoint list. With Undo true it pushes the command's previous state instead. The handlers
 * share pastePositionCounter, which offsets successive pastes, and an action queue guarded by
 * LockActionQueue: TriggerAction fills it, and a polling loop drains it through _MainForm.Invoke.
 */
namespace Sydefen.Editor.UI.ApplicationController
{
	using System;
	using System.Linq;
	using DevExpress.LookAndFeel;
	using DevExpress.Pdf;
	using DevExpress.Utils;
	using DevExpress.XtraBars;
	using DevExpress.XtraBars.Docking;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Scheduler;
	using DevExpress.XtraNavBar;
	using DevExpress.XtraTreeList;
	using Sydefen.ComponentModel.Facade;
	using Sydefen.ComponentProvider.Base;
	using Sydefen.ComponentProvider.Interfaces;
	using Sydefen.ComponentProvider.WPFUtils;
	using Sydefen.Definitions;
	using Sydefen.Definitions.IDs;
	using global::Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
	using global::Sydefen.Definitions.Info;
	using global::Sydefen.Editor.Definitions.Actions;
	using global::Sydefen.Editor.Definitions.Commands;
	using global::Sydefen.Editor.Tools;
	using global::Sydefen.Editor.UI.CommunicationWindow;
	using global::Sydefen.Editor.UI.ComponentPropertiesWindow;
	using global::Sydefen.Editor.UI.DatapointListWindow;
	using global::Sydefen.Editor.UI.LayerControlWindow;
	using global::Sydefen.Editor.UI.Commands;
	using global::Sydefen.Editor.UI.ProjectWindow;
	using global::Sydefen.Editor.UI.DocumentWindow;
	using global::Sydefen.Editor.UI.Pages;
	using global::Sydefen.Editor.UI.Resources;
	using global::Sydefen.UI.UIEditor;

	using DevExpress.Utils.MVVM.UI.Interactivity.ViewInjection;
	using System.Threading;
	using System.Windows.Forms;
	using global::Sydefen.Utils.WpfUtils;

	/// <summary>
	/// all commands must be undoable and redoable.
	/// <br/>A command can have another command.
	/// </summary>
	public partial class EditorApplicationController : IEditorApplicationController
	{

		#region paste from eiscomponents file
		/// <summary>
		/// Acts only when Undo is false; on undo nothing is refreshed here. The communication and
		/// property views are cleared first so they are rebuilt from the pasted objects alone. The
		/// page designer places the new controls using pastePositionCounter, and the solution tree
		/// adds the objects with false as its second argument, where the file import below passes
		/// true.
		/// </summary>
		private void ExecuteMakroPasteFromEisComponentsFileAfterCommand(EditorCommandSender sender, CreateEditorMakroCommand cmd,
																																		
																																		Boolean Undo){
			if (!Undo) {
				// als erstes die Views setzen
				_CommunicationPresenter.Clear();
				_CompPropsPresenter.Clear();

				// Clears the solution tree's selection so that the additive selection a few steps
				// later starts empty.
				_SolutionPresenter.OnDeselectAll();
				_PageDesigner.CreateAndSelectControlsForComponents(cmd.ID, cmd.PastedObjects, pastePositionCounter, cmd.PasteFromOnePageToAnother, false);
				_SolutionPresenter.AddComponents(cmd.PastedObjects, false);

				_SolutionPresenter.SelectAdditionalComponents(cmd.PastedObjects);
				_CompPropsPresenter.ShowCreateMakroComponentsProperties(cmd.PastedObjects);
				_CommunicationPresenter.ShowCreateMakroComponent(cmd.PastedObjects);
				_LayerControlPresenter.AddComponentsToLayer(cmd.PastedObjects);

				// Raises the offset for the next paste, so pasting the same objects twice gives
				// counter values such as 0 and then 1 to the page designer.
				pastePositionCounter++;
			}
		}

		/// <summary>
		/// Same sequence as the macro paste above, except that the properties view depends on how
		/// many objects arrived and the communication view uses ShowComponents.
		/// </summary>
		private void ExecutePasteFromEisComponentsFileAfterCommand(EditorCommandSender sender, ImportFileCommand cmd,
																																		
																																		Boolean Undo){
			if (!Undo) {
				// als erstes die Views setzen
				_CommunicationPresenter.Clear();
				_CompPropsPresenter.Clear();

				_SolutionPresenter.OnDeselectAll();
				_PageDesigner.CreateAndSelectControlsForComponents(cmd.ID, cmd.PastedObjects, pastePositionCounter, cmd.PasteFromOnePageToAnother, false);
				_SolutionPresenter.AddComponents(cmd.PastedObjects, true);
				_SolutionPresenter.SelectAdditionalComponents(cmd.PastedObjects);

				// Several pasted objects go to the multi-component property view. For example,
				// three objects give Count 3 and call ShowComponentsProperties, while a single
				// object is shown on its own through element 0.
				if (cmd.PastedObjects.Count > 1) {
					_CompPropsPresenter.ShowComponentsProperties(cmd.PastedObjects);
				}
				else {
					_CompPropsPresenter.ShowComponentProperties(cmd.PastedObjects[0]);
				}
				_CommunicationPresenter.ShowComponents(cmd.PastedObjects);
				_LayerControlPresenter.AddComponentsToLayer(cmd.PastedObjects);

				// buffered paste muss beim nächsten Mal woanders hin
				pastePositionCounter++;
			}
		}
		#endregion

		#region property change
		/// <summary>
		/// Mirrors a property change into every view that depends on it. Undo pushes
		/// cmd.PreviousValue and redo pushes cmd.Value. Bits in cmd.Flags select the extra views:
		/// the value 8 updates the communication view and datapoint list, and the value 16 updates
		/// the name in the solution, communication and layer views. MasterPageID and
		/// TakeBackgroundFromMasterPage changes also reload the active page.
		/// </summary>
		private void ExecutePropertyChangeAfterCommand(
			EditorCommandSender sender,
			PropertyChangeCommand cmd,
			Boolean Undo){
			if (Undo) {
				// On undo the property grid is always updated, whatever the sender, because the
				// grid itself still shows the value being undone.
				_CompPropsPresenter.ChangePropertyValue(cmd.PropertyName, cmd.PreviousValue);

				// Flags are tested bit by bit, so a value such as 24 contains both 8 and 16 and
				// runs both this block and the next one.
				if ((cmd.Flags & 8u) == 8u) {
					_CommunicationPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.PreviousValue);
					_CYTEZADatapointListPresenter.ShowComponentDatapoints(cmd.ID, true);
				}

				if ((cmd.Flags & 16u) == 16u) {
					// With bit 16 set but a property other than Name, this block changes nothing.
					if (cmd.PropertyName == "Name") {
						_SolutionPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.PreviousValue);
						_CommunicationPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.PreviousValue);
						_LayerControlPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.PreviousValue);
					}
				}

				// im Falle der Masterpage muessen des weiteren die Masterpage Controls wieder von allen Seiten entfernt werden
				if (cmd.PropertyName == "MasterPageID"){
					// On undo the master page being left is the one in cmd.Value, so its controls
					// are unloaded. The cast needs cmd.Value to be a MasterPageSolutionInfo.
					PageViewCreator.UnloadMasterPageControlsOnPageView(_PageDesigner, _PageViews.GetActiveView(), ((MasterPageSolutionInfo)cmd.Value).GetPageID());
					ReloadPage(_PageViews.GetActivePageID());
				}

				// im Falle der Hintergrundumschaltung die darunter liegende Seite (Hintergrund) noch laden 
				if (cmd.PropertyName == "TakeBackgroundFromMasterPage"){
					ReloadPage(_PageViews.GetActivePageID());
				}
			}
			else {
				// When the property grid itself sent the change it already shows the new value, so
				// it is not written back here.
				if (sender != EditorCommandSender.COMPONENT_PROPERTIES_WINDOW) {
					_CompPropsPresenter.ChangePropertyValue(cmd.PropertyName, cmd.Value);
				}

				if ((cmd.Flags & 8u) == 8u) {
					_CommunicationPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.Value);
					_CYTEZADatapointListPresenter.ShowComponentDatapoints(cmd.ID, true);
				}

				if ((cmd.Flags & 16u) == 16u) {
					if (cmd.PropertyName == "Name") {
						_SolutionPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.Value);
						_CommunicationPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.Value);
						_LayerControlPresenter.UpdateViewAfterPropertyChange(cmd.ID, cmd.PropertyName, cmd.Value);
					}
				}

				// im Falle der Masterpage muessen des weiteren die Masterpage Controls wieder von allen Seiten entfernt werden
				if (cmd.PropertyName == "MasterPageID"){
					// On redo the master page being left is the one in cmd.PreviousValue, which
					// must also be a MasterPageSolutionInfo.
					PageViewCreator.UnloadMasterPageControlsOnPageView(_PageDesigner, _PageViews.GetActiveView(), ((MasterPageSolutionInfo)cmd.PreviousValue).GetPageID());
					ReloadPage(_PageViews.GetActivePageID());
				}
				// im Falle der Hintergrundumschaltung die darunter liegende Seite (Hintergrund) noch laden 
				if (cmd.PropertyName == "TakeBackgroundFromMasterPage"){
					ReloadPage(_PageViews.GetActivePageID());
				}
			}
		}
		#endregion

		#region rename layer
		/// <summary>
		/// Undo restores OldLayerName and redo applies NewLayerName. The early return keeps the two
		/// directions exclusive.
		/// </summary>
		private void ExecuteRenameLayerAfterCommand(EditorCommandSender sender, RenameLayerCommand cmd,
																								Boolean Undo){
			if (Undo) {
				_LayerControlPresenter.RenameLayer(cmd.PageID, cmd.LayerID, cmd.OldLayerName);
				return;
			}

			_LayerControlPresenter.RenameLayer(cmd.PageID, cmd.LayerID, cmd.NewLayerName);
		}
		#endregion

		#region resize component
		private void ExecuteResizeComponentCommand(EditorCommandSender sender, ResizeComponentCommand cmd,
																								
																								Boolean Undo){
		}
		#endregion

		#region rotate component
		private void ExecuteRotateComponentCommand(EditorCommandSender sender, RotateComponentCommand cmd,
																								
																				 
																				 Boolean Undo){
		}
		#endregion

		#region select layer
		/// <summary>
		/// The layer control and the page designer always receive the same layer ID, so both show
		/// one active layer. Undo uses PreviousLayerID and redo uses LayerID.
		/// </summary>
		private void ExecuteSelectLayerCommand(EditorCommandSender sender, SelectLayerCommand cmd,
																								Boolean Undo){
			if (Undo) {
				_LayerControlPresenter.SelectActiveLayer(cmd.PageID, cmd.PreviousLayerID);
				_PageDesigner.SetActiveLayer(cmd.PreviousLayerID);
				return;
			}

			_LayerControlPresenter.SelectActiveLayer(cmd.PageID, cmd.LayerID);
			_PageDesigner.SetActiveLayer(cmd.LayerID);
		}
		#endregion

		#region create new net
		/// <summary>
		/// Undo passes net ID 0 for both the source and the destination view. Redo lets the
		/// communication presenter rebuild from the whole command. The component properties are
		/// refreshed in both directions.
		/// </summary>
		private void ExecuteCreateNewNetAfterCommand(EditorCommandSender sender, CreateNewNetCommand cmd, bool Undo){
			if (Undo) {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, 0);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, 0);
				_CompPropsPresenter.UpdateComponentProperties();
			}
			else {
				_CommunicationPresenter.UpdateViewAfterCreateNewNetCommand(cmd, false);
				_CompPropsPresenter.UpdateComponentProperties();
			}
		}
		#endregion

		#region create empty net
		private void ExecuteCreateEmptyNetAfterCommand(EditorCommandSender sender, CreateEmptyNetCommand cmd, bool Undo){

		}
		#endregion

		#region connect loose sp to existing net
		/// <summary>
		/// Undo moves only the source view to net ID 0 and keeps the destination on NETID. For
		/// example, with NETID 5, redo gives source 5 and destination 5, and undo gives source 0
		/// and destination 5.
		/// </summary>
		private void ExecuteConnectLooseSPToExistingNetAfterCommand(EditorCommandSender sender, ConnectLooseSPToExistingNetCommand cmd, bool Undo){
			if (Undo) {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, 0);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, cmd.NETID);
				_CompPropsPresenter.UpdateComponentProperties();
			}
			else {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, cmd.NETID);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, cmd.NETID);
				_CompPropsPresenter.UpdateComponentProperties();
			}
		}
		#endregion

		#region delete sp from net and create new net
		/// <summary>
		/// Undo returns the source to OldNETID and sets the destination to 0. Redo puts both on
		/// NewNETID.
		/// </summary>
		private void ExecuteDeleteSPFromNetAndCreateNewNetAfterCommand(EditorCommandSender sender, DeleteSPFromNetAndCreateNewNetCommand cmd, bool Undo){
			if (Undo) {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, cmd.OldNETID);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, 0);
				_CompPropsPresenter.UpdateComponentProperties();
			}
			else {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, cmd.NewNETID);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, cmd.NewNETID);
				_CompPropsPresenter.UpdateComponentProperties();
			}
		}
		#endregion

		#region delete sp from net
		/// <summary>
		/// Undo puts the connection point back on NetID; redo shows it with net ID 0.
		/// </summary>
		private void ExecuteDeleteSPFromNetAfterCommand(EditorCommandSender sender, DeleteSPFromNetCommand cmd, bool Undo){
			if (Undo) {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.SPPID, cmd.NetID);
				_CompPropsPresenter.UpdateComponentProperties();
			}
			else {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.SPPID, 0);
				_CompPropsPresenter.UpdateComponentProperties();
			}
		}
		#endregion

		#region layer state change
		/// <summary>
		/// wird beim Umschalten der Layer in der LayerControl und bei VerticalGrid der Seite ausgeführt.
		/// </summary>
		private void ExecuteLayerStateChangeAfterCommand(EditorCommandSender sender, LayerStateChangeCommand cmd, bool Undo){
			// Undo applies the inverse of SetFlag, so a command that set the flag (true) clears it
			// (false) when undone. On undo the layer control is updated whatever the sender.
			if (Undo) {
				_PageDesigner.ChangeLayerState(cmd.LayerID, cmd.Flag, !cmd.SetFlag);
				_LayerControlPresenter.ChangeLayerState(cmd.PageOrComponentID, cmd.LayerID, cmd.Flag, !cmd.SetFlag);
			}
			else {
				_PageDesigner.ChangeLayerState(cmd.LayerID, cmd.Flag, cmd.SetFlag);
				// On redo the layer control is skipped when it sent the change itself, just as the
				// property grid is skipped in the property-change handler.
				if (sender != EditorCommandSender.ILayerControl) {
					_LayerControlPresenter.ChangeLayerState(cmd.PageOrComponentID, cmd.LayerID, cmd.Flag, cmd.SetFlag);
				}
			}
		}
		#endregion

		#region layer component state change
		/// <summary>
		/// wird beim Umschalten des Components im PageDesigner und (falls Layergefiltert) im LayerControl ausgeführt.
		/// </summary>
		private void ExecuteLayerComponentStateChangeCommandAfterCommand(EditorCommandSender sender, LayerComponentStateChangeCommand cmd,
																																		
																																		Boolean Undo){
			// Same rules as the layer state handler, applied to a single page or component: undo
			// inverts SetFlag, and redo skips the layer control when it is the sender.
			if (Undo) {
				_PageDesigner.ChangeLayerComponentState(cmd.PageOrComponentID, cmd.Flag, !cmd.SetFlag);
				_LayerControlPresenter.ChangeComponentState(cmd.PageOrComponentID, cmd.Flag, !cmd.SetFlag);
			}
			else {
				_PageDesigner.ChangeLayerComponentState(cmd.PageOrComponentID, cmd.Flag, cmd.SetFlag);
				if (sender != EditorCommandSender.ILayerControl) {
					_LayerControlPresenter.ChangeComponentState(cmd.PageOrComponentID, cmd.Flag, cmd.SetFlag);
				}
			}
		}
		#endregion

		#region move component inside page
		private void ExecuteMoveComponentInsidePageCommand(EditorCommandSender sender, MoveComponentInsidePageCommand cmd,
																											
																											Boolean Undo){
		}
		#endregion

		#region move component inside solution
		/// <summary>
		/// wird bei Drag'n'Drop im BrowseWindow ausgeführt.
		/// </summary>
		private void ExecuteMoveComponentInsideSolution(EditorCommandSender sender, MoveComponentInsideSolutionCommand cmd,
																					
																					Boolean Undo){
			// Removes the moved component's view from the designer before the move becomes
			// visible, then loads the page data the move needs. Undo removes the view at NewID and
			// loads the page of the original ID. Redo removes the view at ID and loads the page of
			// NewParentID.
			if (Undo) {
				// Only the active page has designer views; if the component lives on another page,
				// nothing is disposed.
				if (_PageViews.GetActivePageID() == cmd.NewID.ToPageID()) {
					_PageDesigner.DeselectItem(cmd.NewID);
					_PageDesigner.DisposeComponentViewAndChildren(_PageViews.GetView(cmd.NewID.ToPageID()), cmd.NewID);
				}
				PPCID AllDataPageID = cmd.ID.ToPageID();
				if (_PageViews.GetActivePageID() != AllDataPageID) {
					// Page data is loaded only when the needed page is not already active.
					LoadPageData(AllDataPageID, _UIFacade);
				}

			}
			else {
				if (_PageViews.GetActivePageID() == cmd.ID.ToPageID()) {
					_PageDesigner.DeselectItem(cmd.ID);
					_PageDesigner.DisposeComponentViewAndChildren(_PageViews.GetView(cmd.ID.ToPageID()), cmd.ID);
				}
				PPCID AllDataPageID = cmd.NewParentID.ToPageID();
				if (_PageViews.GetActivePageID() != AllDataPageID) {
					LoadPageData(AllDataPageID, _UIFacade);
				}

			}
		}

		/// <summary>
		/// Shows the moved component after the model change. When the source and target pages
		/// differ, the page that now holds the component is loaded and shown. When they are the
		/// same, its controls are created directly on the active view. The solution tree then moves
		/// the node, and SingleCommand decides whether the component replaces the current selection
		/// or is added to it.
		/// </summary>
		private void ExecuteMoveComponentInsideSolutionAfterCommand(EditorCommandSender sender, MoveComponentInsideSolutionCommand cmd,
																					
																					Boolean Undo){
			if (Undo) {
				if (cmd.ID.ToPageID() != cmd.NewParentID.ToPageID()) {
					LoadAndShowPage(cmd.ID.ToPageID());
				}
				IEditorPageView AllDataPageView = _PageViews.GetActiveView();
				PPCIDList PPCIDList = new PPCIDList();
				PPCIDList.Add(cmd.ID);

				if (cmd.ID.ToPageID() == cmd.NewParentID.ToPageID()) {
					_PageDesigner.CreateControlsForComponents(AllDataPageView, PPCIDList);
				}
				// Undo moves the node from NewID back to ID under the original ParentID.
				_SolutionPresenter.MoveComponentTo(cmd.NewID, cmd.ID, cmd.ParentID);
				if (cmd.SingleCommand) {
					_PageDesigner.Select(PPCIDList);
					_SolutionPresenter.SelectSingleComponent(cmd.ID);
					_CompPropsPresenter.ShowComponentProperties(cmd.ID);
					_CommunicationPresenter.ShowSingleComponent(cmd.ID);
				}
				else {
					_PageDesigner.SelectAdditionalComponent(cmd.ID);
					_SolutionPresenter.SelectAdditionalComponent(cmd.ID);
					_CompPropsPresenter.ShowAdditionalComponentProperties(cmd.ID);
					_CommunicationPresenter.ShowAdditionalComponent(cmd.ID);
				}
			}
			else {
				if (cmd.ID.ToPageID() != cmd.NewParentID.ToPageID()) {
					LoadAndShowPage(cmd.NewID.ToPageID());
				}
				IEditorPageView AllDataPageView = _PageViews.GetActiveView();
				PPCIDList PPCIDList = new PPCIDList();
				PPCIDList.Add(cmd.NewID);

				if (cmd.ID.ToPageID() == cmd.NewParentID.ToPageID()) {
					_PageDesigner.CreateControlsForComponents(AllDataPageView, PPCIDList);
				}
				// Redo moves the node from ID to NewID under NewParentID.
				_SolutionPresenter.MoveComponentTo(cmd.ID, cmd.NewID, cmd.NewParentID);
				if (cmd.SingleCommand) {
					_PageDesigner.Select(PPCIDList);
					_SolutionPresenter.SelectSingleComponent(cmd.NewID);
					_CompPropsPresenter.ShowComponentProperties(cmd.NewID);
					_CommunicationPresenter.ShowSingleComponent(cmd.NewID);
				}
				else {
					_SolutionPresenter.SelectAdditionalComponent(cmd.NewID);
					_CompPropsPresenter.ShowAdditionalComponentProperties(cmd.NewID);
					_CommunicationPresenter.ShowAdditionalComponent(cmd.NewID);
				}
			}
		}

		/// <summary>
		/// Multi-component version of the single move handler: each entry whose page is active has
		/// its view deselected and disposed. The page to load is taken from the first entry's OldID
		/// on undo and from NewParentID on redo, so MoveInfoList must hold at least one entry.
		/// </summary>
		private void ExecuteMoveComponentsInsideSolution(EditorCommandSender sender, MoveComponentsInsideSolutionCommand cmd, Boolean Undo){
			if (Undo) {
				foreach (ComponentMoveInfo MoveInfo in cmd.MoveInfoList) {
					if (_PageViews.GetActivePageID() == MoveInfo.NewID.ToPageID()) {
						_PageDesigner.DeselectItem(MoveInfo.NewID);
						_PageDesigner.DisposeComponentViewAndChildren(_PageViews.GetView(MoveInfo.NewID.ToPageID()), MoveInfo.NewID);
					}
				}
				ComponentMoveInfo FirstMoveInfo = cmd.MoveInfoList[0];
				PPCID AllDataPageID = FirstMoveInfo.OldID.ToPageID();
				if (_PageViews.GetActivePageID() != AllDataPageID) {
					LoadPageData(AllDataPageID, _UIFacade);
				}
			}
			else {
				foreach (ComponentMoveInfo MoveInfo in cmd.MoveInfoList) {
					if (_PageViews.GetActivePageID() == MoveInfo.OldID.ToPageID()) {
						_PageDesigner.DeselectItem(MoveInfo.OldID);
						_PageDesigner.DisposeComponentViewAndChildren(_PageViews.GetView(MoveInfo.OldID.ToPageID()), MoveInfo.OldID);
					}
				}
				PPCID AllDataPageID = cmd.NewParentID.ToPageID();
				if (_PageViews.GetActivePageID() != AllDataPageID) {
					LoadPageData(AllDataPageID, _UIFacade);
				}
			}
		}

		/// <summary>
		/// Whether the page changes is decided by the first entry alone. For example, moving two
		/// components from page A to page B on redo shows page B without creating controls
		/// explicitly, while a move within page A creates them. The designer selects the whole
		/// list, the solution tree is cleared, and each entry is then moved and added to the
		/// selection one by one.
		/// </summary>
		private void ExecuteMoveComponentsInsideSolutionAfterCommand(EditorCommandSender sender, MoveComponentsInsideSolutionCommand cmd,
																					
																					Boolean Undo){
			if (Undo) {
				ComponentMoveInfo FirstMoveInfo = cmd.MoveInfoList[0];
				if (FirstMoveInfo.OldID.ToPageID() != cmd.NewParentID.ToPageID()) {
					LoadAndShowPage(FirstMoveInfo.OldID.ToPageID());
				}
				IEditorPageView AllDataPageView = _PageViews.GetActiveView();
				PPCIDList PPCIDList = new PPCIDList();
				foreach (ComponentMoveInfo MoveInfo in cmd.MoveInfoList) {
					PPCIDList.Add(MoveInfo.OldID);
				}
				if (FirstMoveInfo.OldID.ToPageID() == cmd.NewParentID.ToPageID()) {
					_PageDesigner.CreateControlsForComponents(AllDataPageView, PPCIDList);
				}
				_PageDesigner.Select(PPCIDList);
				_SolutionPresenter.OnDeselectAll();

				foreach (ComponentMoveInfo MoveInfo in cmd.MoveInfoList) {
					// Undo moves each node back from NewID to OldID under its OldParentID.
					_SolutionPresenter.MoveComponentTo(MoveInfo.NewID, MoveInfo.OldID, MoveInfo.OldParentID);
					_PageDesigner.SelectAdditionalComponent(MoveInfo.OldID);
					_SolutionPresenter.SelectAdditionalComponent(MoveInfo.OldID);
					_CompPropsPresenter.ShowAdditionalComponentProperties(MoveInfo.OldID);
					_CommunicationPresenter.ShowAdditionalComponent(MoveInfo.OldID);
				}
			}
			else {
				ComponentMoveInfo FirstMoveInfo = cmd.MoveInfoList[0];
				if (FirstMoveInfo.OldID.ToPageID() != cmd.NewParentID.ToPageID()) {
					LoadAndShowPage(cmd.NewParentID.ToPageID());
				}
				IEditorPageView AllDataPageView = _PageViews.GetActiveView();
				PPCIDList PPCIDList = new PPCIDList();
				foreach (ComponentMoveInfo MoveInfo in cmd.MoveInfoList) {
					PPCIDList.Add(MoveInfo.NewID);
				}
				if (FirstMoveInfo.OldID.ToPageID() == cmd.NewParentID.ToPageID()) {
					_PageDesigner.CreateControlsForComponents(AllDataPageView, PPCIDList);
				}
				_PageDesigner.Select(PPCIDList);
				_SolutionPresenter.OnDeselectAll();

				foreach (ComponentMoveInfo MoveInfo in cmd.MoveInfoList) {
					// Redo moves each node from OldID to NewID under its own NewParentID.
					_SolutionPresenter.MoveComponentTo(MoveInfo.OldID, MoveInfo.NewID, MoveInfo.NewParentID);
					_SolutionPresenter.SelectAdditionalComponent(MoveInfo.NewID);
					_CompPropsPresenter.ShowAdditionalComponentProperties(MoveInfo.NewID);
					_CommunicationPresenter.ShowAdditionalComponent(MoveInfo.NewID);
				}
			}
		}
		#endregion

		#region move page
		/// <summary>
		/// Undo moves the page from NewID back to ID under PageParentID; redo moves it to NewID
		/// under NewParentID.
		/// </summary>
		private void ExecuteMovePageAfterCommand(EditorCommandSender sender, MovePageCommand cmd,
																					
																					Boolean Undo){
			if (Undo) {
				_SolutionPresenter.MovePageTo(cmd.NewID, cmd.ID, cmd.PageParentID);
			}
			else {
				_SolutionPresenter.MovePageTo(cmd.ID, cmd.NewID, cmd.NewParentID);
			}
		}
		#endregion

		#region delete sp from net and connect to existing net
		/// <summary>
		/// Undo returns the source to OldNETID and keeps the destination on NewNETID. Redo puts
		/// both on NewNETID.
		/// </summary>
		private void ExecuteDeleteSPFromNetAndConnectToExistingNetAfterCommand(EditorCommandSender sender, DeleteSPFromNetAndConnectToExistingNetCommand cmd, bool Undo){
			if (Undo) {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, cmd.OldNETID);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, cmd.NewNETID);
			}
			else {
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Source, cmd.NewNETID);
				_CommunicationPresenter.UpdateSPViewAfterNetOperation(cmd.Destination, cmd.NewNETID);
			}
		}
		#endregion

		/// <summary>
		/// Only the name "TriggerSelectPageOrComponent" is queued; any other name is ignored. The
		/// queued action binds TriggerSelectPageOrComponent to aparam and runs later on the UI
		/// thread through the polling loop.
		/// </summary>
		public void TriggerAction(String sActionName, IEditorActionParameter aparam)
		{
			if (sActionName == "TriggerSelectPageOrComponent") {
				lock (LockActionQueue) {
					var action = new EditorActionImpl(sActionName, this.TriggerSelectPageOrComponent, aparam);
					_ActionQueue.Enqueue(action);
				}
			}
		}

		/// <summary>
		/// Polling loop for the action queue. WaitOne(300) returns true once _StopActionThread is
		/// signalled, which ends the loop. Each time the wait times out, at most one action is
		/// taken, so three queued actions need about three rounds, roughly 900 ms. The action runs
		/// through _MainForm.Invoke on the form's thread. If _MainForm is null, the dequeued action
		/// is not run.
		/// </summary>
		private void ExecuteAction() {
			try {
				while (!_StopActionThread.WaitOne(300)) {
					if (_ActionQueue.Count > 0) {
						IEditorAction prop = null;
						lock (LockActionQueue) {
							prop = _ActionQueue.Dequeue();
						}
						if (prop!=null&&this._MainForm!=null) {
							_MainForm.Invoke(new Action<IEditorAction>(ExecuteAction), prop);
						}
					}
				}
			}
			catch (ThreadAbortException) {
				// Cancels a thread abort so the method returns normally. Any other exception is
				// traced as an error and also ends the loop.
				System.Threading.Thread.ResetAbort();
			}
			catch (Exception e) {
				Sydefen.Definitions.SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Runs on the form's thread through Invoke. A failing action is only traced as a warning,
		/// so the exception does not end the polling loop.
		/// </summary>
		private void ExecuteAction(IEditorAction ea)
		{
			try {
				ea.Execute();
			}
			catch (Exception e) {
				Sydefen.Definitions.SimpleTrace.Warning(e.ToString());
			}
		}

		/// <summary>
		/// aparam must be a TriggerSelectPageOrComponentParameter, or the cast throws. Closing and
		/// saving stay disabled during the update, and the finally block re-enables them and
		/// refreshes the license type even on failure. A different page is loaded and shown first,
		/// and then the selected project and page are stored in ApplicationState. A component with
		/// SelectSingleComponent replaces the selection, a component without it is added to the
		/// selection, and a page always takes the single-selection path.
		/// </summary>
		public void TriggerSelectPageOrComponent(IEditorActionParameter aparam) {
			// falls Komponente enthalten, wenn es keine Page ist
			try {
				TriggerSelectPageOrComponentParameter TriggerActionParam = (TriggerSelectPageOrComponentParameter)aparam;
				UpdateUI(UIUpdateCommand.DisableUIClosingAndSaving, null);

				if (TriggerActionParam.PageOrComponentID.ToPageID() != ApplicationState.Singleton.SelectedPage) {
					LoadAndShowPage(TriggerActionParam.PageOrComponentID.ToPageID());
				}

				ApplicationState.Singleton.SelectedProject = TriggerActionParam.PageOrComponentID.ToProjID();
				ApplicationState.Singleton.SelectedPage = TriggerActionParam.PageOrComponentID.ToPageID();

				if (TriggerActionParam.PageOrComponentID.IsComponent()) {
					if (TriggerActionParam.SelectSingleComponent) {
						_CompPropsPresenter.ShowProperties(TriggerActionParam.PageOrComponentID);
						_CommunicationPresenter.ShowSingleComponent(TriggerActionParam.PageOrComponentID);
						_CYTEZADatapointListPresenter.ShowComponentDatapoints(TriggerActionParam.PageOrComponentID, false);
						_SolutionPresenter.SelectPageOrComponent(TriggerActionParam.PageOrComponentID);
						SelectComponentInternal(TriggerActionParam.PageOrComponentID);
					}else{
					_CompPropsPresenter.ShowAdditionalComponentProperties(TriggerActionParam.PageOrComponentID);
					_CommunicationPresenter.ShowAdditionalComponent(TriggerActionParam.PageOrComponentID);
					_CYTEZADatapointListPresenter.ShowComponentDatapoints(TriggerActionParam.PageOrComponentID, false);
					_SolutionPresenter.SelectAdditionalComponent(TriggerActionParam.PageOrComponentID);
					SelectAdditionalComponentInternal(TriggerActionParam.PageOrComponentID);

					}
					
				}else{
					_CompPropsPresenter.ShowProperties(TriggerActionParam.PageOrComponentID);
					_CommunicationPresenter.ShowSingleComponent(TriggerActionParam.PageOrComponentID);
					_CYTEZADatapointListPresenter.ShowComponentDatapoints(TriggerActionParam.PageOrComponentID, false);
					_SolutionPresenter.SelectPageOrComponent(TriggerActionParam.PageOrComponentID);
					SelectComponentInternal(TriggerActionParam.PageOrComponentID);
				}
			}
			finally {
				UpdateLicenseType();
				UpdateUI(UIUpdateCommand.EnableUIClosingAndSaving, null);
			}
		}

		/// <summary>
		/// All views receive the whole list at once. The designer is cleared and then each ID is
		/// added to the selection, so the selection ends up as exactly ComponentIDs. Closing and
		/// saving are disabled in the meantime.
		/// </summary>
		public void TriggerSelectComponents(PPCIDList ComponentIDs) {
			try {
				UpdateUI(UIUpdateCommand.DisableUIClosingAndSaving, null);
				_CompPropsPresenter.ShowComponentsProperties(ComponentIDs);
				_CommunicationPresenter.ShowComponents(ComponentIDs);
				_PageDesigner.DeselectAll();
				foreach (var component in ComponentIDs) {
					SelectAdditionalComponentInternal(component);
				}
				
			}
			finally {
				UpdateUI(UIUpdateCommand.EnableUIClosingAndSaving, null);
			}
		}

		/// <summary>
		/// Removes one page or component from the solution tree's selection and from the internal
		/// selection, with closing and saving disabled in the meantime.
		/// </summary>
		public void TiggerDeselectPageOrComponent(PPCID PageOrComponentID) {
			try {
				UpdateUI(UIUpdateCommand.DisableUIClosingAndSaving, null);
				_SolutionPresenter.DeselectAdditionalComponent(PageOrComponentID);
				DeselectComponentInternal(PageOrComponentID);
			}
			finally {
				UpdateUI(UIUpdateCommand.EnableUIClosingAndSaving, null);
			}
		}

		/// <summary>
		/// Makes the component properties dock panel visible and active. The search stops at the
		/// first panel whose ID matches that window's GUID; if no panel matches, nothing changes.
		/// </summary>
		public void NotifiedBySolutionWindowShowProperties(){
			foreach (DevExpress.XtraBars.Docking.DockPanel item in _DockManager.Panels) {
				if (item.ID == global::Sydefen.Editor.Definitions.UIDefinitions.COMPONENT_PROPERTIES_WINDOW_GUID) {
					item.Visible = true;
					_DockManager.ActivePanel = item;
					return;
				}
			}
		}

		/// <summary>
		/// Passes the project ID on to the component model facade.
		/// </summary>
		public void NotifiedBySolutionWindowSetActiveProject(PPCID ProjID){
			ComponentModelFacade.Singleton.SetActiveProjectID(ProjID);
		}

		/// <summary>
		/// Calls Do with EditorCommandSender.User rather than ecs and returns its result unchanged.
		/// Nothing here records the command for undo.
		/// </summary>
		public bool TriggerNonUndoableCommand(EditorCommandSender ecs, IEditorCommand cmd){
			var res = cmd.Do(EditorCommandSender.User);
			return res;
		}

		public event DockPanelVisibilityChangedDelegate OnDockPanelVisibilityChanged;
	}
}
