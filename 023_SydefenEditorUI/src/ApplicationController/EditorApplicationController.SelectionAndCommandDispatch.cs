/*
 * Keeps the editor's side windows (solution tree, property window, communication window, layer
 * control and the _CYTEZADatapointListPresenter) in step with the page designer. Selection
 * notifications are fanned out to each presenter in turn. Editor commands are dispatched by type
 * through two entry points: ExecuteCommand works mainly on the designer's controls, and
 * ExecuteAfterCommand mostly updates the presenters. Page loading pulls in a page's master page
 * too, and simulation mode is switched across the designer, every loaded page view of the project
 * and the presenters. State shared between these methods is the _PageViews collection with its
 * active view, ApplicationState.Singleton's selected project and page, and pastePositionCounter,
 * which offsets successive pastes on a page.
 */
using DevExpress.XtraEditors;
using Sydefen.Component.Definitions.GraficsPatch;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.ControlsBase.Base;
using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editor.Tools.ClickOnce;
using Sydefen.Editor.UI.CommunicationWindow;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.DatapointListWindow;
using Sydefen.Editor.UI.Extensions;
using Sydefen.Editor.UI.LayerControlWindow;
using Sydefen.Editor.UI.NetWindow;
using Sydefen.Editor.UI.Pages;
using Sydefen.Editor.UI.ProjectWindow;
using Sydefen.Editor.Definitions.StartPage;
using Sydefen.Editor.Definitions.Resources;
using Sydefen.Utils.WpfUtils;
using System;
using System.Windows;
using System.Windows.Forms;
using Sydefen.Editor.Tools;
using Timer = System.Timers.Timer;
using Application = System.Windows.Forms.Application;
using DevExpress.XtraEditors.Filtering.Templates;
using Sydefen.Utils;
using Sydefen.Definitions.Import.Export;
using Sydefen.Component.Controls;
using Sydefen.Definitions.IDs.Extensions;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.GraficsPatch;

namespace Sydefen.Editor.UI.ApplicationController
{
    public partial class EditorApplicationController : IEditorApplicationController
    {
        /// <summary>
        /// Removes the page's view from _PageViews, then unloads and destroys it through
        /// PageViewCreator. An ID with no registered view does nothing. When a view was removed,
        /// the active view is reset to the empty PPCID whether or not the removed page was the
        /// active one.
        /// </summary>
        private void DisposePageView(PPCID PageID)
        {
            var oldview = _PageViews.RemoveView(PageID);
            if ( oldview != null)
            {
                PageViewCreator.UnloadPageView(_PageDesigner, oldview);
                // Unload runs before destroy on the same view; DestroyPageView takes the variable
                // by reference, so it may change oldview itself.
                PageViewCreator.DestroyPageView(_PageDesigner, ref oldview);
                _PageViews.SetActiveView(default(PPCID));
            }
        }

        /// <summary>
        /// Before-phase of component creation: nothing happens for a normal create, because the
        /// control is built in the after-phase. On undo the component's control is removed from the
        /// currently active view.
        /// </summary>
        private void ExecuteCreateEditorComponentCommand(EditorCommandSender sender, CreateEditorComponentCommand cmd, bool Undo)
        {
            if (Undo)
            {
                _PageDesigner.DisposeComponentView(_PageViews.GetActiveView(), cmd.ID);
            }
        }

