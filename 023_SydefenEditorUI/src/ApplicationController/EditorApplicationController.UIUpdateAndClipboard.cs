/*
 * Coordinates the editor's docking windows, solution and page loading, and clipboard editing, and
 * tells all views about state changes through the OnUpdateUI event. Presenters arrive through
 * write-only properties; each one stores its presenter and also appends it to _Presenters, which
 * ReconnectWindowsToPanels later matches against dock panels by window ID. Page switching keeps
 * page views in _PageViews and trims them against _VisiblePageCount. Copy and cut go straight to
 * ComponentModelFacade. Dialog pastes build PasteFromClipboardCommand objects that, like other
 * edits, run through TriggerCommand into EditorCommandFacade.
 */
using System;
using System.Windows.Forms;

using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Tools.EditorFileManager;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.ComponentWindow;
using Sydefen.Editor.UI.FilesWindow;
using Sydefen.Editor.UI.ProjectWindow;
using Sydefen.Editor.UI.Pages;
using Sydefen.Editor.UI.UndoRedo;
using Sydefen.Editor.UI.Commands;
using System.Drawing;
using Sydefen.Editor.UI.ColorsWindow;
using Sydefen.Editor.UI.NetWindow;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions;
using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
using Sydefen.Editor.UI.DatapointListWindow;
using Sydefen.Editor.UI.LayerControlWindow;
using Sydefen.Utils.Settings;
using Sydefen.Editor.UI.Mainform;
using Sydefen.Editor.UI.TranslatorDictionaryControl;
using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.WpfUtils.Settings;
using Sydefen.Component.Definitions;
using Sydefen.UI;

using DevExpress.XtraBars.Docking;
using Sydefen.ComponentModel.TypeInfo;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.Editor.UI.CommunicationWindow;
using OpenFileDialog = Sydefen.Utils.Dialogs.IThreadSafeFileDialogs;

namespace Sydefen.Editor.UI.ApplicationController
{
    /// <summary>
    /// This implementation follows the ViewModel-FirstPresenter Pattern
    /// with additional View-First Aspects. Here most of the UI Interaction
    /// is concentrated.
    /// </summary>
    public partial class EditorApplicationController : IEditorApplicationController
    {
        #region Events, Properties etc.

        /// <summary>
        /// Notify all Views about changes
        /// </summary>
        public event UICommandDelegate OnUpdateUI;
        /// <summary>
        /// Raises OnUpdateUI with the command and its payload, and does nothing when no view has
        /// subscribed. The payload type depends on the command: a string LCID for
        /// LoggedInSolutionLanguageLCID, a bool for SolutionLoaded and SolutionModified, a name for
        /// SolutionCreated, and null for the cursor commands.
        /// </summary>
        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
            if (OnUpdateUI != null) OnUpdateUI(uuc, Value);
        }
        /// <summary>
        /// Add EditorFileManager to the controller.
        /// </summary>
        public IEditorFileManager EditorFileManager
        {
            set { _EditorFileManager = value; }
        }

        /// <summary>
        /// Exposes the same list that each presenter setter below appends to.
        /// </summary>
        public IDockingWindowPresenterList PresenterList => _Presenters;

        public ISolutionViewPresenter SolutionPresenter
        {
            // Stores the presenter for the direct calls made in this class and adds it to
            // _Presenters, so ReconnectWindowsToPanels can find its dock panel by WindowID. The
            // other presenter setters below follow the same pattern.
            set 
            { 
                _SolutionPresenter = value;
                _Presenters.Add(_SolutionPresenter);
            }
        }
        public IComponentPropertiesPresenter CompPropsPresenter
        {
            set 
            { 
                _CompPropsPresenter = value;
                _Presenters.Add(_CompPropsPresenter);
            }
        }
        public IComponentsPresenter CompsPresenter
        {
            set 
            { 
                _CompsPresenter = value;
                _Presenters.Add(_CompsPresenter);
            }
        }
        public IFilesPresenter FilesPresenter
        {
            set 
            { 
                _filesPresenter = value;
                _Presenters.Add(_filesPresenter);
            }
        }
        public IColorsPresenter ColorsPresenter
        {
            set 
            { 
                _colorsPresenter = value;
                _Presenters.Add(_colorsPresenter);
            }
        }
        public INetPresenter NetPresenter
        {
            set 
            { 
                _NetPresenter = value;
                _Presenters.Add(_NetPresenter);
            }
        }
        public IConnectionComponentDatapointListPresenter CYTEZADatapointListPresenter
        {
            set 
            { 
                _CYTEZADatapointListPresenter = value;
                _Presenters.Add(_CYTEZADatapointListPresenter);
            }
        }

