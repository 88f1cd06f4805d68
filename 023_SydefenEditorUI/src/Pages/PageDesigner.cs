/*
 * Coordinates editing of the active page in a component-based page editor. It keeps the set of
 * selected components and turns keyboard input, drag-and-drop, control notifications and align or
 * z-order actions into editor commands raised through OnTriggerCommand, or into events forwarded
 * to the host. It also creates and disposes the page controls that show component view models.
 * Most methods share the page view passed to Load, the selection manager, the active layer and the
 * grid and paste offsets. Initialize must run before Load, and Load must run before any call that
 * reads the active view. Layer flags and simulation mode both act by changing component
 * visibility, hit testing and selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;

namespace Sydefen.Editor.UI.Pages
{
    using Sydefen.ComponentModel;
    using Sydefen.ComponentModel.Facade;
    using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
    using Sydefen.ComponentProvider.ControlsBase.WPF;
    using Sydefen.ComponentProvider.ControlsBase.WPF.ComponentZIndex;
    using Sydefen.ComponentProvider.ControlsBase.WPF.SelectionManager;
    using Sydefen.ComponentProvider.TypeInfo;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Info;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.MakroPanel;
    using Sydefen.Editor.Definitions;
    using Sydefen.Editor.Definitions.Commands;
    using Sydefen.Editor.Definitions.EditorItemProvider;
    using Sydefen.Editor.UI.Commands;
    using Sydefen.Editor.WpfControls;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;
    using System.Windows;
    using Sydefen.Utils;
    using Sydefen.Utils.Sorting;
    using Version = Sydefen.Definitions.Version;
    using Point = System.Drawing.Point;
    using Sydefen.Definitions.Mtd;

    /// <summary>
    /// Holds no page content itself: component data is reached through
    /// ComponentModelFacade.Singleton and through the view given to Load. Its own state is the
    /// selection, the active view and page container, the active layer, the simulation flag and the
    /// grid, snap and paste settings.
    /// </summary>
    public class PageDesigner
    {
        #region PageDesigner.Ctor

        /// <summary>
        /// Leaves all setup to the field initializers. The instance does no page work until
        /// Initialize has supplied a container and Load has supplied an active view.
        /// </summary>
        public PageDesigner()
        {

        }
        #endregion PageDesigner.Ctor


        #region PageDesigner.ContainerInsertionOffset functions

        /// <summary>
        /// Sets the offset added to pasted root components when the paste target is a container
        /// rather than a page. AdaptPositionAfterPasteInContainerControl reads both values on every
        /// such paste until ResetContainerInsertionOffset runs.
        /// </summary>
        public void SetContainerInsertionOffset(int nOffsetX, int nOffsetY)
        {
            _ContainerInsertionOffsetX = nOffsetX;
            _ContainerInsertionOffsetY = nOffsetY;
        }

        /// <summary>
        /// Restores the same 20-unit values the fields start with. With these defaults, the
        /// left-most and top-most pasted root in a container lands at (20, 20) plus the paste
        /// deviation for the current paste counter.
        /// </summary>
        public void ResetContainerInsertionOffset()
        {
            _ContainerInsertionOffsetX = 20;
            _ContainerInsertionOffsetY = 20;
        }
        #endregion PageDesigner.ContainerInsertionOffset functions


        #region PageDesigner.SelectionManipulation functions

        /// <summary>
        /// Grid step passed to ControlUtils.SnapToGrid each time GetAdjustedCoordinates runs.
        /// SetGridX changes it together with the fast cursor step, so the two stay equal after that
        /// call.
        /// </summary>
        private int PAGEDESIGNER_GRID_SPACING = 10;
        /// <summary>
        /// Arrow-key step used when no Shift key is held. Because SetGridX copies the grid spacing
        /// into it, an unshifted arrow press moves the selection by one grid step.
        /// </summary>
        private int STEP_SIZE_CURSOR_FAST_MOVE = 10;
        /// <summary>
        /// Arrow-key step used while either Shift key is held, giving moves finer than the grid.
        /// </summary>
        private const int STEP_SIZE_CURSOR_SLOW_MOVE = 1;
        /// <summary>
        /// Passed as the first argument to ControlUtils.SnapToGrid. ActivateSnapToGrid is the only
        /// method here that changes it.
        /// </summary>
        private bool _ApplySnapToGrid = true;
        /// <summary>
        /// Holds the selected component IDs. Every selection method here updates it together with
        /// the visual Select or Deselect state of the controls. Move, resize, rotate, align,
        /// spacing and z-order actions read their target IDs from it.
        /// </summary>
        private PageSelectionManager _PageSelectionManager = new PageSelectionManager();
        /// <summary>
        /// Container paste offsets; SetContainerInsertionOffset and ResetContainerInsertionOffset
        /// are the only methods that change them.
        /// </summary>
        private int _ContainerInsertionOffsetX = 20;
        private int _ContainerInsertionOffsetY = 20;
        /// <summary>
        /// Shift applied per paste on both axes. For example, a paste counter of 3 moves each
        /// pasted root by 30 in X and 30 in Y.
        /// </summary>
        private const int _PasteDeviation = 10;
        /// <summary>
        /// Layer given to new top-level components and, except for page copies, to pasted top-level
        /// components. The z-order commands and IsActiveLayerFree also work on this layer.
        /// SetActiveLayer sets it.
        /// </summary>
        private byte _ActiveLayer;
        /// <summary>
        /// Sorts view models by increasing Z, so pasted components receive new Z values in the same
        /// relative stacking order they had before.
        /// </summary>
        private CompareZIndexIncreasing _CompareZIndexIncreasing = new CompareZIndexIncreasing();
        #endregion PageDesigner.SelectionManipulation functions


        /// <summary>Command Event: Triggers the execution of the passeded command</summary>
        /// <remarks>Event handler will call the Execute. Convenience defines a command that was execute 
        ///          was passed along and can be undone.</remarks>
        public event TriggerCommandDelegate OnTriggerCommand;
        /// <summary>
        /// Raised with a property name and value so the host can show the current X, Y, Width,
        /// Height or RotationAngle while a component is dragged, resized, rotated or aligned.
        /// NotifyPropertyValueChange raises it only when a listener is attached.
        /// </summary>
        public event NotifyPropertyValueChangeDelegate OnNotifyPropertyValueChange;
        public event NotifyDeleteSelectedComponentsDelegate OnNotifyDeleteSelectedComponents;
        public event NotifyRubberbandSelectionFinishedDelegate OnRubberbandSelectionFinished;
        public event NotifyPageClickedDelegate OnNotifyPageClicked;
        public event NotifyMoveComponentDelegate OnNotifyMoveComponent;
        public event MouseEventHandler OnNotifyPageMouseMove;
        public event NotifyComponentResizeDelegate OnNotifyComponentResize;
        public event NotifyComponentRotateDelegate OnNotifyComponentRotate;
        public event NotifyCreateNetDragAndDropDelegate OnNotifyCreateNetDragAndDrop;
        public event FileDragAndDropDelegate OnNotifyFileDragDrop;
        public event GetComponentSharedPropertyInfoDelegate OnNotifyGetSharedPropertyInfo;
        public event NotifyComponentSelectedDelegate OnSelectSingleComponentToSolutionSelection;
        public event NotifyComponentSelectedDelegate OnAddComponentToSolutionSelection;
        public event NotifyComponentSelectedDelegate OnRemoveComponentFromSolutionSelection;
        public event ClearPageSelectionDelegate OnClearPageSelection;
        public event ContextMenuPasteActionDelegate OnPasteComponentFromDesigner;
        public event ContextMenuActionDelegate OnPasteExternalComponentFromDesigner;
        public event ContextMenuActionDelegate OnCopyComponentFromDesigner;
        public event ContextMenuActionDelegate OnCopyExternalComponentFromDesigner;
        public event ContextMenuActionDelegate OnCutComponentFromDesigner;
        public event ContextMenuActionDelegate OnSelectAllFromDesigner;
        public event ContextMenuActionDelegate OnDeSelectAllFromDesigner;
        public event ContextMenuActionDelegate OnDeleteComponentFromDesigner;
        public event ComponentDoubleClickDelegate OnComponentDoubleClickFromDesigner;
        public event ComponentEditModeChangedDelegate OnNotifyComponentEditModeChanged;


        /// <summary>
        /// Sets both the snap grid and the unshifted arrow step. For example, SetGridX(25) makes
        /// snapping use 25 and makes a plain arrow press move the selection by 25.
        /// </summary>
        public void SetGridX(int GridSize)
        {
            PAGEDESIGNER_GRID_SPACING = GridSize;
            STEP_SIZE_CURSOR_FAST_MOVE = PAGEDESIGNER_GRID_SPACING;
        }

        #region IPageContainer Members

        /// <summary>
        /// True between ActivateSimulationMode(true) and ActivateSimulationMode(false). It decides
        /// which visibility reset Load applies, and whether page key events stay unhandled so
        /// routing continues.
        /// </summary>
        private bool _IsSimulationOn;
        private IEditorPageContainerControl _PageContainer;

        /// <summary>
        /// Needs an active view, because both branches read _ActiveView.PageID. Turning simulation
        /// on shows only components whose VisibleDefaultValue is true. Turning it off makes every
        /// visible component visible again.
        /// </summary>
        public void ActivateSimulationMode(bool bActivate)
        {
            _IsSimulationOn = bActivate;
            if (_IsSimulationOn)
            {
                SetComponentDefaultVisibleValueIfSimulationIsTurnedOn();
            }
            else
            {
                SetComponentVisibleAfterSimulationInCaseComponentIsSetToInvisbleStateDuringSimulation();
            }
        }

        private IEditorPageView _ActiveView;

        /// <summary>
        /// Requires Initialize first, because _PageContainer is dereferenced. _ActiveView is
        /// assigned before anything else because the visibility helpers and SetActiveLayerState
        /// both read it.
        /// </summary>
        public void Load(IEditorPageView ep)
        {
            _ActiveView = ep;

            _PageContainer.Load(ep.PageControl, ep.PageZoomValue);

            // The page view gets its own simulation switch, so a page loaded while simulation is
            // already on matches the mode. When simulation is off, components hidden during an
            // earlier simulation are made visible.
            if (_IsSimulationOn)
            {
                ep.ActivateSimulationMode(true);
                SetComponentDefaultVisibleValueIfSimulationIsTurnedOn();
            }
            else
            {
                SetComponentVisibleAfterSimulationInCaseComponentIsSetToInvisbleStateDuringSimulation();
            }

            // Reapplies each layer's stored lock and visibility state to the loaded page's
            // controls. Each affected component is also removed from the selection along the way.
            SetActiveLayerState();
        }

        /// <summary>
        /// Works in two passes, both setting view-model Visible to Visible. The first pass covers
        /// the visible-component view models the facade returns for the active page. The second
        /// covers the view models behind the controls of the page view, in parent-child order. An
        /// exception in the second pass is traced and not rethrown, so the reset may stop partway
        /// through.
        /// </summary>
        private void SetComponentVisibleAfterSimulationInCaseComponentIsSetToInvisbleStateDuringSimulation()
        {
            // The filter keeps view models whose ID has the same PageID as the active view, so
            // only the loaded page is affected.
            SydefenComponentViewModelList lstVisibleComponentViewModels = ComponentModelFacade.Singleton.GetViewModels(_ActiveView.PageID,
                                                                                                                       item => item.ID.PageID == _ActiveView.PageID.PageID);

            foreach (SydefenComponentViewModel item in lstVisibleComponentViewModels)
            {
                if (item is SydefenVisibleComponentViewModel)
                {
                    (item as SydefenVisibleComponentViewModel).Visible = Visibility.Visible;
                }
            }

            try
            {
                // Controls whose ComponentID has no view model in the facade are skipped by the
                // null check below, as are non-visible component types.
                EditorWrapperControlList clCompleteSorted = _ActiveView.GetCompleteControlCollectionParentChildOrdered(true);

                foreach (EditorWrapperControl myCtrl in clCompleteSorted)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(myCtrl.ComponentID);
                    if (ecvm != null)
                    {
                        SydefenVisibleComponentViewModel evcvm = ecvm as SydefenVisibleComponentViewModel;
                        if (evcvm != null)
                        {
                            evcvm.Visible = Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors the reset above, but each visible component takes its VisibleDefaultValue. True
        /// gives Visible, false gives Hidden. In WPF, Hidden keeps the element's layout space,
        /// unlike Collapsed.
        /// </summary>
        private void SetComponentDefaultVisibleValueIfSimulationIsTurnedOn()
        {
            SydefenComponentViewModelList lstVisibleComponentViewModels = ComponentModelFacade.Singleton.GetViewModels(_ActiveView.PageID,
                                                                                                                       item => item.ID.PageID == _ActiveView.PageID.PageID);
            foreach (SydefenComponentViewModel item in lstVisibleComponentViewModels)
            {
                if (item is SydefenVisibleComponentViewModel)
                {
                    SydefenVisibleComponentViewModel evvm = (item as SydefenVisibleComponentViewModel);

                    if (evvm.VisibleDefaultValue == true)
                    {
                        evvm.Visible = Visibility.Visible;
                    }
                    else
                    {
                        evvm.Visible = Visibility.Hidden;
                    }
                }
            }

            try
            {
                EditorWrapperControlList clCompleteSorted = _ActiveView.GetCompleteControlCollectionParentChildOrdered(true);

                foreach (EditorWrapperControl myCtrl in clCompleteSorted)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(myCtrl.ComponentID);
                    if (ecvm != null)
                    {
                        SydefenVisibleComponentViewModel evcvm = ecvm as SydefenVisibleComponentViewModel;
                        if (evcvm != null)
                        {
                            if (evcvm.VisibleDefaultValue == true)
                            {
                                evcvm.Visible = Visibility.Visible;
                            }
                            else
                            {
                                evcvm.Visible = Visibility.Hidden;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion
        
        /// <summary>
        /// Stores the page container used by Load and DeInitialize. It must be called before either
        /// of them.
        /// </summary>
        public void Initialize(IEditorPageContainerControl PageContainer)
        {
            _PageContainer = PageContainer;
        }

        /// <summary>
        /// Unloads the container given to Initialize. The active view and the selection are left as
        /// they are.
        /// </summary>
        public void DeInitialize()
        {
            _PageContainer.Unload();
        }

        /// <summary>
        /// Adds the rubber-band IDs to the current selection instead of replacing it. It then
        /// forwards the same list so the host can update its own selection.
        /// </summary>
        public void ep_OnRubberbandSelectionFinished(PPCIDList ComponentSelection)
        {
            _PageSelectionManager.AddToSelection(ComponentSelection);
            if (OnRubberbandSelectionFinished != null)
            {
                OnRubberbandSelectionFinished(ComponentSelection);
            }
        }

        /// <summary>
        /// Forwards the click to the host first, then puts keyboard focus back on the active page
        /// canvas. When no view is loaded, the focus step does nothing.
        /// </summary>
        public void ep_OnNotifyPageClicked(PPCID PageID)
        {
            if (OnNotifyPageClicked != null)
            {
                OnNotifyPageClicked(PageID);
            }

            SetFocusToActivePage();
        }

        /// <summary>
        /// Only events from a SydefenPageControl are forwarded. The event is marked handled for any
        /// sender, so in WPF the routed mouse-move does not continue to bubble from here.
        /// </summary>
        public void ep_OnPageMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender is SydefenPageControl)
                {
                    if (OnNotifyPageMouseMove != null)
                    {
                        OnNotifyPageMouseMove(sender, e);
                    }
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Rejects drops onto parents the facade does not allow. It then snaps the drop point,
        /// publishes it as X and Y, and raises a CreateEditorComponentCommand, so creation goes
        /// through the command path instead of adding a control directly.
        /// </summary>
        public void ep_ComponentCreateDragAndDrop(int nX, int nY, PPCID ParentID, IComponentTypeInfo ctp)
        {
            try
            {
                //Check if it is allowed to create a component for the current parent.
                if (!ComponentModelFacade.Singleton.IsAllowed(ParentID)) { return; }

                
                // The same adjusted point is shown to the host and used for creation, so the
                // displayed X and Y match where the component is created.
                Point Coord = this.GetAdjustedCoordinates(nX, nY);
                UpdatePosition(Coord.X, Coord.Y);


                if (this.OnTriggerCommand != null)
                {

                    CreateEditorComponentCommand cc = new CreateEditorComponentCommand(Coord.X, Coord.Y, ParentID, ctp);
                    this.OnTriggerCommand(EditorCommandSender.Control, cc);
                }
                else
                {
                    SimpleTrace.Warning("Event OnTriggerCommand is not connected");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Follows the same snap, publish and raise path as component drops. It has no IsAllowed
        /// check, traces no warning when OnTriggerCommand has no listener, and logs exceptions at
        /// debug level.
        /// </summary>
        public void ep_MakroCreateDragAndDrop(int nX, int nY, PPCID ParentID, MakroComponentInfo mci)
        {
            try
            {
                Point Coord = this.GetAdjustedCoordinates(nX, nY);
                UpdatePosition(Coord.X, Coord.Y);

                if (this.OnTriggerCommand != null)
                {

                    CreateEditorMakroCommand cc = new CreateEditorMakroCommand(Coord.X, Coord.Y, ParentID, mci);
                    this.OnTriggerCommand(EditorCommandSender.Control, cc);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        
        /// <summary>
        /// Imports a file-based component instead of creating one from type info. Both guards run
        /// before the try block: the parent must be allowed, and the active layer must be free (its
        /// stored state must be exactly 0x01; see IsLayerFree). A missing active view makes the
        /// PageID read throw inside the try, where it is traced.
        /// </summary>
        public void ep_CreateScadaCompDragAndDrop(PPCID ParentID, ScadaCompInfo sci)
        {
            //Check if it is allowed to create a component for the current parent.
            if (!ComponentModelFacade.Singleton.IsAllowed(ParentID)) { return; }


            //Check if the active layer is free.
            if (!IsActiveLayerFree()) { return; }


            try
            {
                PPCID idPageInstance = _ActiveView.PageID;
                PPCID idInsertInstance = idPageInstance;


                // The page is the default target. With exactly one selected root, the import goes
                // into that root when it is a container. Otherwise it goes into the root's parent,
                // so a selected non-container inside a container imports into that container. With
                // zero or several selected roots, the import goes onto the page.
                PPCIDList plAggregate = GetSelectedRootItems();
                if (plAggregate.Count == 1)
                {
                    if (ComponentModelFacade.Singleton.GetViewModel(plAggregate[0]) is IViewModelContainer)
                    {
                        idInsertInstance = plAggregate[0];
                    }
                    else
                    {
                        idInsertInstance = ComponentModelFacade.Singleton.GetViewModel(plAggregate[0]).Parent;
                    }
                }
                
                
                // The file name from the drop info and the chosen target go into one
                // ImportFileCommand. It is raised only when a listener is attached.
                ImportFileCommand icmd = new ImportFileCommand(idInsertInstance, sci.FileName, 
                                                               new PasteInfo() { 
                                                                   NetCopyOptions = NetCopyOptions.NoChange, 
                                                                   PasteNTimes = 1 }, true);

                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, icmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns null when no handler is attached, so callers must accept a null
        /// CommunicationInfo.
        /// </summary>
        public CommunicationInfo ep_OnGetSharedPropertyInfo(PPCID ComponentID)
        {
            CommunicationInfo ret = null;
            if (OnNotifyGetSharedPropertyInfo != null)
            {
                ret = OnNotifyGetSharedPropertyInfo(ComponentID);
            }
            return ret;
        }

        public void ep_OnCreateNetDragAndDrop(NetSPPacket np)
        {
            if (OnNotifyCreateNetDragAndDrop != null)
            {
                OnNotifyCreateNetDragAndDrop(np);
            }
        }

        /// <summary>
        /// Returns the handler's answer, or false when no handler is attached.
        /// </summary>
        public bool ep_OnFileDragAndDrop(string[] Files, PPCID idParent)
        {
            if (OnNotifyFileDragDrop != null)
            {
                return OnNotifyFileDragDrop(Files, idParent);
            }
            return false;
        }

        /// <summary>
        /// Arrow keys move the selected roots. Delete, Ctrl+X, Ctrl+C, Ctrl+V, Ctrl+A and
        /// Ctrl+Shift+A are forwarded to host events. Whatever the key, focus then goes to the
        /// first selected root's control, or to the page canvas when nothing is selected. The event
        /// is left unhandled only in simulation mode.
        /// </summary>
        public void ep_OnPage_KeyDown(object sender, KeyEventArgs e)
        {
            Key ekey = e.Key;
            switch (ekey)
            {
                case Key.Left:
                    {
                        
                        // Either Shift key picks the slow step. For example, Shift+Left sends a
                        // move of (-1, 0), while plain Left sends (-STEP_SIZE_CURSOR_FAST_MOVE,
                        // 0), which is 10 unless SetGridX changed it.
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            this.MoveSelectedComponentLeft(STEP_SIZE_CURSOR_SLOW_MOVE);
                        }
                        else
                        {
                            this.MoveSelectedComponentLeft(STEP_SIZE_CURSOR_FAST_MOVE);
                        }
                    }
                    break;
                case Key.Right:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            MoveSelectedComponentRight(STEP_SIZE_CURSOR_SLOW_MOVE);
                        }
                        else
                        {
                            MoveSelectedComponentRight(STEP_SIZE_CURSOR_FAST_MOVE);
                        }
                    }
                    break;
                case Key.Up:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            MoveSelectedComponentUp(STEP_SIZE_CURSOR_SLOW_MOVE);
                        }
                        else
                        {
                            MoveSelectedComponentUp(STEP_SIZE_CURSOR_FAST_MOVE);
                        }
                    }
                    break;
                case Key.Down:
                    {

                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            MoveSelectedComponentDown(STEP_SIZE_CURSOR_SLOW_MOVE);
                        }
                        else
                        {
                            MoveSelectedComponentDown(STEP_SIZE_CURSOR_FAST_MOVE);
                        }
                    }
                    break;
                // Delete needs no modifier. The host decides what to delete through
                // OnDeleteComponentFromDesigner; a missing listener is only traced.
                case Key.Delete:
                    {
                        if (OnDeleteComponentFromDesigner != null)
                        {
                            OnDeleteComponentFromDesigner();
                        }
                        else
                        {
                            SimpleTrace.Warning("Event OnDeleteComponentFromDesigner not connected");
                        }
                    }
                    break;
                case Key.X:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            if (OnCutComponentFromDesigner != null)
                            {
                                OnCutComponentFromDesigner();
                            }
                            else
                            {
                                SimpleTrace.Warning("Event OnCutComponentFromDesigner not connected");
                            }
                        }
                    }
                    break;
                case Key.C:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            if (OnCopyComponentFromDesigner != null)
                            {
                                OnCopyComponentFromDesigner();
                            }
                            else
                            {
                                SimpleTrace.Warning("Event OnCopyComponentFromDesigner not connected");
                            }
                        }
                    }
                    break;
                // A keyboard paste passes (0, 0) as the destination. Context-menu pastes can pass
                // a real point through Ctrl_OnPasteComponentFromDesigner.
                case Key.V:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            if (OnPasteComponentFromDesigner != null)
                            {
                                OnPasteComponentFromDesigner(new Point(0, 0));
                            }
                            else
                            {
                                SimpleTrace.Warning("Event OnPasteComponentFromDesigner not connected");
                            }
                        }
                    }
                    break;
                // Shift is tested before Ctrl, so Ctrl+Shift+A deselects all, Ctrl+A alone selects
                // all, and Shift+A or plain A does nothing.
                case Key.A:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                                if (OnDeSelectAllFromDesigner != null)
                                {
                                    OnDeSelectAllFromDesigner();
                                }
                                else
                                {
                                    SimpleTrace.Warning("Event OnSelectAllFromDesigner not connected");
                                }
                            }
                        }
                        else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            if (OnSelectAllFromDesigner != null)
                            {
                                OnSelectAllFromDesigner();
                            }
                            else
                            {
                                SimpleTrace.Warning("Event OnSelectAllFromDesigner not connected");
                            }
                        }
                    }
                    break;
            }
            // Runs after every key, handled or not, so keyboard focus follows the selection. A
            // view model whose Ctrl is null would throw here, because the Focus call is not
            // guarded.
            PPCIDList ppcidList = _PageSelectionManager.GetSelectedRootComponents();
            if (ppcidList.Count > 0)
            {
                ComponentModelFacade.Singleton.GetViewModel(ppcidList[0]).Ctrl.Focus();
            }
            else
            {
                SetFocusToActivePage();
            }

            // In simulation mode the key event stays unhandled and WPF routing continues. In edit
            // mode it stops at this handler.
            if (_IsSimulationOn)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Does nothing when no view is loaded, for example after ResetActiveView.
        /// </summary>
        public void SetFocusToActivePage()
        {
            if (_ActiveView != null)
            {
                _ActiveView.GetPageCanvas(false).Focus();
            }
        }

        /// <summary>
        /// Each direction method builds one MoveComponentInsidePageCommand for all selected roots
        /// with a signed offset: Left (-step, 0), Right (step, 0), Up (0, -step), Down (0, step).
        /// With an empty selection, the command still carries an empty list. Exceptions, including
        /// a missing active view, are traced.
        /// </summary>
        private void MoveSelectedComponentLeft(int StepSize)
        {
            PPCIDList ppcidList = this._PageSelectionManager.GetSelectedRootComponents();
            try
            {
                MoveComponentInsidePageCommand cmd = new MoveComponentInsidePageCommand(_ActiveView.PageID, ppcidList, new Point(-StepSize, 0));
                if (this.OnTriggerCommand != null)
                {
                    this.OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the left move, but with a positive X offset.
        /// </summary>
        private void MoveSelectedComponentRight(int StepSize)
        {
            PPCIDList ppcidList = this._PageSelectionManager.GetSelectedRootComponents();
            try
            {
                MoveComponentInsidePageCommand cmd = new MoveComponentInsidePageCommand(_ActiveView.PageID, ppcidList, new Point(StepSize, 0));
                if (this.OnTriggerCommand != null)
                {
                    this.OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Negative Y moves up, matching canvas coordinates where Y grows downward.
        /// </summary>
        private void MoveSelectedComponentUp(int StepSize)
        {
            PPCIDList ppcidList = this._PageSelectionManager.GetSelectedRootComponents();
            try
            {
                MoveComponentInsidePageCommand cmd = new MoveComponentInsidePageCommand(_ActiveView.PageID, ppcidList, new Point(0, -StepSize));
                if (this.OnTriggerCommand != null)
                {
                    this.OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Positive Y moves down.
        /// </summary>
        private void MoveSelectedComponentDown(int StepSize)
        {
            PPCIDList ppcidList = this._PageSelectionManager.GetSelectedRootComponents();
            try
            {
                MoveComponentInsidePageCommand cmd = new MoveComponentInsidePageCommand(_ActiveView.PageID, ppcidList, new Point(0, StepSize));
                if (this.OnTriggerCommand != null)
                {
                    this.OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Snaps unless the left Shift key is held. The right Shift key does not skip snapping
        /// here, while the arrow keys accept either Shift key.
        /// </summary>
        public Point GetAdjustedCoordinates(int nX, int nY)
        {
            Point pAdjustedCoordinates = new Point(nX, nY);
            if (!Keyboard.IsKeyDown(Key.LeftShift))
            {
                pAdjustedCoordinates = ControlUtils.SnapToGrid(_ApplySnapToGrid, nX, nY, true, PAGEDESIGNER_GRID_SPACING);
            }
            return pAdjustedCoordinates;
        }

        /// <summary>
        /// Publishes X before Y through the guarded notifier. Nothing is sent when no listener is
        /// attached.
        /// </summary>
        public void UpdatePosition(int nX, int nY)
        {
            NotifyPropertyValueChange("X", nX);
            NotifyPropertyValueChange("Y", nY);
        }

        /// <summary>
        /// Reports the selection manager's count. The spacing and right-most or bottom-most align
        /// functions use this value in their more-than-one guard.
        /// </summary>
        public int GetSelectedItemsCount()
        {
            return _PageSelectionManager.SelectionCount;
        }


        /// <summary>
        /// Sorts the selected roots' controls with the caller's comparer and maps them back through
        /// each control's Tag. Each Tag must therefore hold the component's PPCID, and each root's
        /// Ctrl must be an EditorWrapperControl.
        /// </summary>
        public PPCIDList GetSortedSelectedItems(IComparer<UIElement> comparer)
        {
            EditorWrapperControlList elements = new EditorWrapperControlList();
            foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
            {
                elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
            }

            elements.Sort(comparer);

            PPCIDList ids = new PPCIDList();

            foreach (EditorWrapperControl ewc in elements)
            {
                ids.Add((PPCID)ewc.Tag);
            }

            return ids;
        }

        /// <summary>
        /// Old items are deselected visually before the manager is cleared, so no control stays
        /// highlighted after losing its selection. No solution-selection event is raised here.
        /// </summary>
        public void SelectItem(PPCID ComponentID)
        {
            //This is a programmtically selection. UI Caused selection can only be one at a time.
            PPCIDList olditems = _PageSelectionManager.GetSelectedComponents();
            foreach (PPCID id in olditems)
            {
                InternalDeselect(id);
            }
            _PageSelectionManager.ClearSelection();
            _PageSelectionManager.AddToSelection(ComponentID);

            InternalSelect(ComponentID);
        }

        /// <summary>
        /// Adds to the current selection without clearing it and without notifying the host.
        /// </summary>
        public void SelectAdditionalItem(PPCID ComponentID)
        {
            _PageSelectionManager.AddToSelection(ComponentID);
            InternalSelect(ComponentID);
        }

        /// <summary>
        /// Clears the selection the same way as SelectItem, then selects through
        /// SelectAdditionalComponent. That path raises OnAddComponentToSolutionSelection, not the
        /// single-selection event.
        /// </summary>
        public void SelectItemWithNotificationBackwards(PPCID ComponentID) 
        {
            PPCIDList olditems = _PageSelectionManager.GetSelectedComponents();
            foreach (PPCID id in olditems)
            {
                InternalDeselect(id);
            }
            _PageSelectionManager.ClearSelection();

            SelectAdditionalComponent(ComponentID);
        }

        /// <summary>
        /// Deselects each selected control visually, then empties the manager. No host event is
        /// raised.
        /// </summary>
        public void DeselectAll() 
        {
            PPCIDList olditems = _PageSelectionManager.GetSelectedComponents();
            foreach (PPCID id in olditems)
            {
                InternalDeselect(id);
            }
            _PageSelectionManager.ClearSelection();
        }

        /// <summary>
        /// Replaces the whole selection with the list. Each ID is added to the manager before its
        /// control is selected. No host event is raised.
        /// </summary>
        public void Select(PPCIDList lst)
        {
            DeselectAll();
            foreach(PPCID id in lst)
            {
                _PageSelectionManager.AddToSelection(id);
                InternalSelect(id);
            }
        }

        public PPCIDList GetSelectedItems()
        {
            return _PageSelectionManager.GetSelectedComponents();
        }

        public PPCIDList GetSelectedRootItems()
        {
            return _PageSelectionManager.GetSelectedRootComponents();
        }

        /// <summary>
        /// Builds the list of IDs to copy: each selected root, followed by its children from the
        /// given view, ordered by SortComponentsFromRootToTop. Unless IsPageCopy is set, hidden or
        /// locked roots and children are dropped by FilterVisibleAndUnlockedChilds. A root already
        /// in the result is not added twice, but children are appended without that check.
        /// </summary>
        public PPCIDList GetSelectedItemAndChildIDs(IEditorPageView active, bool IsPageCopy = false)
        {
            PPCIDList ppciresult = new PPCIDList();
            PPCIDList rootlist = null;
            if (IsPageCopy)
            {
                rootlist = _PageSelectionManager.GetSelectedRootComponents();
            }
            else
            {
                rootlist = PageDesignerServiceFunctions.FilterVisibleAndUnlockedChilds(_PageSelectionManager.GetSelectedRootComponents());
            }
            foreach (PPCID rid in rootlist)
            {
                if (!ppciresult.Contains(rid))
                {
                    ppciresult.Add(rid);
                }

                PPCIDList children = active.GetChildIDs(rid);
                PPCIDList filterpackages = null;
                if (IsPageCopy)
                {
                    filterpackages = children;
                }
                else
                {
                    filterpackages = PageDesignerServiceFunctions.FilterVisibleAndUnlockedChilds(children);
                }
                PPCIDList pkgchildren = new PPCIDList();
                // The helper fills pkgchildren relative to the root rid. Appending after the root
                // keeps each root ahead of its own children in the result.
                PageDesignerServiceFunctions.SortComponentsFromRootToTop(filterpackages, pkgchildren, rid);
                ppciresult.AddRange(pkgchildren);
            }

            return ppciresult;
        }

        public void ActivateSnapToGrid(bool ActivateSnapToGrid)
        {
            _ApplySnapToGrid = ActivateSnapToGrid;
        }

        public void ResetSelection()
        {
            _PageSelectionManager.ClearSelection();
        }

        public void ResetActiveView()
        {
            _ActiveView = null;
        }

        /// <summary>
        /// Adds to the existing selection without clearing it. With IsPageCopy false, only controls
        /// on free layers are selected (stored state exactly 0x01), so components on hidden or
        /// locked layers are skipped. Every control in the collection must carry its PPCID in Tag.
        /// </summary>
        public void SelectAll(IEditorPageView ep, bool IsPageCopy = false)
        {
            UIElementCollection ctrlCol = ep.GetControlCollection(false);

            foreach (EditorWrapperControl ewc in ctrlCol)
            {
                byte layer = ComponentModelFacade.Singleton.GetViewModel((PPCID)ewc.Tag).LayerID;
                if (IsPageCopy || IsLayerFree(layer))
                {
                    _PageSelectionManager.AddToSelection((PPCID)ewc.Tag);
                    ewc.Select();
                }
            }
        }

        /// <summary>
        /// Works like SelectAll(ep, true) but skips the view-model layer lookup, so every control
        /// in the page's collection is added.
        /// </summary>
        public void CopyPageSelectAll(IEditorPageView ep)
        {
            UIElementCollection ctrlCol = ep.GetControlCollection(false);

            foreach (EditorWrapperControl ewc in ctrlCol)
            {
                _PageSelectionManager.AddToSelection((PPCID)ewc.Tag);
                ewc.Select();
            }
        }

        /// <summary>
        /// All spacing operations follow one pattern. They act only when more than one item is
        /// selected and collect the selected roots' controls. A CommandUtils helper then fills a
        /// named MacroCommand, and the macro is raised only when the helper returns true. Reduce
        /// passes a step of -1 and Increase passes +1.
        /// </summary>
        public void ReduceVerticalSpacing()
        {
            if (_PageSelectionManager.SelectionCount > 1)
            {
                EditorWrapperControlList elements = new EditorWrapperControlList();
                foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                {
                    elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                }


                MacroCommand cmd = new MacroCommand("ReduceVerticalSpacing");
                int step = -1;
                // A false return from the helper raises nothing, so the layout stays unchanged.
                // The local element list is cleared either way.
                if (CommandUtils.CreateCommandForIncreaseDecreaseVerticalSpacing(ComponentModelFacade.Singleton, elements, step, cmd))
                {
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }

                elements.Clear();
            }
        }

        /// <summary>
        /// Even spacing passes no step. The helper gets the unsorted root controls and decides the
        /// spacing itself.
        /// </summary>
        public void EvenVerticalSpacing()
        {
            if (_PageSelectionManager.SelectionCount > 1)
            {
                EditorWrapperControlList elements = new EditorWrapperControlList();
                foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                {
                    elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                }
                
                
                MacroCommand cmd = new MacroCommand("EvenVerticalSpacing");                
                if (CommandUtils.CreateCommandForEvenVerticalSpacing(ComponentModelFacade.Singleton, elements, cmd))
                {
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }

                elements.Clear();
            }
        }

        /// <summary>
        /// Same as the reduce variant, with step +1.
        /// </summary>
        public void IncreaseVerticalSpacing()
        {
            int step = 1;
            if (_PageSelectionManager.SelectionCount > 1)
            {
                EditorWrapperControlList elements = new EditorWrapperControlList();
                foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                {
                    elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                }
                
                
                MacroCommand cmd = new MacroCommand("IncreaseVerticalSpacing");                
                if (CommandUtils.CreateCommandForIncreaseDecreaseVerticalSpacing(ComponentModelFacade.Singleton, elements, step, cmd))
                {
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }

                elements.Clear();
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical reduce, with step -1.
        /// </summary>
        public void ReduceHorizontalSpacing()
        {
            if (_PageSelectionManager.SelectionCount > 1)
            {
                EditorWrapperControlList elements = new EditorWrapperControlList();
                foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                {
                    elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                }
                
                
                MacroCommand cmd = new MacroCommand("ReduceHorizontalSpacing");
                int step = -1;
                if (CommandUtils.CreateCommandForIncreaseDecreaseHorizontalSpacing(ComponentModelFacade.Singleton, elements, step, cmd))
                {
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }

                elements.Clear();
            }
        }

        /// <summary>
        /// Horizontal increase, with step +1.
        /// </summary>
        public void IncreaseHorizontalSpacing()
        {
            if (_PageSelectionManager.SelectionCount > 1)
            {
                EditorWrapperControlList elements = new EditorWrapperControlList();
                foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                {
                    elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                }


                MacroCommand cmd = new MacroCommand("IncreaseHorizontalSpacing");
                int step = 1;
                if (CommandUtils.CreateCommandForIncreaseDecreaseHorizontalSpacing(ComponentModelFacade.Singleton, elements, step,  cmd))
                {
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }

                elements.Clear();
            }
        }

        /// <summary>
        /// Horizontal even spacing, built like its vertical counterpart.
        /// </summary>
        public void EvenHorizontalSpacing()
        {
            if (_PageSelectionManager.SelectionCount > 1)
            {
                EditorWrapperControlList elements = new EditorWrapperControlList();
                foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                {
                    elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                }


                MacroCommand cmd = new MacroCommand("EvenHorizontalSpacing");
                if (CommandUtils.CreateCommandForEvenHorizontalSpacing(ComponentModelFacade.Singleton, elements, cmd))
                {
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }

                elements.Clear();
            }
        }

        /// <summary>
        /// Changes only the visual selection. It ignores IDs that are not components, casts the
        /// control to SydefenWrapperBaseClass, calls Select and gives the control keyboard focus. A
        /// missing view model or control is traced and nothing else happens.
        /// </summary>
        private void InternalSelect(PPCID ComponentPageID)
        {
            if (!ComponentPageID.IsComponent()) { return; }

            SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(ComponentPageID); 
            if (ecvm != null)
            {
                if (ecvm.Ctrl != null)
                {
                    ((SydefenWrapperBaseClass)ecvm.Ctrl).Select();
                    ecvm.Ctrl.Focus();
                    return;
                }
                SimpleTrace.Warning("PD Ctrl is null. ID: " + ComponentPageID.ToString());
                return;
            }
            SimpleTrace.Warning("PD Component with ID not found: " + ComponentPageID.ToString());
        }

        /// <summary>
        /// Visual counterpart without any focus change. It never touches the selection manager;
        /// callers update that themselves.
        /// </summary>
        private void InternalDeselect(PPCID ComponentPageID)
        {
            if (!ComponentPageID.IsComponent()) { return; }

            SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(ComponentPageID);
            if (ecvm != null)
            {
                if (ecvm.Ctrl != null)
                {
                    ((SydefenWrapperBaseClass)ecvm.Ctrl).Deselect();
                    return;
                }
                SimpleTrace.Warning("PD ecvm.Ctrl is null. ID: " + ComponentPageID.ToString());
                return;
            }
            SimpleTrace.Warning("PD Component with ID not found: " + ComponentPageID.ToString());
        }

        /// <summary>
        /// Unlike InternalDeselect, it also removes the ID from the selection manager, but only
        /// when a view model exists. For an unknown ID the manager keeps it and only a warning is
        /// traced.
        /// </summary>
        public void DeselectItem(PPCID ComponentPageID)
        {
            if (!ComponentPageID.IsComponent()) { return; }

            SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(ComponentPageID);
            if (ecvm != null)
            {
                _PageSelectionManager.RemoveFromSelection(ComponentPageID);
                if (ecvm.Ctrl != null)
                {
                    ((SydefenWrapperBaseClass)ecvm.Ctrl).Deselect();
                    return;
                }
                SimpleTrace.Warning("PD ecvm.Ctrl is null. ID: " + ComponentPageID.ToString());
                return;
            }
            SimpleTrace.Warning("PD Component with ID not found: " + ComponentPageID.ToString());
        }
        
        /// <summary>
        /// Deselects every selected control visually and then empties the manager. It raises no
        /// host event.
        /// </summary>
        private void ClearPageSelection(PPCID PageID)
        {
            PPCIDList olditems = _PageSelectionManager.GetSelectedComponents();
            foreach (PPCID id in olditems)
            {
                InternalDeselect(id);
            }
            _PageSelectionManager.ClearSelection();
        }

        /// <summary>
        /// Clears the whole selection, then selects the component and raises
        /// OnSelectSingleComponentToSolutionSelection so the host can replace its selection as
        /// well.
        /// </summary>
        private void SelectSingleComponent(PPCID comppageID)
        {
            ClearPageSelection(comppageID);
            SelectComponent(comppageID, true);
        }

        public void SelectAdditionalComponent(PPCID ComponentID)
        {
            SelectComponent(ComponentID, false);
        }

        /// <summary>
        /// Order: add to the manager, show the visual selection, then notify the host.
        /// IsSingleComponentSelected decides between the single and the additional selection event.
        /// </summary>
        private void SelectComponent(PPCID ComponentID, bool IsSingleComponentSelected)
        {
            _PageSelectionManager.AddToSelection(ComponentID);
            InternalSelect(ComponentID);
            AddComponentToSolutionSelection(ComponentID, IsSingleComponentSelected);
        }

        /// <summary>
        /// Only one of the two events is raised per call. A missing listener is silently skipped.
        /// </summary>
        private void AddComponentToSolutionSelection(PPCID ComponentID, bool IsSingleComponentSelected)
        {
            if (IsSingleComponentSelected == false)
            {
                if (OnAddComponentToSolutionSelection != null)
                {
                    OnAddComponentToSolutionSelection(ComponentID);
                }
            }
            else
            {
                if (OnSelectSingleComponentToSolutionSelection != null)
                {
                    OnSelectSingleComponentToSolutionSelection(ComponentID);
                }
            }
        }

        /// <summary>
        /// Mirrors SelectComponent for removal and raises OnRemoveComponentFromSolutionSelection
        /// when a listener is attached.
        /// </summary>
        private void DeselectAdditionalComponent(PPCID ComponentID)
        {
            _PageSelectionManager.RemoveFromSelection(ComponentID);
            InternalDeselect(ComponentID);
            RemoveComponentFromSolutionSelection(ComponentID);
        }

        private void RemoveComponentFromSolutionSelection(PPCID ComponentID)
        {
            if (OnRemoveComponentFromSolutionSelection != null)
            {
                OnRemoveComponentFromSolutionSelection(ComponentID);
            }
        }

        /// <summary>
        /// The guarded path for publishing live property values. The align methods below raise the
        /// event directly instead.
        /// </summary>
        private void NotifyPropertyValueChange(string sPropertyame, object Value)
        {
            if (OnNotifyPropertyValueChange != null)
            {
                OnNotifyPropertyValueChange(sPropertyame, Value);
            }
        }

        /// <summary>
        /// Deselects first so a hidden component does not stay selected. Hit testing follows
        /// visibility, so a hidden control cannot be clicked. This sets the control's Visibility,
        /// not the view-model Visible property used by the simulation helpers. A null view model
        /// throws here.
        /// </summary>
        public void UpdateVisibleState(SydefenComponentViewModel ecvm, bool IsVisible)
        {
            _PageSelectionManager.RemoveFromSelection(ecvm.ID);
            InternalDeselect(ecvm.ID);

            if (IsVisible)
            {

                ecvm.Ctrl.Visibility = Visibility.Visible;
                ecvm.Ctrl.IsHitTestVisible = true;
            }
            else
            {
                ecvm.Ctrl.Visibility = Visibility.Hidden;
                ecvm.Ctrl.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// Deselects the component, then calls LockComponentForEdit. A locked control also stops
        /// hit testing, so in WPF clicks reach whatever lies beneath it. Unlocking restores hit
        /// testing.
        /// </summary>
        public void UpdateLockState(SydefenComponentViewModel ecvm, bool IsLocked)
        {
            _PageSelectionManager.RemoveFromSelection(ecvm.ID);
            InternalDeselect(ecvm.ID);

            ((EditorWrapperControl)ecvm.Ctrl).LockComponentForEdit(IsLocked);
            if (IsLocked)
            {
                ecvm.Ctrl.IsHitTestVisible = false;
            }
            else
            {
                ecvm.Ctrl.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Control Event: Notification from a component that the editmode has changed.
        /// </summary>
        /// <param name="ID">The component ID.</param>
        public void Crtl_OnEditModeChanged(bool EditMode, PPCID ID)
        {
            if (OnNotifyComponentEditModeChanged != null)
            {
                OnNotifyComponentEditModeChanged(EditMode, ID);
            }
        }

        /// <summary>Control Event: Notification from a component that should deselect.</summary>
        /// <param name="ID">The components ID.</param>
        public void Ctrl_OnDeselectAdditionalComponent(PPCID ID)
        {
            DeselectAdditionalComponent(ID);
        }

        /// <summary>Control Event: Notification from a component that should select.</summary>
        /// <param name="ID">The components ID.</param>
        public void Ctrl_OnSelectAdditionalComponent(PPCID ID)
        {
            SelectAdditionalComponent(ID);
        }
        
        /// <summary>Control Event: Notification from a component that it should copy.</summary>
        public void Ctrl_OnCopyComponentFromDesigner()
        {
            if (OnCopyComponentFromDesigner != null)
            {
                OnCopyComponentFromDesigner();
            }
        }
        /// <summary>Control Event: Notification from a component that it should copy.</summary>
        public void Ctrl_OnCopyExternalComponentFromDesigner()
        {
            if (OnCopyExternalComponentFromDesigner != null)
            {
                OnCopyExternalComponentFromDesigner();
            }
        }
        
        /// <summary>Control Event: Notification from a component that it should cut.</summary>
        public void Ctrl_OnCutComponentFromDesigner()
        {
            if (OnCutComponentFromDesigner != null)
            {
                OnCutComponentFromDesigner();
            }
        }

        /// <summary>Control Event: Notification from a component that it is double clicked.</summary>
        public void Ctrl_OnComponentDoubleClickFromDesigner()
        {
            if (OnComponentDoubleClickFromDesigner != null)
            {
                OnComponentDoubleClickFromDesigner();
            }
        }

        /// <summary>Control Event: Notification from a component that it should delete.</summary>
        public void Ctrl_OnDeleteComponentFromDesigner()
        {
            if (OnDeleteComponentFromDesigner != null)
            {
                OnDeleteComponentFromDesigner();
            }
        }

        /// <summary>Control Event: Notification from a component that it should paste.</summary>
        public void Ctrl_OnPasteComponentFromDesigner(System.Drawing.Point pasteDestination)
        {
            if (OnPasteComponentFromDesigner != null)
            {
                OnPasteComponentFromDesigner(pasteDestination);
            }
        }

        /// <summary>Control Event: Notification from a component that it should paste a external component.</summary>
        public void Ctrl_OnPasteExternalComponentFromDesigner()
        {
            if (OnPasteExternalComponentFromDesigner != null)
            {
                OnPasteExternalComponentFromDesigner();
            }
        }

        /// <summary>Control Event: Notification from a component that it should select.</summary>
        /// <param name="ID">The components ID.</param>
        public void Ctrl_OnSelectSingleComponent(PPCID ID)
        {
            SelectSingleComponent(ID);
        }

        public void Ctrl_OnClearPageSelection(PPCID PageID)
        {
            ClearPageSelection(PageID);
        }

        /// <summary>
        /// The last selected root is the reference. Its raw new position is snapped, and the
        /// resulting delta is sent for all selected roots. For example, reference X 100 and drag
        /// delta 13: if 113 snaps to G, the delta becomes G - 100, so the group keeps its layout
        /// while the reference lands on the grid. An empty selection makes the index -1 throw; this
        /// is traced and nothing is raised.
        /// </summary>
        public void Ctrl_OnComponentMoved(Point PositionChange)
        {
            try
            {
                PPCIDList ppcidList = _PageSelectionManager.GetSelectedRootComponents();

                int nRealX = (int)ComponentModelFacade.Singleton.GetPropertyValue(ppcidList[ppcidList.Count-1], "X");
                int nRealY = (int)ComponentModelFacade.Singleton.GetPropertyValue(ppcidList[ppcidList.Count - 1], "Y");
                
                System.Windows.Point ptOrg = new System.Windows.Point(nRealX, nRealY);

                System.Windows.Point ptCurrentPos = new System.Windows.Point(nRealX, nRealY);

                Point newPosition = GetAdjustedCoordinates(nRealX + PositionChange.X, nRealY + PositionChange.Y);

                // System.Drawing.Point is a struct and PositionChange is a copy, so these
                // assignments change only the value forwarded below, not the caller's point.
                PositionChange.X = newPosition.X - nRealX;
                PositionChange.Y = newPosition.Y - nRealY;
            
                if (OnNotifyMoveComponent != null)
                {
                    OnNotifyMoveComponent(ppcidList, PositionChange);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>Control Event: Called, whenever the component changes its position. 
        /// It may potentionally called multiple during a single operation as the operation is in progress.</summary>
        /// <param name="NewPosition"></param>
        public void Ctrl_OnComponentMove(Point NewPosition)
        {
        }

        /// <summary>
        /// Ends a resize. The reference is again the last selected root. Its top-left corner and
        /// its far corner are snapped separately, and both the move delta and the size delta are
        /// recomputed from them. The final X, Y, Width and Height are published, then forwarded
        /// with all selected roots. An empty selection throws and is traced.
        /// </summary>
        public void Ctrl_OnComponentResized(Point PositionChange, Point HeightWidthChange)
        {
            try
            {
                PPCIDList ppcidList = _PageSelectionManager.GetSelectedRootComponents();

                int nRealX = (int)ComponentModelFacade.Singleton.GetPropertyValue(ppcidList[ppcidList.Count - 1], "X");
                int nRealY = (int)ComponentModelFacade.Singleton.GetPropertyValue(ppcidList[ppcidList.Count - 1], "Y");
                int nRealWidth = (int)ComponentModelFacade.Singleton.GetPropertyValue(ppcidList[ppcidList.Count - 1], "Width");
                int nRealHeight = (int)ComponentModelFacade.Singleton.GetPropertyValue(ppcidList[ppcidList.Count - 1], "Height");

                // The snapped top-left corner gives the corrected move delta, in the same way as
                // in Ctrl_OnComponentMoved.
                Point newPosition = GetAdjustedCoordinates(nRealX + PositionChange.X, nRealY + PositionChange.Y);

                PositionChange.X = newPosition.X - nRealX;
                PositionChange.Y = newPosition.Y - nRealY;

                // The far corner is the stored corner plus both the move and the size deltas, that
                // is, the raw requested right and bottom edges.
                Point nRealWidthHeightAfterMove = GetAdjustedCoordinates(nRealX + nRealWidth + PositionChange.X + HeightWidthChange.X,
                                                                         nRealY + nRealHeight + PositionChange.Y + HeightWidthChange.Y);

                // For example, X 100, Width 80, move delta 0 and size delta 17: the raw right edge
                // 197 snaps to S, so the width change becomes S - 100 - 80 and the right edge
                // lands exactly on S.
                HeightWidthChange.X = nRealWidthHeightAfterMove.X - newPosition.X - nRealWidth;
                HeightWidthChange.Y = nRealWidthHeightAfterMove.Y - newPosition.Y - nRealHeight;

                NotifyPropertyValueChange("X", nRealX + PositionChange.X);
                NotifyPropertyValueChange("Y", nRealY + PositionChange.Y);
                NotifyPropertyValueChange("Width", nRealWidth + HeightWidthChange.X);
                NotifyPropertyValueChange("Height", nRealHeight + HeightWidthChange.Y);


                if (OnNotifyComponentResize != null)
                {
                    OnNotifyComponentResize(ppcidList, PositionChange, HeightWidthChange);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>Control Event: Called, whenever the component changed its size. 
        /// It may potentionally called multiple during a single operation as the operation is in progress.</summary>
        /// <param name="NewPosition"></param>
        /// <param name="NewHeightWidth"></param>
        public void Ctrl_OnComponentResize(Point NewPosition, Point NewHeightWidth)
        {
            // Live updates during a resize. Raw values are published without snapping; only
            // Ctrl_OnComponentResized snaps.
            try
            {
                NotifyPropertyValueChange("X", NewPosition.X);
                NotifyPropertyValueChange("Y", NewPosition.Y);
                NotifyPropertyValueChange("Width", NewHeightWidth.X);
                NotifyPropertyValueChange("Height", NewHeightWidth.Y);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the old and new angle with all selected roots, so the host can apply one rotation
        /// to the whole selection. Ctrl_OnComponentRotate, used during the gesture, only publishes
        /// the angle.
        /// </summary>
        public void Ctrl_OnComponentRotated(double OldAngle, double NewAngle)
        {
            try
            {
                PPCIDList ppcidList = _PageSelectionManager.GetSelectedRootComponents();

                if (OnNotifyComponentRotate != null)
                {
                    OnNotifyComponentRotate(ppcidList, OldAngle, NewAngle);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>Control Event: Called, whenever the component changed its rotation angle. 
        /// It may potentionally called multiple during a single operation as the operation is in progress.</summary>
        public void Ctrl_OnComponentRotate(double OldAngle, double NewAngle)
        {
            try
            {
                NotifyPropertyValueChange("RotationAngle", NewAngle);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Flag 2 selects the lock state. Any other value, including the 1 used by
        /// SetActiveLayerState, selects visibility. SetFlag passes straight through as locked or
        /// visible.
        /// </summary>
        public void ChangeLayerState(byte LayerID, byte Flag, bool SetFlag)
        {
            if (Flag == 2)
            {
                if (SetFlag)
                {
                    UpdateLayerLockState(LayerID, true);
                }
                else
                {
                    UpdateLayerLockState(LayerID, false);
                }
            }
            else
            {
                if (SetFlag)
                {
                    UpdateLayerVisibleState(LayerID, true);
                }
                else
                {
                    UpdateLayerVisibleState(LayerID, false);
                }
            }
        }

        /// <summary>
        /// Applies the same flag mapping to one component. The ID must have a view model, because
        /// both update helpers dereference it.
        /// </summary>
        public void ChangeLayerComponentState(PPCID ComponentID, byte Flag, bool SetFlag)
        {
            if (Flag == 2)
            {
                if (SetFlag)
                {
                    UpdateLockState(ComponentModelFacade.Singleton.GetViewModel(ComponentID), true);
                }
                else
                {
                    UpdateLockState(ComponentModelFacade.Singleton.GetViewModel(ComponentID), false);
                }
            }
            else
            {
                if (SetFlag)
                {
                    UpdateVisibleState(ComponentModelFacade.Singleton.GetViewModel(ComponentID), true);
                }
                else
                {
                    UpdateVisibleState(ComponentModelFacade.Singleton.GetViewModel(ComponentID), false);
                }
            }
        }

        /// <summary>
        /// Appends the commands that rework z-indices after a layer is removed to the caller's
        /// macro. The layer comes from dlc and the page from the active view, which must be loaded.
        /// </summary>
        public void CreateAdditionalCommandsForDeleteLayer(DeleteLayerCommand dlc, MacroCommand cmdMacro)
        {
            CommandUtils.CreateCommandForUpdateZIndexAfterRemoveLayer(ComponentModelFacade.Singleton, dlc.LayerID,
                                                                      _ActiveView.PageID, cmdMacro);
        }

        /// <summary>
        /// Creates controls with no paste offset for the listed IDs of the given view, then makes
        /// them the selection. It checks _ActiveView but builds on pagv. Unlike
        /// CreateControlsForComponents, it does not descend into containers.
        /// </summary>
        public void CreateAndSelectControlsForComponents(IEditorPageView pagv, PPCIDList idlist)
        {
            if (_ActiveView != null)
            {
                SydefenComponentViewModelList veml = ComponentModelFacade.Singleton.GetViewModels(pagv.PageID, idlist);

                foreach (SydefenComponentViewModel ecvm in veml)
                {
                    IComponentTypeInfo ctp = EditorItemsProvider.Singleton.GetComponentInfoByModelViewType(ecvm.GetType().ToString());
                    this.CreateComponentControlFromPasteCommand(pagv, ctp, ecvm, 0);
                }
                // Select clears the previous selection before adding these IDs.
                Select(idlist);
            }
        }

        /// <summary>
        /// For each container, child IDs are read from the container by index and the method calls
        /// itself. Nested containers at any depth therefore get controls, with each parent created
        /// before its children.
        /// </summary>
        public void CreateControlsForComponents(IEditorPageView pagv, PPCIDList idlist)
        {
            if (_ActiveView != null)
            {
                SydefenComponentViewModelList veml = ComponentModelFacade.Singleton.GetViewModels(pagv.PageID, idlist);

                foreach (SydefenComponentViewModel ecvm in veml)
                {
                    IComponentTypeInfo ctp = EditorItemsProvider.Singleton.GetComponentInfoByModelViewType(ecvm.GetType().ToString());
                    CreateComponentControlFromPasteCommand(pagv, ctp, ecvm, 0);

                    if (ecvm is IViewModelContainer)
                    {
                        IViewModelContainer cont = ecvm as IViewModelContainer;
                        PPCIDList ids = new PPCIDList();
                        int childCount = cont.Container.Count();
                        for (int i = 0; i < childCount; i++)
                        {
                            PPCID id = cont.Container.GetID(i);
                            ids.Add(id);
                        }

                        CreateControlsForComponents(pagv, ids);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when some view model in the list has exactly this ID. The paste code uses
        /// this to check whether a component's parent is part of the same paste.
        /// </summary>
        private bool CheckIfComponentsIsAChild(PPCID parent, SydefenComponentViewModelList list)
        {
            bool found = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == parent)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Treats the first ID as a root and also adds every later ID whose parent equals the first
        /// one's parent. For example, [A, A1, B], where A and B sit on the page and A1 inside A,
        /// gives [A, B]. An empty list gives an empty result. Each ID must have a view model.
        /// </summary>
        public PPCIDList GetRootComponentsFromList(PPCIDList compList)
        {
            PPCIDList ppciList = new PPCIDList();
            if (compList.Count > 0)
            {

                //The first item from the list is always the root of the whole tree.
                //This item must be added.
                SydefenComponentViewModel ecvmFirst = ComponentModelFacade.Singleton.GetViewModel(compList[0]);
                ppciList.Add(compList[0]);

                //Now search all items of the list and look for components which has the same parent as the first.
                //If Found add this component to the result list. All components found this way are root components.
                for (int i = 1; i < compList.Count; i++)
                {
                    SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(compList[i]);
                    if (ecvm.Parent == ecvmFirst.Parent)
                    {
                        ppciList.Add(compList[i]);
                    }
                }
            }
            return ppciList;
        }

        /// <summary>
        /// Create and selection components on the page from the indicated ID-list.
        /// </summary>
        /// <param name="pasteTarget">The parent-ID. This ID is used to place the components properly on the page.</param>
        /// <param name="idlist">The ID-list with component IDs.</param>
        /// <param name="pasteCounter">If this value is greater than zero, then apply an offset to the paste position.</param>
        /// <param name="PasteFromOnePageToAnother">If true paste from one page to another, else its a "real" paste.</param>
        public void CreateAndSelectControlsForComponents(PPCID pasteTarget, PPCIDList idlist, int pasteCounter, bool PasteFromOnePageToAnother, bool IsPageCopy = false)
        {
            if (_ActiveView != null)
            {
                // If pasting from one page to another, do not increment the counter.
                if (PasteFromOnePageToAnother)
                {
                    // For example, a counter of 1 from a cross-page paste becomes 0, so components
                    // keep their stored coordinates. On the same page, a counter of 1 shifts each
                    // root by 10.
                    pasteCounter--;
                }

                //Get target parent view model.
                SydefenComponentViewModel ecvmPasteTarget = ComponentModelFacade.Singleton.GetViewModel(pasteTarget);

                //Get target view models from id list.
                SydefenComponentViewModelList veml = ComponentModelFacade.Singleton.GetViewModels(_ActiveView.PageID, idlist);
                


                //ViewModel in ZIndex order
                SydefenComponentViewModelList vmlZorder = CommandUtils.SortComponents(ComponentModelFacade.Singleton,
                                                                                        idlist,
                                                                                        _CompareZIndexIncreasing);


                //Get the root ID list from the selection.
                PPCIDList rootIDList = GetRootComponentsFromList(idlist);
                //Get target view models from root ID list.
                SydefenComponentViewModelList rootEcvms = ComponentModelFacade.Singleton.GetViewModels(_ActiveView.PageID, rootIDList);
                

                //Create ...
                for (int i = 0; i < veml.Count; i++)
                {
                    //Get EditorControl type info.
                    IComponentTypeInfo cti = EditorItemsProvider.Singleton.GetComponentInfoByModelViewType(veml[i].GetType().ToString());
                    // The first view model always gets the paste offset. Later ones get it only
                    // when their parent is not in the pasted set, so pasted roots shift while
                    // their children keep their stored coordinates.
                    if (i > 0)
                    {
                        if (CheckIfComponentsIsAChild(veml[i].Parent, veml))
                        {
                            CreateComponentControlFromPasteCommand(_ActiveView, cti, veml[i], 0, IsPageCopy);
                        }
                        else
                        {
                            CreateComponentControlFromPasteCommand(_ActiveView, cti, veml[i], pasteCounter, IsPageCopy);
                        }
                    }
                    else
                    {
                        CreateComponentControlFromPasteCommand(_ActiveView, cti, veml[i], pasteCounter, IsPageCopy);
                    }
                }


                // Only the roots are selected, so later move, align and z-order actions act on the
                // pasted trees through their roots.
                Select(rootIDList);


                // For page copies, CreateComponentControlFromPasteCommand already re-triggers the
                // stored Z, so only ordinary pastes get fresh Z values on the active layer.
                if (IsPageCopy == false)
                {
                    AdaptZOrder(idlist, vmlZorder);
                }

                // Runs last and acts only when the paste target is a component rather than a page.
                // It overwrites the offsets applied during creation for the roots.
                AdaptPositionAfterPasteInContainerControl(ecvmPasteTarget, rootEcvms, pasteCounter);
            }
        }

        /// <summary>
        /// Moves the roots so the smallest root X and Y land at the insertion offset plus the paste
        /// shift. For example, roots at (50, 80) and (70, 100) with offset 20 and counter 1 become
        /// (30, 30) and (50, 50). A null target or a page target leaves positions as created.
        /// </summary>
        private void AdaptPositionAfterPasteInContainerControl(SydefenComponentViewModel ecvmPasteTarget, SydefenComponentViewModelList rootEcvms, int pasteCounter)
        {
#region private void AdaptPositionAfterPasteInContainerControl(SydefenComponentViewModel ecvmPasteTarget, SydefenComponentViewModelList rootEcvms, int pasteCounter)
            if (ecvmPasteTarget != null)
            {
                if ((ecvmPasteTarget.ID.IsPage() == false))
                {
                    int nLowestX = int.MaxValue;
                    int nLowestY = int.MaxValue;
                    string sError = null;

                    //Get the left most and top most 
                    foreach (SydefenComponentViewModel ecvm in rootEcvms)
                    {
                        //Get lowest X value.
                        if (nLowestX > ecvm.X)
                        {
                            nLowestX = ecvm.X;
                        }

                        //Get lowest Y value.
                        if (nLowestY > ecvm.Y)
                        {
                            nLowestY = ecvm.Y;
                        }
                    }


                    //Set the position values.
                    foreach (SydefenComponentViewModel ecvm in rootEcvms)
                    {
                        // Relative distances between roots are kept: only the shared minimum is
                        // subtracted before the offsets are added.
                        ecvm.TriggerValue("X", (ecvm.X - nLowestX) + _ContainerInsertionOffsetX + _PasteDeviation * pasteCounter, ref sError);
                        ecvm.TriggerValue("Y", (ecvm.Y - nLowestY) + _ContainerInsertionOffsetY + _PasteDeviation * pasteCounter, ref sError);
                    }
                }
             }
#endregion private void AdaptPositionAfterPasteInContainerControl(SydefenComponentViewModel ecvmPasteTarget, SydefenComponentViewModelList rootEcvms, int pasteCounter)
        }

        /// <summary>
        /// After the reset, items are given new indices in increasing original Z, so the pasted
        /// group keeps its internal stacking while ZIndexService places it on the active layer.
        /// </summary>
        private void AdaptZOrder(PPCIDList idlist, SydefenComponentViewModelList compsZIndexOrder)
        {
            //Reset the complete selection. Reason: Avoid setting zindex by adaptration when
            //bringing to front. Value will be set explicit as described below.
            ResetZIndex(idlist);

            foreach (SydefenComponentViewModel item in compsZIndexOrder)
            {
                ZIndexService.SetZIndexForNewComponent(ComponentModelFacade.Singleton, item.ID, _ActiveLayer);
            }
        }

        /// <summary>
        /// -1 is the same value RestoreComponentControlForPageView sets before ZIndexService
        /// assigns a new index.
        /// </summary>
        private void ResetZIndex(PPCIDList idlist)
        {
            foreach (PPCID id in idlist)
            {
                ComponentModelFacade.Singleton.GetViewModel(id).Z = -1;
            }
        }
        
        /// <summary>
        /// Does nothing without an active view. Each ID is removed from the selection and its
        /// control is disposed. Use DisposeComponentViewAndChildren when child controls must go
        /// too.
        /// </summary>
        public void DeleteControlsForComponents(PPCIDList idlist)
        {
            if (_ActiveView != null)
            {
                foreach (PPCID id in idlist)
                {
                    DisposeComponentView(_ActiveView, id);
                }
            }
        }

        /// <summary>
        /// Changes no controls or selection. It affects later creations, pastes, z-order commands
        /// and IsActiveLayerFree.
        /// </summary>
        public void SetActiveLayer(byte LayerID)
        {
            _ActiveLayer = LayerID;
        }

        /// <summary>
        /// Walks every view model of the active page's existing page view model and locks or
        /// unlocks those on the layer. Each one is also deselected.
        /// </summary>
        public void UpdateLayerLockState(byte LayerID, bool IsLocked)
        {
            if (_ActiveView != null)
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(_ActiveView.PageID);
                foreach (SydefenComponentViewModel ecvm in epvm.ViewModels.Values)
                {
                    if (ecvm.LayerID == LayerID)
                    {
                        UpdateLockState(ecvm, IsLocked);
                    }
                }
            }
        }

        /// <summary>
        /// Maps stored layer states: 0x00 unlocked and hidden, 0x01 unlocked and visible, 0x02
        /// locked and hidden, 0x03 locked and visible. Any other value leaves the layer as it is.
        /// Lock is applied before visibility for each layer.
        /// </summary>
        public void SetActiveLayerState()
        {
            if (_ActiveView != null)
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(_ActiveView.PageID);

                foreach (LayerInfo item in epvm.EditorLayer)
                {
                    if (item.LayerState == 0x00)
                    {
                        ChangeLayerState(item.LayerID, 2, false);
                        ChangeLayerState(item.LayerID, 1, false);
                    }
                    else if (item.LayerState == 0x01)
                    {
                        ChangeLayerState(item.LayerID, 2, false);
                        ChangeLayerState(item.LayerID, 1, true);
                    }
                    else if (item.LayerState == 0x02)
                    {
                        ChangeLayerState(item.LayerID, 2, true);
                        ChangeLayerState(item.LayerID, 1, false);
                    }
                    else if (item.LayerState == 0x03)
                    {
                        ChangeLayerState(item.LayerID, 2, true);
                        ChangeLayerState(item.LayerID, 1, true);
                    }
                }
            }
        }

        /// <summary>
        /// True when no view is loaded or the active layer has no entry. Otherwise it is true only
        /// when the entry's state is exactly 0x01, which the mapping in SetActiveLayerState treats
        /// as visible and unlocked.
        /// </summary>
        public bool IsActiveLayerFree()
        {
            bool bIsFree = true;

            if (_ActiveView != null)
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(_ActiveView.PageID);
                foreach (LayerInfo item in epvm.EditorLayer)
                {
                    if ((item.LayerID == _ActiveLayer) && (item.LayerState != 0x01))
                    {
                        bIsFree = false;
                    }
                }
            }
            return bIsFree;
        }
        /// <summary>
        /// Same test for any layer ID. SelectAll uses it to skip components on locked or hidden
        /// layers.
        /// </summary>
        public bool IsLayerFree(byte LayerID)
        {
            bool bIsFree = true;

            if (_ActiveView != null)
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(_ActiveView.PageID);
                foreach (LayerInfo item in epvm.EditorLayer)
                {
                    if ((item.LayerID == LayerID) && (item.LayerState != 0x01))
                    {
                        bIsFree = false;
                    }
                }
            }
            return bIsFree;
        }
        /// <summary>
        /// Visibility counterpart of UpdateLayerLockState. Each component on the layer is
        /// deselected and shown or hidden.
        /// </summary>
        public void UpdateLayerVisibleState(byte LayerID, bool IsVisible)
        {
            if (_ActiveView != null)
            {
                SydefenPageViewModel epvm = ComponentModelFacade.Singleton.GetExistingPageViewModel(_ActiveView.PageID);
                foreach (SydefenComponentViewModel ecvm in epvm.ViewModels.Values)
                {
                    if (ecvm.LayerID == LayerID)
                    {
                        UpdateVisibleState(ecvm, IsVisible);
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes the ID from the selection before disposal, so the selection does not keep the ID
        /// of a disposed control. PageViewCreator does the disposal and receives this designer.
        /// </summary>
        public void DisposeComponentView(IEditorPageView epv, PPCID CompID)
        {
            // Remove in any case from selection.
            _PageSelectionManager.RemoveFromSelection(CompID);

            PageViewCreator.DisposeComponentView(this, epv, CompID);
        }

        /// <summary>
        /// Removes only the top ID from the selection here, then lets PageViewCreator dispose the
        /// control and its children.
        /// </summary>
        public void DisposeComponentViewAndChildren(IEditorPageView epv, PPCID CompID)
        {
            // Remove in any case from selection.
            _PageSelectionManager.RemoveFromSelection(CompID);

            const bool bIsCleanup = false;
            PageViewCreator.DisposeAllComponentViewsAndHisChildren(this, epv, CompID, bIsCleanup);
        }

        /// <summary>
        /// Rebuilds a control for an existing view model with the given bounds, then makes that
        /// component the only selection, without a host event.
        /// </summary>
        public void RestoreAndSelectControl(IEditorPageView epv, IComponentTypeInfo ctp, int X, int Y, int Width, int Height, 
                                            SydefenComponentViewModel ecvm)
        {
            this.RestoreComponentControlForPageView(epv, ctp, X, Y, Width, Height, ecvm);
            SelectItem(ecvm.ID);
        }
        
        /// <summary>
        /// Unlike new creation, it keeps the view model's LayerID and master-page flag. Z is reset
        /// to -1 and then recomputed within the component's own layer rather than the active layer.
        /// </summary>
        private void RestoreComponentControlForPageView(IEditorPageView epv, IComponentTypeInfo ctp, int X, int Y, int Width, int Height, 
                                                        SydefenComponentViewModel ecvm)
        {
            string sError = null;
            if (ecvm != null)
            {
                ComponentViewCreator.CreateAndConnectComponentView(this, epv, ctp, ecvm);

                ecvm.TriggerValue("Width", Width, ref sError);
                ecvm.TriggerValue("Height", Height, ref sError);
                ecvm.TriggerValue("X", X, ref sError);
                ecvm.TriggerValue("Y", Y, ref sError);

                ecvm.Z = -1;
                ZIndexService.SetZIndexForNewComponent(ComponentModelFacade.Singleton, ecvm.ID, ecvm.LayerID);
            }
        }

        /// <summary>
        /// Creates the control for a new view model, then makes it the sole selection, with no host
        /// event.
        /// </summary>
        public void CreateAndSelectControl(IEditorPageView epv, IComponentTypeInfo ctp,
                                            int X, int Y, int Width, int Height, SydefenComponentViewModel ecvm)
        {
            this.CreateNewComponentControlForPageView(epv, ctp, X, Y, Width, Height, ecvm);
            SelectItem(ecvm.ID);
        }

        /// <summary>
        /// A top-level component goes on the active layer; a nested one takes its parent's layer.
        /// The Z index is still assigned within the active layer.
        /// </summary>
        private void CreateNewComponentControlForPageView(IEditorPageView epv, IComponentTypeInfo ctp,
                                                          int X, int Y, int Width, int Height, SydefenComponentViewModel ecvm)
        {
            string sError = null;
            if (ecvm != null)
            {
                //Assign values about layer id and master page component. This values are
                //important for other functions.
                if (ecvm.Parent.IsPage())
                {
                    ecvm.LayerID = _ActiveLayer;
                }
                else
                {
                    ecvm.LayerID = ComponentModelFacade.Singleton.GetViewModel(ecvm.Parent).LayerID;
                }
                // Copied from the view so later code can tell master-page components from page
                // components.
                ecvm.IsMasterPageComponent = epv.IsMasterPage;

                ComponentViewCreator.CreateAndConnectComponentView(this, epv, ctp, ecvm);

                // Set size first as X & Y will shift the control properly.
                ecvm.TriggerValue("Width", Width, ref sError);
                ecvm.TriggerValue("Height", Height, ref sError);
                ecvm.TriggerValue("X", X, ref sError);
                ecvm.TriggerValue("Y", Y, ref sError);

                // Get Z value from global array and auto-increment it accordingly.
                // and add Control to display canvas.
                ZIndexService.SetZIndexForNewComponent(ComponentModelFacade.Singleton, ecvm.ID, _ActiveLayer);
            }
        }

        /// <summary>
        /// Used by every paste and re-create path. The layer is reassigned unless this is a page
        /// copy, the stored values are re-triggered so the new control shows them, and the shift is
        /// 10 times the counter. For example, X 40 with counter 2 becomes 60.
        /// </summary>
        private void CreateComponentControlFromPasteCommand(IEditorPageView ep,
                                                            IComponentTypeInfo cti,
                                                            SydefenComponentViewModel ecvm, int pasteCounter, bool IsPageCopy = false)
        {
            string sError = null;
            if (ecvm != null)
            {
                //Assign values about layer id and master page component. This values are
                //important for other functions.
                if (ecvm.Parent.IsPage())
                {
                    // Page copies keep the layer each component already had. Ordinary pastes move
                    // top-level items to the active layer and nested items to their parent's
                    // layer.
                    if (IsPageCopy == false)
                    {
                        ecvm.LayerID = _ActiveLayer;
                    }
                }
                else
                {
                    if (IsPageCopy == false)
                    {
                        ecvm.LayerID = ComponentModelFacade.Singleton.GetViewModel(ecvm.Parent).LayerID;
                    }
                }
                ecvm.IsMasterPageComponent = ep.IsMasterPage;

                ComponentViewCreator.CreateAndConnectComponentView(this, ep, cti, ecvm);

                //Set size first as X & Y will shift the control properly.
                ecvm.TriggerValue("Width", ecvm.Width, ref sError);
                ecvm.TriggerValue("Height", ecvm.Height, ref sError);
                ecvm.TriggerValue("X",
                                  ecvm.X + (PageDesigner._PasteDeviation * pasteCounter), ref sError);
                ecvm.TriggerValue("Y",
                                  ecvm.Y + (PageDesigner._PasteDeviation * pasteCounter), ref sError);

                // Only page copies re-trigger the stored Z. Ordinary pastes get new Z values later
                // in AdaptZOrder.
                if (IsPageCopy)
                {
                    ecvm.TriggerZValue(ecvm.Z, out sError);
                }

                if (ecvm is SydefenVisibleComponentViewModel)
                {
                    SydefenVisibleComponentViewModel easyvm = (SydefenVisibleComponentViewModel)ecvm;
                    easyvm.TriggerValue("RotationAngle", easyvm.RotationAngle, ref sError);
                }
            }
        }

        /// <summary>
        /// Sets X to 0 for every selected ID, including nested ones, in one macro. The value is
        /// published once per item.
        /// </summary>
        public void OnAlignLeft()
        {
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("Align Left");

                foreach (PPCID id in ppcidList)
                {
                    PropertyChangeCommand pcc = new PropertyChangeCommand(id, "X", 0);
                    cmd.Add(pcc);                    

                    OnNotifyPropertyValueChange("X", 0);
                }
                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        /// <summary>
        /// Takes the reference width from the first selected item's parent when that parent is a
        /// component, otherwise from the page canvas. Each item gets X = reference width - own
        /// width, so right edges meet. For example, width 400 and component width 80 give X 320.
        /// </summary>
        public void OnAlignRight() 
        {
            SydefenComponentViewModel ecvm = null;
            int nWidth = 0;
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("Align Right");

                int counter = 0;
                foreach (PPCID id in ppcidList)
                {
                    ecvm = ComponentModelFacade.Singleton.GetViewModel(id);

                    if( counter == 0 )
                    {
                        if( ecvm.Parent.IsComponent() == true )
                        {
                            nWidth = (int)ComponentModelFacade.Singleton.GetPropertyValue(ecvm.Parent, "Width");
                        }
                        else
                        {
                            nWidth = (int)_ActiveView.GetPageCanvas(false).Width;
                        }
                    }

                    int nX =  (int)ComponentModelFacade.Singleton.GetPropertyValue(id, "Width");                    
                    PropertyChangeCommand pcc = new PropertyChangeCommand(id, "X", nWidth - nX);
                    cmd.Add(pcc);

                    OnNotifyPropertyValueChange("X", nWidth - nX);

                    counter++;
                }
                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        /// <summary>
        /// Finds the selection's span, from the smallest X to the largest right edge, and shifts
        /// every item by the distance between the span's centre and the reference centre. For
        /// example, reference width 400 (centre 200) and items at X 10 width 50 and X 100 width 40
        /// give a span of 10 to 140, centre 75, so both move by 125.
        /// </summary>
        public void OnAlignHorizontalCenter()
        {
            try
            {
                SydefenComponentViewModel ecvm = null;
                double dWidthCenter = 0;
                double dMinX = 0;
                double dMaxX = 0;
                int nX = 0;
                List<double> lstPointX = new List<double>();
                List<double> lstPointWidth = new List<double>();
                PPCIDList ppcidList = GetSelectedItems();
                if (ppcidList.Count > 0)
                {
                    int counter = 0;
                    foreach (PPCID id in ppcidList)
                    {
                        if (counter == 0)
                        {
                            ecvm = ComponentModelFacade.Singleton.GetViewModel(id);
                            if (ecvm.Parent.IsComponent() == true)
                            {
                                // The int cast binds before the division, so this is integer
                                // division. For example, a width of 401 gives a centre of 200.
                                dWidthCenter = (int)ComponentModelFacade.Singleton.GetPropertyValue(ecvm.Parent, "Width") / 2;
                            }
                            else
                            {
                                dWidthCenter = (int)_ActiveView.GetPageCanvas(false).Width / 2;
                            }
                        }

                        lstPointX.Add((int)ComponentModelFacade.Singleton.GetPropertyValue(id, "X"));
                        lstPointWidth.Add(lstPointX[counter] + (int)ComponentModelFacade.Singleton.GetPropertyValue(id, "Width"));
                        counter++;
                    }

                    // Sorting X values and right edges separately gives the minimum left and
                    // maximum right edge, even when they come from different items.
                    if (lstPointX.Count > 0 && lstPointWidth.Count > 0)
                    {
                        lstPointX.Sort();
                        lstPointWidth.Sort();
                        dMinX = lstPointX[0];
                        dMaxX = lstPointWidth[lstPointWidth.Count - 1];
                        double dXDiff = ((dWidthCenter - ((dMaxX - dMinX) / 2 + dMinX)));
                        
                        MacroCommand cmd = new MacroCommand("Align Horizontal Center");

                        foreach (PPCID id in ppcidList)
                        {
                            nX = (int)ComponentModelFacade.Singleton.GetPropertyValue(id, "X");
                            PropertyChangeCommand pcc = new PropertyChangeCommand(id, "X", nX + dXDiff);
                            cmd.Add(pcc);

                            OnNotifyPropertyValueChange("X", nX + dXDiff);
                        }
                        if (OnTriggerCommand != null)
                        {
                            OnTriggerCommand(EditorCommandSender.Control, cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Sets Y to 0 for every selected ID in one macro, then publishes 0 once, after the command
        /// is raised.
        /// </summary>
        public void OnAlignTop()
        {
            try
            {
                PPCIDList ppcidList = GetSelectedItems();
                if (ppcidList.Count > 0)
                {
                    MacroCommand cmd = new MacroCommand("Align Top");
                    foreach (PPCID id in ppcidList)
                    {
                        PropertyChangeCommand pcc = new PropertyChangeCommand(id, "Y", 0);
                        cmd.Add(pcc);
                    }

                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }

                    OnNotifyPropertyValueChange("Y", 0);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Vertical counterpart of horizontal centring: the Y span from the smallest Y to the
        /// largest bottom edge is centred on half of the reference height. An empty selection
        /// leaves the lists empty, so nothing is raised.
        /// </summary>
        public void OnAlignVerticalCenter()
        {
            try
            {
                SydefenComponentViewModel ecvm = null;
                double dHeightCenter = 0;
                double dMinY = 0;
                double dMaxY = 0;
                int nY = 0;
                List<int> lstPointY = new List<int>();
                List<int> lstPointHeight = new List<int>();
                PPCIDList ppcidList = GetSelectedItems();
                int counter = 0;
                foreach (PPCID id in ppcidList)
                {
                    if (counter == 0)
                    {
                        ecvm = ComponentModelFacade.Singleton.GetViewModel(id);
                        if (ecvm.Parent.IsComponent() == true)
                        {
                            dHeightCenter = (int)ComponentModelFacade.Singleton.GetPropertyValue(ecvm.Parent, "Height") / 2;
                        }
                        else
                        {
                            dHeightCenter = (int)_ActiveView.GetPageCanvas(false).Height / 2;
                        }
                    }

                    lstPointY.Add((int)ComponentModelFacade.Singleton.GetPropertyValue(id, "Y"));
                    
                    lstPointHeight.Add(lstPointY[counter] + (int)ComponentModelFacade.Singleton.GetPropertyValue(id, "Height"));
                    counter++;
                }

                if (lstPointY.Count > 0 && lstPointHeight.Count > 0)
                {
                    lstPointY.Sort();
                    lstPointHeight.Sort();
                    dMinY = lstPointY[0];
                    dMaxY = lstPointHeight[lstPointHeight.Count - 1];
                    double dYDiff = ((dHeightCenter - ((dMaxY - dMinY) / 2 + dMinY)));

                    MacroCommand cmd = new MacroCommand("Align Vertical Center");

                    foreach (PPCID id in ppcidList)
                    {
                        nY = (int)ComponentModelFacade.Singleton.GetPropertyValue(id, "Y");
                        PropertyChangeCommand pcc = new PropertyChangeCommand(id, "Y", nY + dYDiff);
                        cmd.Add(pcc);

                        OnNotifyPropertyValueChange("Y", nY + dYDiff);
                    }
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Each item gets Y = reference height - own height, so bottom edges meet the reference
        /// bottom. For example, height 300 and component height 40 give Y 260.
        /// </summary>
        public void OnAlignBottom()
        {
            try
            {
                SydefenComponentViewModel ecvm = null;
                int nHeight = 0;
                PPCIDList ppcidList = GetSelectedItems();
                if (ppcidList.Count > 0)
                {
                    MacroCommand cmd = new MacroCommand("Align Bottom");

                    int counter = 0;
                    foreach (PPCID id in ppcidList)
                    {
                        ecvm = ComponentModelFacade.Singleton.GetViewModel(id);
                        if (counter == 0)
                        {
                            if (ecvm.Parent.IsComponent() == true)
                            {
                                nHeight = (int)ComponentModelFacade.Singleton.GetPropertyValue(ecvm.Parent, "Height");
                            }
                            else
                            {
                                nHeight = (int)_ActiveView.GetPageCanvas(false).Height;
                            }
                        }

                        int nY = (int)ComponentModelFacade.Singleton.GetPropertyValue(id, "Height");
                        PropertyChangeCommand pcc = new PropertyChangeCommand(ecvm.ID, "Y", nHeight - nY);
                        cmd.Add(pcc);

                        OnNotifyPropertyValueChange("Y", nHeight - nY);
                    }
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Moves every selected item to the Y of the top-most control. Nothing happens when the
        /// selection is empty or that Y is not above 0, which includes the -1 error result.
        /// </summary>
        public void OnAlignTopMost()
        {
            try
            {
                PPCIDList ppcidList = GetSelectedItems();
                int minTop = GetYFromTopMostControl(GetSelectedItems());
                if (ppcidList.Count > 0 && minTop > 0)
                {
                    MacroCommand cmd = new MacroCommand("Align Top Topmost");

                    foreach (PPCID id in ppcidList)
                    {
                        PropertyChangeCommand pcc = new PropertyChangeCommand(id, "Y", minTop);
                        cmd.Add(pcc);
                    }

                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }

                    OnNotifyPropertyValueChange("Y", minTop);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Returns -1 for an empty list or on any exception, otherwise the Canvas.Top of the first
        /// control after UIElementTopComparer sorting. Each view model's Ctrl must be an
        /// EditorWrapperControl.
        /// </summary>
        private int GetYFromTopMostControl(PPCIDList ppcidList)
        {
            int nMinY = -1;
            try
            {
                if (ppcidList.Count <= 0) { return nMinY; }

                EditorWrapperControlList ewcList = new EditorWrapperControlList();
                ewcList.AddRange(ppcidList.Select(id => ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl));

                ewcList.Sort(new UIElementTopComparer());
                nMinY = Convert.ToInt32(Canvas.GetTop(ewcList[0]));
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return nMinY;
        }

        /// <summary>
        /// Horizontal counterpart of OnAlignTopMost. It uses Canvas.Left and skips a left-most X of
        /// 0 or less.
        /// </summary>
        public void OnAlignLeftMost() 
        {
            try
            {
                PPCIDList ppcidList = GetSelectedItems();
                int minLeft = GetXFromLeftMostControl(GetSelectedItems());
                if (ppcidList.Count > 0 && minLeft > 0)
                {
                    MacroCommand cmd = new MacroCommand("Align Left Leftmost");

                    foreach (PPCID id in ppcidList)
                    {
                        PropertyChangeCommand pcc = new PropertyChangeCommand(id, "X", minLeft);
                        cmd.Add(pcc);
                    }

                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }

                    OnNotifyPropertyValueChange("X", minLeft);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Returns -1 for an empty list or on error, otherwise the Canvas.Left of the first control
        /// after UIElementLeftComparer sorting.
        /// </summary>
        private int GetXFromLeftMostControl(PPCIDList ppcidList)
        {
            int nMinX = -1;
            try
            {
                if (ppcidList.Count <= 0) { return nMinX; }

                EditorWrapperControlList ewcList = new EditorWrapperControlList();
                ewcList.AddRange(ppcidList.Select(id => ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl));

                ewcList.Sort(new UIElementLeftComparer());
                nMinX = Convert.ToInt32(Canvas.GetLeft(ewcList[0]));
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return nMinX;
        }

        /// <summary>
        /// Uses the same more-than-one guard and root collection as the spacing functions.
        /// CommandUtils computes the target, and the macro is raised only on a true return.
        /// </summary>
        public void OnAlignRightMost() 
        {
            try
            {
                if (_PageSelectionManager.SelectionCount > 1)
                {
                    EditorWrapperControlList elements = new EditorWrapperControlList();
                    foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                    {
                        elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                    }


                    MacroCommand cmd = new MacroCommand("AlignRightMost");
                    if (CommandUtils.CreateCommandForAlignRightMost(ComponentModelFacade.Singleton, elements, cmd))
                    {
                        if (OnTriggerCommand != null)
                        {
                            OnTriggerCommand(EditorCommandSender.Control, cmd);
                        }
                    }

                    elements.Clear();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Bottom counterpart of OnAlignRightMost, with the same guard and true-return rule.
        /// </summary>
        public void OnAlignBottomMost()
        {
            try
            {
                if (_PageSelectionManager.SelectionCount > 1)
                {
                    EditorWrapperControlList elements = new EditorWrapperControlList();
                    foreach (PPCID id in _PageSelectionManager.GetSelectedRootComponents())
                    {
                        elements.Add(ComponentModelFacade.Singleton.GetViewModel(id).Ctrl as EditorWrapperControl);
                    }


                    MacroCommand cmd = new MacroCommand("AlignBottomMost");
                    if (CommandUtils.CreateCommandForAlignBottomMost(ComponentModelFacade.Singleton, elements, cmd))
                    {
                        if (OnTriggerCommand != null)
                        {
                            OnTriggerCommand(EditorCommandSender.Control, cmd);
                        }
                    }

                    elements.Clear();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
      
        /// <summary>
        /// Each item gets its own rotate command from its current angle to (angle - 90) % 360. In
        /// C#, % keeps the sign, so 0 gives -90 and 30 gives -60. All commands are raised in one
        /// macro.
        /// </summary>
        public void OnRotate90Left()
        {
            try
            {
                PPCIDList ppcidList = GetSelectedItems();
                if (ppcidList.Count > 0)
                {
                    MacroCommand cmd = new MacroCommand("Rotate 90° Left");

                    foreach (PPCID id in ppcidList)
                    {
                        double dRotationAngle = (double)ComponentModelFacade.Singleton.GetPropertyValue(id, "RotationAngle");
                        PPCID pageInstaceID = _ActiveView.PageID;
                        PPCIDList ppcidRotatedItem = new PPCIDList();
                        ppcidRotatedItem.Add(id);
                        RotateComponentCommand rc = new RotateComponentCommand(pageInstaceID, ppcidRotatedItem,
                                                                               dRotationAngle, (dRotationAngle - 90) % 360);
                        cmd.Add(rc);

                        OnNotifyPropertyValueChange("RotationAngle", (dRotationAngle - 90) % 360);
                    }
                    if (OnTriggerCommand != null)
                    {
                        OnTriggerCommand(EditorCommandSender.Control, cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the left rotation, but with +90. For example, 300 gives 30 and 270 gives 0. Here
        /// exceptions are not caught.
        /// </summary>
        public void OnRotate90Right() 
        {
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("Rotate 90° Right");

                foreach (PPCID id in ppcidList)
                {
                    double dRotationAngle = (double)ComponentModelFacade.Singleton.GetPropertyValue(id, "RotationAngle");

                    PPCID pageInstaceID = _ActiveView.PageID;
                    PPCIDList ppcidRotatedItem = new PPCIDList();
                    ppcidRotatedItem.Add(id);
                    RotateComponentCommand rc = new RotateComponentCommand(pageInstaceID, ppcidRotatedItem,
                                                                           dRotationAngle, (dRotationAngle + 90) % 360);
                    cmd.Add(rc);

                    OnNotifyPropertyValueChange("RotationAngle", (dRotationAngle + 90)%360);
                }
                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        /// <summary>
        /// The z-order actions pass all selected IDs, the active page and the active layer to
        /// CommandUtils, which fills the macro. The macro is raised whether or not the helper added
        /// anything.
        /// </summary>
        public void OnBringToFront()
        {
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("Bring To Front");
                CommandUtils.SetComponentsToFront(ComponentModelFacade.Singleton,
                                                  ppcidList,
                                                  _ActiveView.PageID,
                                                  _ActiveLayer,
                                                  cmd);

                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        /// <summary>
        /// Sends the selection to the back of the active layer through the same CommandUtils
        /// pattern.
        /// </summary>
        public void OnSendToBack() 
        {
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("Send to back");
                CommandUtils.SetComponentsToBack(ComponentModelFacade.Singleton,
                                                 ppcidList,
                                                 _ActiveView.PageID,
                                                 _ActiveLayer,
                                                 cmd);
                
                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        /// <summary>
        /// Moves each selected item one step back within the active layer.
        /// </summary>
        public void OnOneBackward() 
        {
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("One backward");

                CommandUtils.SetComponentsOneToBack(ComponentModelFacade.Singleton,
                                                    ppcidList,
                                                    _ActiveView.PageID,
                                                    _ActiveLayer,
                                                    cmd);

                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        /// <summary>
        /// Moves each selected item one step forward within the active layer.
        /// </summary>
        public void OnOneForward() 
        {
            PPCIDList ppcidList = GetSelectedItems();
            if (ppcidList.Count > 0)
            {
                MacroCommand cmd = new MacroCommand("One forward");

                CommandUtils.SetComponentsOneToFront(ComponentModelFacade.Singleton,
                                                 ppcidList,
                                                 _ActiveView.PageID,
                                                 _ActiveLayer,
                                                 cmd);

                if (OnTriggerCommand != null)
                {
                    OnTriggerCommand(EditorCommandSender.Control, cmd);
                }
            }
        }

        public bool IsSimulationOn()
        {
            return _IsSimulationOn;
        }
    }
}