        /// <summary>
        /// After-phase of component creation. On undo the component is removed from the solution
        /// tree and the layer list, the communication window is cleared, and its page becomes the
        /// selection with page properties shown. Otherwise the control is built and every side
        /// window switches to the new component.
        /// </summary>
        private void ExecuteCreateEditorComponentAfterCommand(EditorCommandSender sender, CreateEditorComponentCommand cmd, bool Undo)
        {
            if (Undo)
            {
                _SolutionPresenter.DeleteComponent(cmd.ID);
                _SolutionPresenter.SelectPage(cmd.ID.ToPageID());
                _CompPropsPresenter.ShowPageProperties(cmd.ID.ToPageID());
                _CommunicationPresenter.Clear();
                _LayerControlPresenter.DeleteComponentFromLayer(cmd.ID);
            }
            else
            {
                // The view model comes from the component model by ID; the as-cast gives null for
                // a view model that is not a SydefenComponentViewModel, and that value is passed
                // on unchanged.
                SydefenComponentViewModel vm = ComponentModelFacade.Singleton.GetViewModel(cmd.ID) as SydefenComponentViewModel;
                var page = _PageViews.GetView(cmd.ID.ToPageID());
                // The control is placed at the command's X and Y and sized from the component
                // type's DefaultSize, not from any size stored in the view model.
                _PageDesigner.CreateAndSelectControl(page, cmd.ComponentTypePres, cmd.X, cmd.Y, cmd.ComponentTypePres.DefaultSize.Width, cmd.ComponentTypePres.DefaultSize.Height, vm);

                // Added to the solution tree with true here, whereas paste notifications and
                // delete-undo add with false.
                _SolutionPresenter.AddComponent(cmd.ID, true);
                _CompPropsPresenter.ShowComponentProperties(cmd.ID);
                _CommunicationPresenter.ShowSingleComponent(cmd.ID);
                _SolutionPresenter.SelectSingleComponent(cmd.ID);
                _LayerControlPresenter.AddComponentToLayer(cmd.ID);
            }
        }

        /// <summary>
        /// After-phase of layer creation: undo removes the layer from the layer control; otherwise
        /// the layer is added and made active.
        /// </summary>
        private void ExecuteCreateLayerAfterCommand(EditorCommandSender sender, CreateLayerCommand cmd, bool Undo)
        {
            if (Undo)
            {
                _LayerControlPresenter.DeleteLayer(cmd.PageID, cmd.LayerID);
            }
            else
            {
                _LayerControlPresenter.CreateLayer(cmd.PageID, cmd.LayerID, cmd.LayerName, cmd.LayerState);
                // The new layer is made active both in the layer control and in the designer, so
                // both show the same active layer.
                _LayerControlPresenter.SelectActiveLayer(cmd.PageID, cmd.LayerID);
                _PageDesigner.SetActiveLayer(cmd.LayerID);
            }
        }

        #region Event handlers ************************************************

        /// <summary>
        /// After a paste, the component is only registered in the solution tree and the layer list;
        /// property and communication windows are not touched here.
        /// </summary>
        private void OnNotifyAfterPasteComponent(PPCID ComponentID)
        {
            _SolutionPresenter.AddComponent(ComponentID, false);
            _LayerControlPresenter.AddComponentToLayer(ComponentID);
        }

        /// <summary>
        /// A plain click makes this one component the focus of every side window. Among the click
        /// handlers here, only this one also fills the datapoint list.
        /// </summary>
        public void OnNotifySingleComponentClicked(PPCID ComponentID)
        {
            _CompPropsPresenter.ShowComponentProperties(ComponentID);
            _CommunicationPresenter.ShowSingleComponent(ComponentID);
            _SolutionPresenter.SelectSingleComponent(ComponentID);
            _LayerControlPresenter.SelectSingleComponent(ComponentID);
            _CYTEZADatapointListPresenter.ShowComponentDatapoints(ComponentID, false);
        }

        /// <summary>
        /// A click that extends the current selection adds the component in four presenters; the
        /// datapoint list is left unchanged.
        /// </summary>
        public void OnNotifyAdditionalComponentClicked(PPCID ComponentID)
        {
            _CompPropsPresenter.ShowAdditionalComponentProperties(ComponentID);
            _CommunicationPresenter.ShowAdditionalComponent(ComponentID);
            _SolutionPresenter.SelectAdditionalComponent(ComponentID);
            _LayerControlPresenter.SelectAdditionalComponent(ComponentID);
        }

        /// <summary>
        /// Counterpart of OnNotifyAdditionalComponentClicked: removes the component from the
        /// multi-selection in the same four presenters.
        /// </summary>
        public void OnNotifyAdditionalComponentDeselected(PPCID ComponentID)
        {
            _CompPropsPresenter.HideAdditionalComponentProperties(ComponentID);
            _CommunicationPresenter.HideAdditionalComponent(ComponentID);
            _SolutionPresenter.DeselectAdditionalComponent(ComponentID);
            _LayerControlPresenter.DeselectAdditionalComponent(ComponentID);
        }