        public ICommunicationPresenter CommunicationPresenter
        {
            set 
            { 
                _CommunicationPresenter = value;
                _Presenters.Add(_CommunicationPresenter);
            }
        }

        public ILayerControlPresenter LayerControlPresenter
        {
            set 
            { 
                _LayerControlPresenter  = value;
                _Presenters.Add(_LayerControlPresenter);
            }
        }

        public ITranslatorDictionaryControlPresenter TranslatorDictionaryControlPresenter
        {
            set
            {
                _TranslatorDictionaryControlPresenter = value;
                _Presenters.Add(_TranslatorDictionaryControlPresenter);
            }
        }

        /// <summary>
        /// GetOrCreatePageView casts this form to MainFormRibbon, so the form assigned here must be
        /// of that type before any page is shown.
        /// </summary>
        public Form MainForm
        {
            set { _MainForm = value; }
        }

        public DockManager DockManager
        {
            set { _DockManager = value; }
        }

        public IUIFacade UIFacade
        {
            set { _UIFacade = value; }
        }

        /// <summary>
        /// Used by CloseActivePage to get the solution base path when saving a modified page.
        /// </summary>
        public IEditorSettingsManager GlobalSettingsManager
        {
            set { _GSM = value; }
        }

        public IUndoRedoPresenter UndoRedoPresenter
        {
            set { _UndoRedoPresenter = value; }
        }

        public IServerDiscovery Discovery
        {
            set { _Discovery = value; }
        }


        /// <summary>
        /// Forwards a panel's visibility change to OnDockPanelVisibilityChanged subscribers as the
        /// panel ID and its new Visible value.
        /// </summary>
        public void DockPanels_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            // The sender is cast directly, so this handler must only be attached to events raised
            // by DockPanel instances.
            DockPanel dp = (DockPanel)sender;
            if (OnDockPanelVisibilityChanged != null)
                OnDockPanelVisibilityChanged(dp.ID, dp.Visible);
        }

        /// <summary>
        /// Attaches each presenter's user control to the dock panel whose ID equals the presenter's
        /// WindowID. The panel's caption and tab text are set to the presenter's title, and the
        /// control fills the panel. Panels with no matching presenter are traced as warnings and
        /// left empty. Presenters with no panel are not visited at all.
        /// </summary>
        public void ReconnectWindowsToPanels(DockManager dm)
        {
            foreach (DockPanel dp in dm.Panels)
            {
                bool found = false;
                foreach (IDockingWindowPresenter pres in _Presenters)
                {
                    if (dp.ID == pres.WindowID)
                    {
                        found = true;
                        dp.Text = pres.WindowTitle;
                        dp.TabText = pres.WindowTitle;
                        // Fill docking makes the control take the whole client area of the panel
                        // it is added to next.
                        pres.UserControlView.UControl.Dock = DockStyle.Fill;
                        dp.Controls.Add(pres.UserControlView.UControl);
                        // Stops at the first match, so if two presenters share a WindowID, only
                        // the one added to _Presenters earlier is attached.
                        break;
                    }
                }
                if (!found)
                {
                    SimpleTrace.Warning("Window not found, ID: " + dp.ID.ToString());
                }
            }
        }

        #endregion
        #region Solution Methods
        /// <summary>
        /// Set Active Project
        /// </summary>
        /// <param name="ProjID"></param>
        private void SetActiveProject(PPCID ProjID)
        {
            // Keeps the shared ApplicationState and the solution tree pointing at the same
            // project.
            ApplicationState.Singleton.SelectedProject = ProjID;
            _SolutionPresenter.SetActiveProject(ProjID);
        }
        /// <summary>
        /// Set Start Page to be shown witb load
        /// Solution.
        /// </summary>
        /// <param name="id"> Page ID</param>
        private void SetStartPage(PPCID id)
        {
            // The SelectedPage stored here is the page that CloseActivePage checks, saves and
            // closes.
            ApplicationState.Singleton.SelectedPage = id;
            _SolutionPresenter.SetStartPage(id);
        }
        /// <summary>
        /// Loads the solution into the solution view, then asks the component model for its start
        /// project, start page and language LCID. These arrive through the three ref arguments,
        /// which start as empty values. Without a start page, the project is still made active, but
        /// no page is shown and no update is sent to the views. With a start page, the page is
        /// opened and the dependent presenters are pointed at it. The undo history is then cleared
        /// and the views are told about the language, the loaded solution and the created
        /// solution's name.
        /// </summary>
        private void InternalCreateSolution(SolutionInfo fi)
        {
            _SolutionPresenter.LoadSolution(fi, false);
            string LCID = string.Empty;
            PPCID projID = new PPCID();
            PPCID pageID = new PPCID();
            ComponentModelFacade.Singleton.GetStartProjectAndPageID(ref projID, ref pageID, ref LCID);
            SetActiveProject(projID);
            if (!pageID.IsEmpty())
            {
                SetStartPage(pageID);
                _TranslatorDictionaryControlPresenter.AssignLCIDList();
                if (!pageID.IsEmpty())
                {
                    _SolutionPresenter.SelectPage(pageID);
                    ShowPage(pageID);
                    _CommunicationPresenter.LoadSolution(fi);
                    _CommunicationPresenter.ShowPage();
                    _CompPropsPresenter.ShowPageProperties(pageID);
                    _LayerControlPresenter.ShowPageLayer(pageID);
                    // Cleared after the page is shown, so undo starts from the freshly created
                    // solution.
                    _UndoRedoPresenter.Clear();
                    // The LCID string obtained from GetStartProjectAndPageID is the payload for
                    // the language update.
                    UpdateUI(UIUpdateCommand.LoggedInSolutionLanguageLCID, LCID);
                    UpdateUI(UIUpdateCommand.SolutionLoaded, true);

                }
                UpdateUI(UIUpdateCommand.SolutionCreated, fi.Name);
            }   
        }
        #endregion
        #region Page Methods
        /// <summary>
        /// Show Page on the Designer View.
        /// For this Operation see sydefen project file, which describes
        /// all Page components, and obtain for each designer control the
        /// proper creator function. Furtheron call its constructor by invoking
        /// its creator function and pass the component and designer control.
        /// Last but not least call the Initialize member function
        /// </summary>
        /// <param name="PageID">Page to show</param>
         private void ShowPage(PPCID PageID)
        {
            // Empty IDs are ignored. Any exception raised while switching is traced and swallowed,
            // so a failed switch leaves the designer in whatever state the failing step reached.
            if (!PageID.IsEmpty())
            {
                try
                {
                    // Switching to a different page first removes the active view from _PageViews
                    // and destroys it. The requested view is then fetched or created, loaded into
                    // the designer and made active. The flag from GetOrCreatePageView tells
                    // LoadPageView whether the view is new.
                    if (_PageViews.GetActivePageID() != PageID)
                    {
                        IEditorPageView activeView = _PageViews.GetActiveView();
                        if (activeView != null)
                        {
                            _PageViews.RemoveView(activeView.PageID);
                            PageViewCreator.DestroyPageView(_PageDesigner, ref activeView);
                        }
                        bool bWasCreated = false;
                        IEditorPageView pv = GetOrCreatePageView(PageID, out bWasCreated);
                        PageViewCreator.LoadPageView(_PageDesigner, pv, bWasCreated);
                        _PageDesigner.Load(pv);

                        _PageViews.SetActiveView(PageID);
                    }
                    else if (_PageViews.Contains(PageID))
                    {
                        // Reached when the requested page is already active. If its view is
                        // cached, it is reactivated and the selection is cleared; otherwise the
                        // exception below is raised and traced by the catch.
                        _PageViews.SetActiveView(PageID);
                        _PageDesigner.DeselectAll();
                    }
                    else
                        throw new InvalidOperationException("Page view not loaded: " + PageID.ToString());

                    // Runs after both branches: post-switch handling, then layer 0 becomes the
                    // active layer, then the cache is trimmed. RemoveOldestUsedView is called at
                    // most once per switch, so with _VisiblePageCount 3 and five loaded views only
                    // one is dropped.
                    PageViewCreator.AfterPageSwitchCtrl(PageID);
                    _PageDesigner.SetActiveLayer(0);
                    if (_PageViews.GetLoadedPagesCount() > _VisiblePageCount)
                        _PageViews.RemoveOldestUsedView();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        private void ReloadPage(PPCID PageID)
        {
            // Rebuilds a page whose view is cached. Whatever view is active is unloaded, then
            // PageID's cached view is loaded again. Because the view is already in _PageViews,
            // GetOrCreatePageView returns it with bWasCreated false. Uncached pages are left
            // untouched, and errors are traced and swallowed.
            if (!PageID.IsEmpty())
            {
                try
                {
                    if (_PageViews.Contains(PageID))
                    {
                        PageViewCreator.UnloadPageView(_PageDesigner, _PageViews.GetActiveView());
                        bool bWasCreated = false;
                        IEditorPageView pv = GetOrCreatePageView(PageID, out bWasCreated);
                        PageViewCreator.LoadPageView(_PageDesigner, pv, bWasCreated);
                        _PageDesigner.DeselectAll();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        private IEditorPageView GetOrCreatePageView(PPCID PageID, out bool bCreated)
        {
            // Returns the cached view, or creates one sized to the main window's current size and
            // registers it in _PageViews. bCreated is true only for a newly created view, which
            // tells the caller that LoadPageView must treat it as fresh.
            IEditorPageView pv = _PageViews.GetView(PageID);
            if (pv == null)
            {
                System.Windows.Size designerSize = ((MainFormRibbon)_MainForm).GetActualWindowSize();
                pv = PageViewCreator.CreatePageView(_PageDesigner, PageID, string.Empty, false, designerSize);
                _PageViews.AddView(PageID, pv);
                bCreated = true;
            }
            else
            {
                bCreated = false;
            }
            return pv;
        }
        #endregion
        #region Callback for PresenterPattern
        /// <summary>
        /// If a new Project was created in Model, adapt View also.
        /// </summary>
        /// <param name="ep">the created Project</param>
        public void NotifyPresenterAboutNewProject(SydefenProject ep)
        {
            // Only the solution tree is updated here; the new project is passed by its ID and
            // name.
            _SolutionPresenter.AddNewProject(ep.ID, ep.Name);
        }
        public void InternalLoadSolution(SolutionInfo si)
        {
            // Page views are dropped before the new solution loads. The solution tree, nets and
            // communication view are then refreshed, and the undo history is cleared last. Unlike
            // InternalCreateSolution, no start project or page is chosen or shown.
            UnloadPages();
            _SolutionPresenter.LoadSolution(si, false);
            _NetPresenter.LoadNets();
            _CommunicationPresenter.LoadSolution(si);
            _UndoRedoPresenter.Clear();
        }
        
        public void InternalUnloadSolution()
        {
            // Resets the stored login password, the project ID and the shared ApplicationState,
            // unloads pages, and clears each solution-bound presenter and the command facade, so
            // the next solution starts with empty views and no undo history.
            _LoginPwd = "<default-password>";
            _ProjectID = null;
            ApplicationState.Singleton.Clear();
            UnloadPages();
            _CompPropsPresenter.Clear();
            _SolutionPresenter.Clear();
            _CommunicationPresenter.Clear();
            _LayerControlPresenter.Clear();
            _UndoRedoPresenter.Clear();
            _CYTEZADatapointListPresenter.Clear();
            EditorCommandFacade.Singleton.Clear();
           
        } 
        #endregion
        #region Command Methodes without MacroCommand for Clipboard

        #region COPY/CUT/PASTE 

        #region OnEdit-Methods

        /// <summary>
        /// Each OnEdit entry point shows the busy cursor and restores the default cursor in
        /// finally, so the cursor is reset even when the operation throws. The exception itself is
        /// not caught here.
        /// </summary>
        public void OnEditCopy()
        {
            try
            {
                UpdateUI(UIUpdateCommand.BusyCursor, null);
                CopyInternal(false, false);
            }
            finally
            {
                UpdateUI(UIUpdateCommand.DefaultCursor, null);
            }
        }
        /// <summary>
        /// Same call as OnEditCopy: both pass IsPageCopy as false, so they copy identically.
        /// </summary>
        public void OnEditCopyFromDesigner()
        {
            try
            {
                UpdateUI(UIUpdateCommand.BusyCursor, null);
                CopyInternal(false);
            }
            finally
            {
                UpdateUI(UIUpdateCommand.DefaultCursor, null);
            }
        }
        private void CopyInternal(bool IsCut, bool IsPageCopy = false)
        {
            // Resets the counter that OnCopyPagePaste passes to the designer and increments after
            // each successful paste, so pastes after a new copy start from position 1 again. The
            // reset happens even when nothing is selected.
            pastePositionCounter = 1;
            if (_PageDesigner.GetSelectedItemsCount() > 0)
            {
                int nItemCount = _PageDesigner.GetSelectedItemsCount();
                // The selected items are collected together with their child IDs, so copying a
                // container also copies its contents. The cut and page-copy flags are handed on to
                // CopyToClipboard. An empty or null list copies nothing.
                PPCIDList selectedItems = _PageDesigner.GetSelectedItemAndChildIDs(_PageViews.GetActiveView(), IsPageCopy);
                if (selectedItems != null && selectedItems.Count > 0)
                {
                    ComponentModelFacade.Singleton.CopyToClipboard(selectedItems, IsCut, IsPageCopy);
                }
            }
        }

        public void OnEditCopyExternalFromDesigner()
        {
            try
            {
                UpdateUI(UIUpdateCommand.BusyCursor, null);
                // Copying to the external format goes to ExportExternalComponents, wrapped in the
                // busy cursor.
                CopyExternalInternal(false);
            }
            finally
            {
                UpdateUI(UIUpdateCommand.DefaultCursor, null);
            }
        }
        private void CopyExternalInternal(bool IsCut, bool IsPageCopy = false)
        {
            ExportExternalComponents();
        }

        public void OnEditCut()
        {
            try
            {
                UpdateUI(UIUpdateCommand.BusyCursor, null);
                // Copy runs with IsCut true first, while the selected components still exist, and
                // only then is the selection deleted.
                CopyInternal(true);
                DeleteSelectedComponents();
            }
            finally
            {
                UpdateUI(UIUpdateCommand.DefaultCursor, null);
            }
        }
        public void OnEditCutFromDesigner()
        {
            try
            {
                UpdateUI(UIUpdateCommand.BusyCursor, null);
                // Identical to OnEditCut.
                CopyInternal(true);
                DeleteSelectedComponents();
            }
            finally
            {
                UpdateUI(UIUpdateCommand.DefaultCursor, null);
            }
        }
        public void OnEditPaste()
        {
            // Refuses to paste into a locked or invisible active layer. Otherwise the user fills
            // PasteInfo in a dialog, and only an OK result pastes, under the busy cursor.
            if (!_PageDesigner.IsActiveLayerFree())
            {
                _UIFacade.ShowInfoMessage("Paste failed! Active Layer is locked or invisible!");
                return;
            }
            PasteInfo pi = new PasteInfo();
            if (_UIFacade.AskForPasteComponents(ref pi) == DialogResult.OK)
            {
                try
                {
                    UpdateUI(UIUpdateCommand.BusyCursor, null);
                    OnEditPasteInternal(pi);
                }
                finally
                {
                    UpdateUI(UIUpdateCommand.DefaultCursor, null);
                }
            }
        }

        public void OnCopyPageSelectAll()
        {
            try
            {
                // Clears the selection and has the designer select the active page's contents for
                // a page copy. Without a view for the active page, nothing is selected. Errors are
                // only traced with SimpleTrace.DebugError.
                _PageDesigner.DeselectAll();
                IEditorPageView pageView = _PageViews.GetView(_PageViews.GetActivePageID());
                if (pageView == null)
                {
                    return;
                }
                _PageDesigner.CopyPageSelectAll(pageView);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public void OnCopyPagePage()
        {
            // Pastes the clipboard once, directly through OnCopyPagePaste instead of through
            // TriggerCommand. Net relations are kept and nX and nY are -1. The designer's layer
            // state is refreshed afterwards.
            OnCopyPagePaste(new PasteInfo { IsMakroImport = false, PasteNTimes = 1, NetCopyOptions = NetCopyOptions.CopyWithRelation, nX = -1, nY = -1 });
            _PageDesigner.SetActiveLayerState();
        }

        public void OnEditPasteFromDesigner(Point pasteDestination)
        {
            // Same flow as OnEditPaste, with its own message when the active layer is blocked.
            if (!_PageDesigner.IsActiveLayerFree())
            {
                _UIFacade.ShowInfoMessage("Paste Command failed! Active Layer is locked or invisible!");
                return;
            }
            PasteInfo pi = new PasteInfo();

            if (_UIFacade.AskForPasteComponents(ref pi) == DialogResult.OK)
            {
                try
                {
                    UpdateUI(UIUpdateCommand.BusyCursor, null);
                    OnEditPasteInternal(pi);
                }
                finally
                {
                    UpdateUI(UIUpdateCommand.DefaultCursor, null);
                }
            }
        }
        public void OnEditPasteExternalFromDesigner()
        {
            try
            {
                // Import errors are traced and swallowed. Unlike the external copy, no busy cursor
                // is shown here.
                ImportExternalComponents();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void OnCopyPagePaste(PasteInfo pi)
        {
            try
            {
                // Picks a target container, reads text from the Windows clipboard and pastes it
                // through PasteFromString. It then creates designer controls for the new IDs and
                // passes them to the solution tree, property, communication and layer views.
                // Returns early without an active page, without permission for the container, or
                // without clipboard text.
                PPCID parentID = _PageViews.GetActivePageID();
                if (!parentID.IsEmpty())
                {
                    PPCID containerId = parentID;
                    PPCIDList selectedItems = _PageDesigner.GetSelectedRootItems();
                    // Container rules: nothing selected pastes into the page, and one selected
                    // container receives the paste itself. One plain component sends the paste to
                    // its parent, with an insertion offset at its X and Y when that parent is not
                    // a page. Several items sharing one parent paste into that parent; different
                    // parents fall back to the page.
                    if (selectedItems.Count > 0)
                    {
                        if (selectedItems.Count == 1)
                        {
                            // Cleared first, so an offset left from an earlier paste is not reused
                            // when the target turns out to be a container or a page.
                            _PageDesigner.ResetContainerInsertionOffset();
                            var comp = ComponentModelFacade.Singleton.GetViewModel(selectedItems[0]);
                            if (comp is IViewModelContainer)
                            {
                                containerId = selectedItems[0];
                            }
                            else
                            {
                                containerId = comp.Parent;
                                if (!containerId.IsPage())
                                    _PageDesigner.SetContainerInsertionOffset(comp.X, comp.Y);
                            }
                        }
                        else if (!CheckIfDifferentParentsAreSelected(selectedItems))
                        {
                            containerId = ComponentModelFacade.Singleton.GetViewModel(selectedItems[0]).Parent;
                        }
                    }
                    if (!ComponentModelFacade.Singleton.IsAllowed(containerId))
                    {
                        //Action is not allowed due to internal security restrictions.
                        return;
                    }
                    string sClipBoard = null;
                    // A failure while reading the clipboard is swallowed and treated like an empty
                    // clipboard by the check below.
                    try
                    {
                        if (System.Windows.Forms.Clipboard.ContainsText())
                        {
                            sClipBoard = System.Windows.Forms.Clipboard.GetText();
                        }
                    }
                    catch (System.Exception)
                    {
                        // Strange but OneNote with ExcelMark crashes when requesting the text
                    }
                    if (string.IsNullOrEmpty(sClipBoard))
                    {
                        return;
                    }
                    bool compAdded = false;
                    // compAdded, reported by the facade, is passed on unchanged to the designer
                    // when controls are created.
                    PPCIDList pastedObjects = ComponentModelFacade.Singleton.PasteFromString(containerId, pi,
                        sClipBoard, false, out compAdded);

                    if (pastedObjects != null && pastedObjects.Count > 0)
                    {

                        // Existing selections in the other views are cleared before the pasted
                        // objects become the new selection.
                        _CommunicationPresenter.Clear();
                        _CompPropsPresenter.Clear();
                        _SolutionPresenter.OnDeselectAll();

                        // pastePositionCounter tells the designer which repeated paste this is. It
                        // grows by one after each successful paste here and returns to 1 on the
                        // next copy; for example, the third paste since a copy passes 3.
                        _PageDesigner.CreateAndSelectControlsForComponents(containerId, pastedObjects, pastePositionCounter, compAdded, true);
                        _SolutionPresenter.AddComponents(pastedObjects, true);
                        // Several pasted objects use the multi-component property view, and a
                        // single one uses the single-component view.
                        if (pastedObjects.Count > 1)
                            _CompPropsPresenter.ShowComponentsProperties(pastedObjects);
                        else
                            _CompPropsPresenter.ShowComponentProperties(pastedObjects[0]);
                        _CommunicationPresenter.ShowComponents(pastedObjects);
                        SetComponentInfoLayerID(pastedObjects);
                        _LayerControlPresenter.AddComponentsToLayer(pastedObjects); // for Layer Management
                        pastePositionCounter++;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }
        private void SetComponentInfoLayerID(PPCIDList pastedObjects)
        {
            try
            {
                // Copies each pasted view model's LayerID into its component info. An exception
                // stops the loop at that ID, leaving the later IDs unchanged, and is only traced.
                foreach (PPCID ppcid in pastedObjects)
                {
                    byte layerid = ComponentModelFacade.Singleton.GetViewModel(ppcid).LayerID;
                    ComponentModelFacade.Singleton.GetComponentInfo(ppcid).LayerID = layerid;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void OnEditPasteInternal(PasteInfo pi)
        {
            // Uses the same container rules as OnCopyPagePaste. Instead of pasting directly, it
            // triggers one PasteFromClipboardCommand per requested repetition.
            PPCID parentID = _PageViews.GetActivePageID();
            if (!parentID.IsEmpty())
            {
                PPCID containerId = parentID;
                PPCIDList selectedItems = _PageDesigner.GetSelectedRootItems();
                if (selectedItems.Count > 0)
                {
                    if (selectedItems.Count == 1)
                    {
                        _PageDesigner.ResetContainerInsertionOffset();
                        var comp = ComponentModelFacade.Singleton.GetViewModel(selectedItems[0]);
                        if (comp is IViewModelContainer)
                        {
                            containerId = selectedItems[0];
                        }
                        else
                        {
                            containerId = comp.Parent;
                            if (!containerId.IsPage())
                                _PageDesigner.SetContainerInsertionOffset(comp.X, comp.Y);
                        }
                    }
                    else if (!CheckIfDifferentParentsAreSelected(selectedItems))
                    {
                        containerId = ComponentModelFacade.Singleton.GetViewModel(selectedItems[0]).Parent;
                    }
                }
                if (!ComponentModelFacade.Singleton.IsAllowed(containerId))
                {
                    //Action is not allowed due to internal security restrictions.
                    return;
                }
                // For example, PasteNTimes 3 sends three separate commands through TriggerCommand,
                // each raising SolutionModified. A value of 0 or less pastes nothing.
                for (int i = 0; i < pi.PasteNTimes; ++i)
                {
                    PasteFromClipboardCommand pascom = new PasteFromClipboardCommand(containerId, pi);
                    TriggerCommand(EditorCommandSender.UI, pascom);
                }
            }
        }

        private bool CheckIfDifferentParentsAreSelected(PPCIDList selectedRootItems)
        {
            // Compares each item's parent with the previous one and returns true at the first
            // mismatch, so the result is true exactly when not all parents are equal. Empty and
            // single-item lists return false.
            bool bParentDiffers = false;
            if(selectedRootItems.Count>0)
            {
                PPCID parent = ComponentModelFacade.Singleton.GetViewModel(selectedRootItems[0]).Parent;
                for (int i = 1; i < selectedRootItems.Count; i++ )
                {
                    PPCID nextParent = ComponentModelFacade.Singleton.GetViewModel(selectedRootItems[i]).Parent;
                    if (nextParent != parent)
                    {
                        bParentDiffers = true;
                        break;
                    }
                    parent = nextParent;

                }
            }
            return bParentDiffers;
        }
        private bool CheckIfSelectedItemsAreChildContainers(PPCIDList selectedRootItems)
        {
            // Returns true only if every view model is an IViewModelContainer; an empty list
            // returns true.
            bool isUniversal = true;
            foreach (PPCID id in selectedRootItems)
            {
                SydefenComponentViewModel ecvm = ComponentModelFacade.Singleton.GetViewModel(id);
                if (!(ecvm is IViewModelContainer))
                {
                    isUniversal = false;
                }
            }
            return isUniversal;
        }

        
        public void OnEditRedo()
        {
            // Undo and redo act on the history in EditorCommandFacade. TriggerCommand fills that
            // history, and the solution load and unload methods clear it.
            EditorCommandFacade.Singleton.Redo();
        }
        public void OnEditUndo()
        {
            EditorCommandFacade.Singleton.Undo();
        }
        public void OnDeselectAll()
        {
            // Clears the selection in the designer and the solution tree, then switches the
            // property view back to the active page's own properties.
            _PageDesigner.DeselectAll();
            _SolutionPresenter.OnDeselectAll();
            _CommunicationPresenter.Clear();
            _CompPropsPresenter.Clear();
            _CompPropsPresenter.ShowPageProperties(_PageViews.GetActivePageID());
        }

        public void OnSelectAll(bool IsPageCopy = false)
        {
            // Selects everything on the active page, then reads back the designer's actual
            // selection so the other views show exactly that. With an empty selection, the other
            // views are not touched.
            OnSelectAllInternal(IsPageCopy);
            PPCIDList cmpIDList = _PageDesigner.GetSelectedItems();
            if (cmpIDList.Count > 0)
            {
                _CommunicationPresenter.ShowComponents(cmpIDList);
                _SolutionPresenter.SelectComponents(cmpIDList);
                _CompPropsPresenter.ShowComponentsProperties(cmpIDList);
            }
        }
        private void OnSelectAllInternal(bool IsPageCopy = false)
        {
            // Deselects first so SelectAll starts from nothing; without a view for the active
            // page, the selection stays empty.
            _PageDesigner.DeselectAll();
            IEditorPageView pageView = _PageViews.GetView(_PageViews.GetActivePageID());
            if(pageView!=null)
            _PageDesigner.SelectAll(pageView, IsPageCopy);
        } 
        #endregion

        #endregion

        #endregion
        #region Command Methods With MacroCommand2

        /// <summary>
        /// Call the command. Command is pushed into Command Facade. 
        /// Checks for Locked or not visible configuration
        /// </summary>
        /// <param name="ecs">who created the command</param>
        /// <param name="cmd">the command to do</param>
        /// <returns>true if no error occured</returns>
        public bool TriggerCommand(EditorCommandSender ecs, IEditorCommand cmd)
        {
            // Dispatches by command type. Layer deletes are wrapped in a macro. Component creation
            // needs a free active layer and otherwise shows a hint. Imports as a component must
            // pass CheckScadaCompVersionCheck. Every other command runs as given. SolutionModified
            // is raised after every call, including refused ones, and the result stays false when
            // the command was not run.
            bool ret = false;
            if (cmd is DeleteLayerCommand)
            {
                // The macro replaces cmd, so the facade receives the designer's extra commands and
                // the delete together.
                cmd = CreateDeleteLayerCommand(ecs, cmd as DeleteLayerCommand);
                ret = EditorCommandFacade.Singleton.Do(cmd, ecs);
            }
            else if (cmd is CreateEditorComponentCommand)
            {
                if (_PageDesigner.IsActiveLayerFree())
                {
                    ret = EditorCommandFacade.Singleton.Do(cmd, ecs);
                }
                else
                {
                    _UIFacade.ShowInfoMessage(SydefenUIRes.HINT_CREATE_COMP);
                }
            }
            else if (cmd is PasteFromClipboardCommand)
            {
                ret = EditorCommandFacade.Singleton.Do(cmd, ecs);
            }
            else if (cmd is ImportFileCommand)
            {
                if ((cmd as ImportFileCommand).AsComponent)
                {
                    if (CheckScadaCompVersionCheck((cmd as ImportFileCommand).FileToPaste))
                        ret = EditorCommandFacade.Singleton.Do(cmd, ecs);
                }
                else
                    ret = EditorCommandFacade.Singleton.Do(cmd, ecs);
            }
            else
            {
                ret = EditorCommandFacade.Singleton.Do(cmd, ecs);
            }
            UpdateUI(UIUpdateCommand.SolutionModified, true); 
            return ret;
        }

        private MacroCommand CreateDeleteLayerCommand(EditorCommandSender ecs, DeleteLayerCommand cmd)
        {
            // Builds a macro named after the layer ID. The designer adds its extra commands first
            // and the delete itself is appended last, so it follows them in the macro.
            MacroCommand mc = new MacroCommand("Delete Layer: " + cmd.LayerID.ToString());
            _PageDesigner.CreateAdditionalCommandsForDeleteLayer(cmd, mc);
            mc.Add(cmd);
            return mc;
        }

        #endregion
        #region Initialization related Methods 
        public bool CloseActivePage()
        {
            // Returns true when the page was closed. With unsaved changes, the user is asked: Yes
            // saves under the solution base path and closes, and No closes without saving. Any
            // other answer keeps the page open and returns false. Without a selected page, nothing
            // happens and false is returned.
            bool bretOK = false;
            if (!ApplicationState.Singleton.SelectedPage.IsEmpty())
            {
               
                if (ComponentModelFacade.Singleton.IsPageModified(ApplicationState.Singleton.SelectedPage))
                {
                    DialogResult dr = _UIFacade.AskForSaveActivePage();
                    if (dr == DialogResult.Yes)
                    {
                        ComponentModelFacade.Singleton.SavePage(_GSM.GetSolutionBasePath(), ApplicationState.Singleton.SelectedPage, _UIFacade);
                        InternalClosePage();
                        bretOK = true;
                    }
                    else if (dr == DialogResult.No)
                    {
                        InternalClosePage();
                        bretOK = true;
                    }
                }
                else
                {
                    InternalClosePage();
                    bretOK = true;
                }
            }
            return bretOK;
        }

        private void InternalClosePage()
        {
            // Disposes the active page's view and clears the property, layer and communication
            // views. It then selects the active project in the tree and empties SelectedPage, so
            // CloseActivePage returns false until another page is set.
            DisposePageView(_PageViews.GetActivePageID());
            _CompPropsPresenter.Clear();
            _SolutionPresenter.SelectProject(ComponentModelFacade.Singleton.GetActiveProject());
            ApplicationState.Singleton.SelectedPage = new PPCID();
            _LayerControlPresenter.Clear();
            _CommunicationPresenter.Clear();
        } 


        #endregion


    }
}