        /// <summary>
        /// Clicking the page background shows page properties and selects the page in the tree,
        /// while the layer control clears its component selection.
        /// </summary>
        public void OnNotifyPageClicked(PPCID PageID)
        {
            _CompPropsPresenter.ShowPageProperties(PageID);
            _CommunicationPresenter.ShowPage();
            _SolutionPresenter.SelectPage(PageID);
            _LayerControlPresenter.DeselectAll();
        }

        public void OnNotifyPropertyValueChange(string sPropertyName, object Value)
        {
            _CompPropsPresenter.ChangePropertyValue(sPropertyName, Value);
        }

        /// <summary>
        /// A null or empty list is ignored. The layer control and the datapoint list are not
        /// updated for multi-selection.
        /// </summary>
        public void OnNotifyComponentsSelected(PPCIDList lstSelectedComponentIDs)
        {
            if (lstSelectedComponentIDs != null && lstSelectedComponentIDs.Count > 0)
            {
                _CommunicationPresenter.ShowComponents(lstSelectedComponentIDs);
                _SolutionPresenter.SelectComponents(lstSelectedComponentIDs);
                _CompPropsPresenter.ShowComponentsProperties(lstSelectedComponentIDs);
            }
        }
        #endregion *************************************************************

        #region Einzelaktionen *************************************************

        /// <summary>
        /// The designer can only select on the active view. A component on any other page is not
        /// selected and only a trace warning is written.
        /// </summary>
        private void SelectComponentInternal(PPCID ComponentID)
        {
            if (_PageViews.IsActiveView(ComponentID.ToPageID()))
            {
                _PageDesigner.SelectItem(ComponentID);
            }
            else
            {
                SimpleTrace.Warning("SelectComponent on inactive page.");
            }
        }

        /// <summary>
        /// Same active-page guard as SelectComponentInternal, for removing a component from the
        /// designer's selection.
        /// </summary>
        private void DeselectComponentInternal(PPCID ComponentID)
        {
            if (_PageViews.IsActiveView(ComponentID.ToPageID()))
            {
                _PageDesigner.DeselectItem(ComponentID);
            }
            else
            {
                SimpleTrace.Warning("SelectComponent on inactive page.");
            }
        }

        /// <summary>
        /// Same active-page guard, for adding a component to an existing selection in the designer.
        /// </summary>
        private void SelectAdditionalComponentInternal(PPCID ComponentID)
        {
            if (_PageViews.IsActiveView(ComponentID.ToPageID()))
            {
                _PageDesigner.SelectAdditionalItem(ComponentID);
            }
            else
            {
                SimpleTrace.Warning("SelectAdditionalComponent on inactive page.");
            }
        }

        public void OnZoom(int nValue)
        {
            InternalZoom(nValue);
        }

        /// <summary>
        /// nValue is handed to the active view unchanged. With no active view, the zoom is skipped
        /// and the warning includes the active page ID.
        /// </summary>
        private void InternalZoom(int nValue)
        {
            var view = _PageViews.GetActiveView();
            if (view != null)
            {
                view.ZoomPage(nValue);
            }
            else
            {
                SimpleTrace.Warning($"Page not found: {_PageViews.GetActivePageID()}");
            }
        }

        public int OnFitPageToView(System.Windows.Size ViewSize)
        {
            return FitPageToView(ViewSize);
        }

        /// <summary>
        /// Returns the value computed by the active view's FitEditorPageToView. With no active view
        /// it returns the default 100 and logs a warning, so a caller asking with no page open gets
        /// 100.
        /// </summary>
        private int FitPageToView(System.Windows.Size ViewSize)
        {
            int ret = 100;
            var view = _PageViews.GetActiveView();
            if (view != null)
            {
                ret = view.FitEditorPageToView(ViewSize);
            }
            else
            {
                SimpleTrace.Warning($"Page not found: {_PageViews.GetActivePageID()}");
            }
            return ret;
        }
        #endregion *************************************************************

        /// <summary>
        /// Turning simulation on or off first waits for any running save. It then switches the
        /// designer and page views, toggles the presenters and finally starts or stops the timer
        /// and the component model.
        /// </summary>
        public void OnActivateSimulationMode(bool bActivate)
        {
            // Pumps Windows Forms messages while the save is running, so the window keeps
            // repainting and the switch only continues once the save has finished.
            while (ComponentModelFacade.Singleton.IsSaveInProgress())
            {
                Application.DoEvents();
            }

            ActivateSimulationMode(bActivate);
            // Every presenter except the NetPresenter is told about the new mode.
            foreach (var p in _Presenters)
            {
                if (!(p is NetWindow.NetPresenter))
                {
                    p.ToggleSimulationMode(bActivate);
                }
            }
            if (bActivate)
            {
                // The timer is started before the model runs the active project and stopped before
                // the model is stopped.
                _DemoModusTimer.Start();
                ComponentModelFacade.Singleton.Start(ComponentModelFacade.Singleton.GetActiveProject());
            }
            else
            {
                _DemoModusTimer.Stop();
                ComponentModelFacade.Singleton.Stop();
            }
        }

        /// <summary>
        /// The timer's Elapsed callback pushes a UpdateUI(Unknown, false) call onto the main form's
        /// thread through Invoke, because Windows Forms controls must be touched from the thread
        /// that owns them. Nothing happens while _MainForm is null. Any exception is traced instead
        /// of thrown, so a failing tick does not escape the timer callback.
        /// </summary>
        private void _DemoModusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (_MainForm != null)
                {
                    _MainForm.Invoke(new Action<UIUpdateCommand, object> (UpdateUI), new object[] { UIUpdateCommand.Unknown, false });
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The designer is switched first. Then each page of the project that contains the active
        /// page gets the new mode, if a view exists for it. Finally the designer's selection is
        /// cleared.
        /// </summary>
        private void ActivateSimulationMode(bool bActivate)
        {
            _PageDesigner.ActivateSimulationMode(bActivate);
            
            // The project is taken from the active page's ID, so the pages handled here belong to
            // the project of the page currently shown.
            PPCIDList lstIDs = _PageViews.GetPageIDs(_PageViews.GetActivePageID().ToProjID());
            foreach(var id in lstIDs)
            {
                var view = _PageViews.GetView(id);
                // Pages without a loaded view are skipped; they only have IDs in _PageViews.
                if (view != null)
                {
                    view.ActivateSimulationMode(bActivate);
                }
            }
            _PageDesigner.DeselectAll();
        }

        /// <summary>
        /// Selecting a project in the solution window resets the selected page to the empty PPCID.
        /// </summary>
        public void NotifiedBySolutionWindowSelectProject(PPCID ProjectID)
        {
            ApplicationState.Singleton.SelectedProject = ProjectID;
            ApplicationState.Singleton.SelectedPage = default(PPCID);
        }

        public void NotifiedBySolutionWindowSelectSolution(SolutionID solID)
        {
        }

        #region Static Functions

        /// <summary>
        /// Loads a page through the component model and, if its view model names a master page,
        /// loads the master page as well with the same UI facade. An empty PageID throws
        /// ArgumentOutOfRangeException. A page that fails to load comes back as null with no master
        /// page loaded.
        /// </summary>
        private SydefenPage LoadPageData(PPCID PageID, IUIFacade uifac)
        {
            SydefenPage page = null;

            if (!PageID.IsEmpty())
            {
                page = ComponentModelFacade.Singleton.LoadPage(PageID, uifac, false);
                if(page != null)
                {
                    SydefenPageViewModel viewmodel = ComponentModelFacade.Singleton.GetExistingPageViewModelWithGraficsPatch(PageID);
                    // The master page is only loaded when the page's view model exists and its
                    // MasterPageID is not empty.
                    if ((viewmodel != null)  && (!viewmodel.MasterPageID.IsEmpty()))
                    {
                        //Masterseite muss auch geladen werden.
                        ComponentModelFacade.Singleton.LoadPage(viewmodel.MasterPageID.GetPageID(), uifac, false);
                        ComponentModelFacade.Singleton.GetExistingPageViewModelWithGraficsPatch(viewmodel.MasterPageID.GetPageID());
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("PageID");
            }

            return page;
        }

        
        private void DisposePageResources(PPCID idPage)
        {
        }

        /// <summary>
        /// Loads a page and makes it the selected, shown page: every side window switches to it,
        /// and the title, modified flag and save command are refreshed. Returns true on success; a
        /// page that does not load throws instead, so false is never returned.
        /// </summary>
        private bool LoadAndShowPage(PPCID PageID)
        {
            bool bRet = false;

            var prevSelectdPage = ApplicationState.Singleton.SelectedPage;
            // The paste offset restarts at 1 for the page being opened, so the first paste there
            // uses the first position.
            pastePositionCounter = 1;

            var page = LoadPageData(PageID, _UIFacade);
            if (page != null)
            {
                // ApplicationState's selected page is set before ShowPage and the presenters run.
                ApplicationState.Singleton.SelectedPage = PageID;

                ShowPage(PageID);

                _CompPropsPresenter.ShowPageProperties(PageID);
                _CommunicationPresenter.ShowPage();
                _LayerControlPresenter.ShowPageLayer(PageID);
                _SolutionPresenter.SelectPage(PageID);

                // The window title gets the page name and the modified indicator follows
                // page.IsModified(); the save command is enabled with true.
                UpdateUI(UIUpdateCommand.AppTitle, page.Name);
                UpdateUI(UIUpdateCommand.AppModified, page.IsModified());
                UpdateUI(UIUpdateCommand.SaveProject, true);
                // A full collection, then waiting for finalizers, then a second full collection:
                // objects only released by finalizers in the first pass are collected in the
                // second.
                GC.Collect(GC.MaxGeneration);
                GC.WaitForPendingFinalizers();
                GC.Collect(GC.MaxGeneration);
                bRet = true;
            }
            else
            {
                throw new ArgumentOutOfRangeException("ID");
            }
            
            return bRet;
        }

        #endregion
        #region Commands

        /// <summary>
        /// Before-phase dispatch. Branches are tested in order and only the first matching type is
        /// handled; any other command type passes through without effect. If a listed type derived
        /// from one listed earlier, the earlier branch would receive it.
        /// </summary>
        public void ExecuteCommand(EditorCommandSender sender, IEditorCommand cmd, bool Undo)
        {
            if(cmd is CreateEditorComponentCommand)
            {
                ExecuteCreateEditorComponentCommand(sender, cmd as CreateEditorComponentCommand, Undo);
            }
            else if (cmd is DeleteComponentCommand)
            {
                ExecuteDeleteComponentCommand(sender, cmd as DeleteComponentCommand, Undo);
            }
            else if (cmd is MoveComponentInsidePageCommand)
            {
                ExecuteMoveComponentInsidePageCommand(sender, cmd as MoveComponentInsidePageCommand, Undo);
            }
            else if (cmd is ResizeComponentCommand)
            {
                ExecuteResizeComponentCommand(sender, cmd as ResizeComponentCommand, Undo);
            }
            else if (cmd is RotateComponentCommand)
            {
                ExecuteRotateComponentCommand(sender, cmd as RotateComponentCommand, Undo);
            }
            else if (cmd is SelectLayerCommand)
            {
                ExecuteSelectLayerCommand(sender, cmd as SelectLayerCommand, Undo);
            }
            else if(cmd is PasteFromClipboardCommand)
            {
                ExecutePasteFromClipboard(sender, cmd as PasteFromClipboardCommand, Undo);
            }
            else if(cmd is ImportFileCommand)
            {
                ExecutePasteFromEisComponentsFile(sender, cmd as ImportFileCommand, Undo);
            }
            else if (cmd is MoveComponentInsideSolutionCommand)
            {
                ExecuteMoveComponentInsideSolution(sender, cmd as MoveComponentInsideSolutionCommand, Undo);
            }
            else if (cmd is MoveComponentsInsideSolutionCommand)
            {
                ExecuteMoveComponentsInsideSolution(sender, cmd as MoveComponentsInsideSolutionCommand, Undo);
            }
        }

        /// <summary>
        /// After-phase dispatch in two separate if-chains. The chain starting at
        /// ConnectLooseSPToExistingNetCommand is tested even when the first chain has matched, so a
        /// command can reach at most one handler from each chain.
        /// </summary>
        public void ExecuteAfterCommand(EditorCommandSender sender, IEditorCommand cmd, bool Undo)
        {
            if (cmd is CreateEditorComponentCommand)
            {
                ExecuteCreateEditorComponentAfterCommand(sender, cmd as CreateEditorComponentCommand, Undo);
            }
            else if (cmd is CreateLayerCommand)
            {
                ExecuteCreateLayerAfterCommand(sender, cmd as CreateLayerCommand, Undo);
            }
            else if (cmd is PropertyChangeCommand)
            {
                ExecutePropertyChangeAfterCommand(sender, cmd as PropertyChangeCommand, Undo);
            }
            else if (cmd is RenameLayerCommand)
            {
                ExecuteRenameLayerAfterCommand(sender, cmd as RenameLayerCommand, Undo);
            }
            else if (cmd is LayerStateChangeCommand)
            {
                ExecuteLayerStateChangeAfterCommand(sender, cmd as LayerStateChangeCommand, Undo);
            }
            else if (cmd is LayerComponentStateChangeCommand)
            {
                ExecuteLayerComponentStateChangeCommandAfterCommand(sender, cmd as LayerComponentStateChangeCommand, Undo);
            }
            else if (cmd is DeleteLayerCommand)
            {
                ExecuteDeleteLayerAfterCommand(sender, cmd as DeleteLayerCommand, Undo);
            }
            else if (cmd is PasteFromClipboardCommand)
            {
                ExecutePasteFromClipboardAfterCommand(sender, cmd as PasteFromClipboardCommand, Undo);
            }
            else if (cmd is ImportFileCommand)
            {
                ExecutePasteFromEisComponentsFileAfterCommand(sender, cmd as ImportFileCommand, Undo);
            }
            else if (cmd is CreateEditorMakroCommand)
            {
                ExecuteMakroPasteFromEisComponentsFileAfterCommand(sender, cmd as CreateEditorMakroCommand, Undo);
            }
            else if (cmd is DeleteComponentCommand)
            {
                ExecuteDeleteComponentAfterCommand(sender, cmd as DeleteComponentCommand, Undo);
            }
            else if (cmd is CreateNewNetCommand)
            {
                ExecuteCreateNewNetAfterCommand(sender, cmd as CreateNewNetCommand, Undo);
            }
            else if(cmd is CreateEmptyNetCommand)
            {
                ExecuteCreateEmptyNetAfterCommand(sender, cmd as CreateEmptyNetCommand, Undo);
            }
            else if (cmd is DeleteSPFromNetCommand)
            {
                ExecuteDeleteSPFromNetAfterCommand(sender, cmd as DeleteSPFromNetCommand, Undo);
            }

            if (cmd is ConnectLooseSPToExistingNetCommand)
            {
                ExecuteConnectLooseSPToExistingNetAfterCommand(sender, cmd as ConnectLooseSPToExistingNetCommand, Undo);
            }
            else if (cmd is DeleteSPFromNetAndCreateNewNetCommand)
            {
                ExecuteDeleteSPFromNetAndCreateNewNetAfterCommand(sender, cmd as DeleteSPFromNetAndCreateNewNetCommand, Undo);
            }
            else if (cmd is DeleteSPFromNetAndConnectToExistingNetCommand)
            {
                ExecuteDeleteSPFromNetAndConnectToExistingNetAfterCommand(sender, cmd as DeleteSPFromNetAndConnectToExistingNetCommand, Undo);
            }
            else if (cmd is MovePageCommand)
            {
                ExecuteMovePageAfterCommand(sender, cmd as MovePageCommand, Undo);
            }
            else if (cmd is MoveComponentInsideSolutionCommand)
            {
                ExecuteMoveComponentInsideSolutionAfterCommand(sender, cmd as MoveComponentInsideSolutionCommand, Undo);
            }
            else if (cmd is MoveComponentsInsideSolutionCommand)
            {
                ExecuteMoveComponentsInsideSolutionAfterCommand(sender, cmd as MoveComponentsInsideSolutionCommand, Undo);
            }
        }

        /// <summary>
        /// Before-phase of deletion, run only for a normal delete. For each ID the page view
        /// holding the component is looked up, so components need not be on the active page. Its
        /// control is disposed and it leaves the datapoint list, then z-indices are updated for the
        /// whole set. On undo nothing happens here; restoring is done in the after-phase.
        /// </summary>
        private void ExecuteDeleteComponentCommand(EditorCommandSender sender, DeleteComponentCommand cmd, bool Undo)
        {
            switch (Undo)
            {
                case false:
                    {
                        // IDs are processed from the last to the first.
                        for (int i = cmd.ComponentIDs.Count - 1; i > -1; i--)
                        {
                            var page = _PageViews.FindPageViewWhereComponentIsLocated(cmd.ComponentIDs[i]);
                            _PageDesigner.DisposeComponentView(page, cmd.ComponentIDs[i]);
                            _CYTEZADatapointListPresenter.DeleteComponent(cmd.ComponentIDs[i]);
                        }
                        ZIndexService.UpdateZIndexAfterRemoveComponents(ComponentModelFacade.Singleton, cmd.ComponentIDs);
                    }
                    break;
            }
        }

        /// <summary>
        /// After-phase of deletion. ComponentIDs must hold at least one ID, because index 0 is read
        /// without a check. The first ID's page decides which page is shown: if another page is
        /// active, that page is deselected in the tree and the first ID's page is shown.
        /// </summary>
        private void ExecuteDeleteComponentAfterCommand(EditorCommandSender sender, DeleteComponentCommand cmd, bool Undo)
        {
            switch (Undo)
            {
                case true:
                    {
                        var oldpageid = cmd.ComponentIDs[0];

                        if (_PageViews.GetActivePageID() != oldpageid.ToPageID())
                        {
                            _SolutionPresenter.DeselectPage(_PageViews.GetActivePageID());
                            ShowPage(oldpageid.ToPageID());
                        }

                        //Die Komponenten anzeigen anzeigen ohne dass das Eigenschaftsfenster angezeigt wird.
                        for (int i = 0; i < cmd.ComponentIDs.Count; i++)
                        {
                            SydefenComponentViewModel vm = ComponentModelFacade.Singleton.GetViewModel(cmd.ComponentIDs[i]) as SydefenComponentViewModel;
                            var page = _PageViews.GetView(cmd.ComponentIDs[i].ToPageID());
                            // The component type info is looked up by the full runtime type name
                            // of the view model, so the view model's class decides which designer
                            // control is rebuilt.
                            var comp = EditorItemsProvider.Singleton.GetComponentInfoByModelViewType(((object)vm).GetType().ToString());
                            _PageDesigner.RestoreAndSelectControl(page, comp, vm.X, vm.Y, vm.Width, vm.Height, vm);
                            //Dem Solutionwindow die Datei unterjubeln.
                            _SolutionPresenter.AddComponent(cmd.ComponentIDs[i], false);
                            _LayerControlPresenter.AddComponentToLayer(cmd.ComponentIDs[i]);
                        }
                    }                   
                    break;
                case false:
                    {
                        var oldpageid = cmd.ComponentIDs[0];

                        if (_PageViews.GetActivePageID() != oldpageid.ToPageID())
                        {
                            _SolutionPresenter.DeselectPage(_PageViews.GetActivePageID());
                            ShowPage(oldpageid.ToPageID());
                        }

                        // A normal delete removes each component from the tree, communication
                        // window and layer list, from last to first. Then the page held in
                        // ApplicationState is selected and its properties are shown.
                        for (int i = cmd.ComponentIDs.Count - 1; i > -1; i--)
                        {
                            var compid = cmd.ComponentIDs[i];
                            _SolutionPresenter.DeleteComponent(compid);
                            _CommunicationPresenter.DeleteAdditionalComponent(compid);
                            _LayerControlPresenter.DeleteComponentFromLayer(compid);
                        }
                        _SolutionPresenter.SelectPage(ApplicationState.Singleton.SelectedPage);
                        _CompPropsPresenter.ShowPageProperties(ApplicationState.Singleton.SelectedPage);
                    }
                    break;
            }
        }

        /// <summary>
        /// After-phase of layer deletion. Undo makes the restored layer active in the designer,
        /// rebuilds the page's layer list and selects it. A normal delete switches the designer to
        /// PreviousLayerID before the layer leaves the list, then selects and reloads that previous
        /// layer.
        /// </summary>
        private void ExecuteDeleteLayerAfterCommand(EditorCommandSender sender, DeleteLayerCommand cmd, bool Undo)
        {
            switch (Undo)
            {
                case true:
                    {
                        _PageDesigner.SetActiveLayer(cmd.LayerID);
                        _LayerControlPresenter.ShowPageLayer(cmd.PageID);
                        _LayerControlPresenter.SelectActiveLayer(cmd.PageID, cmd.LayerID);
                    }
                    break;
                case false:
                    {
                        _PageDesigner.SetActiveLayer(cmd.PreviousLayerID);
                        _LayerControlPresenter.DeleteLayer(cmd.PageID, cmd.LayerID);
                        _LayerControlPresenter.SelectActiveLayer(cmd.PageID, cmd.PreviousLayerID);
                        _LayerControlPresenter.ReloadLayer(cmd.PageID, cmd.PreviousLayerID);
                    }
                    break;
            }
        }

        /// <summary>
        /// Undo of a paste: removes the pasted controls from the designer and the components from
        /// tree and layer list, then clears the communication and property windows.
        /// pastePositionCounter is decreased but never below 1. Example: after two pastes it is 3,
        /// the undo makes it 2, and the next paste uses position 2 again.
        /// </summary>
        private void ExecutePasteFromClipboard (EditorCommandSender sender, PasteFromClipboardCommand cmd, bool Undo)
        {
            switch (Undo)
            {
                case true:
                    {
                        if (pastePositionCounter > 1)
                        {
                            pastePositionCounter--;
                        }
                        _PageDesigner.DeleteControlsForComponents(cmd.PastedObjects);
                        for (int i = 0; i < cmd.PastedObjects.Count; i++)
                        {
                            PPCID compid = cmd.PastedObjects[i];
                            _SolutionPresenter.DeleteComponent(compid);
                            _LayerControlPresenter.DeleteComponentFromLayer(compid);
                        }
                        _CommunicationPresenter.Clear();
                        _CompPropsPresenter.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// Same undo steps as ExecutePasteFromClipboard, applied to the components of an
        /// ImportFileCommand, including the paste offset step.
        /// </summary>
        private void ExecutePasteFromEisComponentsFile(EditorCommandSender sender, ImportFileCommand cmd, bool Undo)
        {           
            switch (Undo)
            {
                case true:
                    {
                        if (pastePositionCounter > 1)
                        {
                            pastePositionCounter--;
                        }
                        _PageDesigner.DeleteControlsForComponents(cmd.PastedObjects);
                        for (int i = 0; i < cmd.PastedObjects.Count; i++)
                        {
                            PPCID compid = cmd.PastedObjects[i];
                            _SolutionPresenter.DeleteComponent(compid);
                            _LayerControlPresenter.DeleteComponentFromLayer(compid);
                        }
                        _CommunicationPresenter.Clear();
                        _CompPropsPresenter.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// After-phase of a paste: clears the windows, builds controls for the pasted components at
        /// offset pastePositionCounter and selects them everywhere. The counter is then increased,
        /// so repeated pastes are placed at successive offsets (1, 2, 3 after a page load).
        /// PastedObjects must not be empty, because a single paste reads index 0.
        /// </summary>
        private void ExecutePasteFromClipboardAfterCommand(EditorCommandSender sender, PasteFromClipboardCommand cmd, bool Undo)
        {
            switch (Undo)
            {
                case false:
                    {
                        _CommunicationPresenter.Clear();
                        _CompPropsPresenter.Clear();

                        _SolutionPresenter.OnDeselectAll();

                        // The designer receives the command ID, the pasted components, the current
                        // offset counter and whether the paste crosses from one page to another.
                        _PageDesigner.CreateAndSelectControlsForComponents(cmd.ID, cmd.PastedObjects, pastePositionCounter, cmd.PasteFromOnePageToAnother, false);
                
                        //Dem Solutionwindow die Dateien unterjubeln.
                        _SolutionPresenter.AddComponents(cmd.PastedObjects, true);
                        _SolutionPresenter.SelectAdditionalComponents(cmd.PastedObjects);

                        // More than one pasted component shows the multi-component property view;
                        // exactly one shows its own properties.
                        if (cmd.PastedObjects.Count > 1)
                        {
                            _CompPropsPresenter.ShowComponentsProperties(cmd.PastedObjects);
                        }
                        else
                        {
                            _CompPropsPresenter.ShowComponentProperties(cmd.PastedObjects[0]);
                        }
                        _CommunicationPresenter.ShowComponents(cmd.PastedObjects);
                        _LayerControlPresenter.AddComponentsToLayer(cmd.PastedObjects);
                        pastePositionCounter++;
                    }
                    break;
            }
        }

        #endregion
    }
}
