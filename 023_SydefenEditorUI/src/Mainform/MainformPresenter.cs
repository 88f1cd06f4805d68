/*
 * Mediates between the editor's main window and its application controller, component model,
 * settings store and dock layout. The window and other components inject their collaborators
 * through write-only properties, then call Initialize and OnLoadMainForm. After that, menu and
 * toolbar handlers check the current solution state, delegate the actual work to the application
 * controller, and report the outcome back to the window. Results flow back as UIUpdateCommand
 * values raised through the OnUpdateUI event. Program settings are persisted through the
 * EditorConfigSettingsManager singleton and then replayed key by key into UI updates or controller
 * calls. Dispose detaches the handlers this presenter attached to the controller, the settings
 * editor and the updater.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections;
using System.IO;

using System.ServiceModel;
using System.ServiceModel.Channels;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Component;
using Sydefen.Definitions.Paths;
using Sydefen.Resources;

using Sydefen.Utils.Settings;

using Sydefen.ComponentModel.Facade;
using Sydefen.Core;
using Sydefen.DataPackets;

using Sydefen.UI.ProgramSettings;
using Sydefen.UI.Resources;

using Sydefen.Utils;
using Sydefen.Utils.MediaManager;
using Sydefen.Utils.Update;
using Sydefen.Utils.HelpSystem;

using Sydefen.Editor.UI.ApplicationController;
using Sydefen.Component.Communication.Facade;
using Sydefen.Editor.UI.Dialogs;
using Sydefen.Editor.Tools.EditorFileManager;
using Sydefen.Editor.Definitions;
using DevExpress.XtraBars.Docking;
using System.Linq.Expressions;
using DevExpress.XtraBars;
using Sydefen.UI.UpdateForm;
using DevExpress.XtraEditors;
using Sydefen.Editor.UI.ProjectInformation;
using Sydefen.Component.Definitions;
using System.Windows;

namespace Sydefen.Editor.UI.Mainform
{
    public partial class MainformPresenter : IMainformPresenterEditor, IDisposable
    {
        #region Member

        /// <summary>
        /// Raised again to this presenter's own subscribers whenever the controller reports a mouse
        /// move over a page; see MainformPresenter_OnNotifyPageMouseMove.
        /// </summary>
        public event System.Windows.Input.MouseEventHandler OnNotifyPageMouseMove;

        /// <summary>
        /// The main window; queried for dialogs, the dock manager, the bar manager and the main
        /// form, and told about update availability and toggle-button state.
        /// </summary>
        private ISydefenEditorMainApplicationUI _MainUI = null;
        /// <summary>
        /// Set through the UIFacade property; supplies the open and save file dialogs and the
        /// translation dialog.
        /// </summary>
        private IUIFacade _UIFacade = null;
        /// <summary>
        /// Target of nearly all editing commands; must be assigned through AppController before
        /// Initialize or any command handler runs.
        /// </summary>
        private IEditorApplicationController _AppController = null;
        /// <summary>
        /// Shows the settings dialog; OnProgramSettings throws when this is still null.
        /// </summary>
        private IProgramSettingsEditor _ProgramSettingsEditor = null;
        /// <summary>
        /// Supplies the path of the dock-layout XML used by CreateDockPanels, SaveEditorExtraFiles
        /// and GetWindowSettingsConfigFile.
        /// </summary>
        private IEditorFileManager _EditorFileManager = null;

        private EditorProgramArguments _Args = new EditorProgramArguments();

        private ArrayList _LoadedDomains = new ArrayList();

        /// <summary>
        /// Created eagerly, so OnProjectInfo works without any injection.
        /// </summary>
        private ProjectInformationPresenter _ProjInfoPresenter = new ProjectInformationPresenter();

        /// <summary>
        /// Shows the license dialog in ObtainLicense; also created eagerly.
        /// </summary>
        private IProjectLicensePresenter _LicPres = new ProjectLicensePresenter();

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the window; the remaining collaborators arrive later through the setter
        /// properties.
        /// </summary>
        public MainformPresenter(ISydefenEditorMainApplicationUI ui)
        {
            _MainUI = ui;
        }

        #endregion

        #region IMainformPresenter Members

        /// <summary>
        /// Write-only injection point with no null check; ShowTranslatorDialog, ExportComponents,
        /// ImportComponents and ObtainLicense dereference or pass on the stored value.
        /// </summary>
        public IUIFacade UIFacade
        {
            set
            {
                _UIFacade = value;
            }
        }

        /// <summary>
        /// Attaches three controller events as the value is stored, so the controller must be
        /// non-null here; Dispose detaches two of them.
        /// </summary>
        public IEditorApplicationController AppController
        {
            set
            {
                _AppController = value;
                // Keeps the window's toggle buttons in step when a dock panel is shown or hidden
                // from inside the controller.
                _AppController.OnDockPanelVisibilityChanged += new DockPanelVisibilityChangedDelegate(_AppController_OnDockPanelVisibilityChanged);
                _AppController.OnNotifyPageMouseMove += new System.Windows.Input.MouseEventHandler(MainformPresenter_OnNotifyPageMouseMove);
                // A click on a most-recently-used entry loads that solution through
                // OnClickToRecentSolutionFile.
                _AppController.OnBarLinkItemClicked += new RecentBarLinkItemClickedDelegate(OnClickToRecentSolutionFile);
            }
        }

        private void _AppController_OnTriggerSaveEnd()
        {
            UpdateUI(UIUpdateCommand.SOLUTION_SAVING_BEGIN, null);
        }

        private void _AppController_OnTriggerSaveBegin()
        {
            UpdateUI(UIUpdateCommand.SOLUTION_SAVING_END, null);
        }

        /// <summary>
        /// Relays the controller's page mouse-move event to this presenter's own subscribers; when
        /// nobody has subscribed, the event is dropped.
        /// </summary>
        private void MainformPresenter_OnNotifyPageMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.OnNotifyPageMouseMove != null)
            {
                this.OnNotifyPageMouseMove(sender, e);
            }
        }

        /// <summary>
        /// Forwards the panel Guid and its new visibility so the matching toggle button in the
        /// window reflects it.
        /// </summary>
        private void _AppController_OnDockPanelVisibilityChanged(Guid ID, bool Visible)
        {
            _MainUI.UpdateSingleButtonStateForTogglingVisibility(ID, Visible);
        }

        /// <summary>
        /// Points the settings editor at the shared config store before hooking its UI updates, so
        /// the dialog edits the same values this presenter later saves.
        /// </summary>
        public IProgramSettingsEditor ProgramSettingsEditor
        {
            set
            {
                _ProgramSettingsEditor = value;
                _ProgramSettingsEditor.SettingsManager = EditorConfigSettingsManager.Singleton;
                // Settings-editor UI commands are routed through ProgramSettingsEditor_OnUpdateUI
                // into this presenter's OnUpdateUI.
                _ProgramSettingsEditor.OnUpdateUI += new UICommandDelegate(ProgramSettingsEditor_OnUpdateUI);
            }
        }

        public IEditorFileManager EditorFileManager
        {
            set
            {
                _EditorFileManager = value;
            }
        }

        /// <summary>
        /// Each -= builds a new delegate instance; removal still works because delegates compare
        /// equal when they share target and method.
        /// </summary>
        public void Dispose()
        {
            if (_ProgramSettingsEditor != null)
            {
                _ProgramSettingsEditor.OnUpdateUI -= new UICommandDelegate(ProgramSettingsEditor_OnUpdateUI);
                _ProgramSettingsEditor = null;
            }

            if (_AppController != null)
            {
                _AppController.OnNotifyPageMouseMove -= new System.Windows.Input.MouseEventHandler(MainformPresenter_OnNotifyPageMouseMove);
                _AppController.OnBarLinkItemClicked -= new RecentBarLinkItemClickedDelegate(OnClickToRecentSolutionFile);
            }
            // Detaches the updater handler attached at the end of Initialize; removing a handler
            // that was never attached does nothing.
            Updater.OnUpdaterEvent -= new UpdaterEventDelegate(Updater_OnUpdaterDone);

            InternalLogging.Instance.Dispose();
        }

        /// <summary>
        /// Pushes the persisted grid and autosave values to the window once at startup. Subscribers
        /// to OnUpdateUI must already be attached, otherwise these commands are silently dropped.
        /// </summary>
        public void Initialize()
        {
            UpdateUI(UIUpdateCommand.UPDATE_GRIDOPACITY, EditorConfigSettingsManager.Singleton.GetGridOpacity());
            UpdateUI(UIUpdateCommand.UPDATE_GRIDCOLOR, EditorConfigSettingsManager.Singleton.GetGridColor());
            UpdateUI(UIUpdateCommand.UPDATE_SNAP_TO_GRID, EditorConfigSettingsManager.Singleton.GetSnapToGrid());
            UpdateUI(UIUpdateCommand.UPDATE_USE_GRID, EditorConfigSettingsManager.Singleton.GetUseGrid());
            UpdateUI(UIUpdateCommand.UPDATE_GRID_SIZE, EditorConfigSettingsManager.Singleton.GetGridX());
            UpdateUI(UIUpdateCommand.UPDATE_AUTOSAVE, EditorConfigSettingsManager.Singleton.GetAutosave());
            // The stored interval is converted to decimal and placed into a localized format
            // string; the resulting text, not the number, is sent to the window.
            string sAutosaveInterval = String.Format(IDEFrontendRes.AUTOSAVE_MINUTES_ABBREVIATION,
                Convert.ToDecimal(EditorConfigSettingsManager.Singleton.GetAutosaveInterval()));
            UpdateUI(UIUpdateCommand.UPDATE_AUTOSAVE_DURATION, sAutosaveInterval);
            // #CC_IGNORE_START
            _AppController.InitMRFManager(_MainUI.GetParentItemOfRecentUsedProjects(), _MainUI.GetBarManager());
            // #CC_IGNORE_END
            Updater.OnUpdaterEvent += new UpdaterEventDelegate(Updater_OnUpdaterDone);
        }

        /// <summary>
        /// Any updater event other than UPDATE_AVAILABLE clears the window's update indicator, so a
        /// later event can switch an earlier "available" state back off.
        /// </summary>
        private void Updater_OnUpdaterDone(UpdaterEventArgs args)
        {
            bool bUpdateIsAvailable = false;
            if (args.updateEvent == UpdaterEvents.UPDATE_AVAILABLE)
            {
                bUpdateIsAvailable = true;
            }
            _MainUI.SetUpdateAvailable(bUpdateIsAvailable);
        }

        /// <summary>
        /// Each of these grid setters writes the whole config file immediately after changing one
        /// value, so the change survives even without a normal shutdown.
        /// </summary>
        public void SaveSnapToGridState(bool bSnapToGrid)
        {
            EditorConfigSettingsManager.Singleton.SetSnapToGrid(bSnapToGrid);
            EditorConfigSettingsManager.Singleton.SaveConfigValuesToFile();
        }

        public void SaveUseGridState(bool bUseGrid)
        {
            EditorConfigSettingsManager.Singleton.SetUseGrid(bUseGrid);
            EditorConfigSettingsManager.Singleton.SaveConfigValuesToFile();
        }

        public void SaveGridSize(Int32 GridSize)
        {
            EditorConfigSettingsManager.Singleton.SetGridX(GridSize);
            EditorConfigSettingsManager.Singleton.SaveConfigValuesToFile();
        }

        #region Project Management

        /// <summary>
        /// Picks the controller routine that matches the current state; a new solution over an
        /// existing one goes through a separate routine from creating one when none exists. States
        /// not listed leave bCreateMew false, so no UI update follows.
        /// </summary>
        public void OnNewSolution()
        {
            bool bCreateMew = false;

            SolutionState ss = ComponentModelFacade.Singleton.GetSolutionState();
            switch (ss)
            {
                case SolutionState.NO_SOLUTION:
                    {
                        bCreateMew = _AppController.CreateNewSolutionOnNoSolution();
                        break;
                    }
                case SolutionState.NEW_SOLUTION:
                case SolutionState.SOLUTION_LOADED:
                    {
                        bCreateMew = _AppController.CreateNewSolutionOnExistingSolution();
                        break;
                    }
            }

            if (bCreateMew)
            {
                // On success the caption, menu state and page-active flag are updated together so
                // the window reflects the newly created solution.
                UpdateUI(UIUpdateCommand.WINDOW_CAPTION_TEXT, ComponentModelFacade.Singleton.GetSolutionName());
                UpdateUI(UIUpdateCommand.APPLICATION_STATE_CHANGED, MainformMenuState.solutionActive);
                UpdateUI(UIUpdateCommand.PAGE_ACTIVE_STATE_CHANGED, true);
            }
        }

        /// <summary>
        /// Three states map to three controller routines, and each routine decides on its own how
        /// to handle the existing solution. On success only the caption and menu state change; no
        /// page-active update is sent here, unlike OnNewSolution.
        /// </summary>
        public void OnOpenSolution()
        {
            bool bSolutionLoaded = false;

            SolutionState ss = ComponentModelFacade.Singleton.GetSolutionState();
            switch (ss)
            {
                case SolutionState.NO_SOLUTION:
                    {
                        bSolutionLoaded = _AppController.OpenSolutionOnNoSolution();
                        break;
                    }
                case SolutionState.NEW_SOLUTION:
                    {
                        bSolutionLoaded = _AppController.OpenSolutionOnNewSolution();
                        break;
                    }
                case SolutionState.SOLUTION_LOADED:
                    {
                        bSolutionLoaded = _AppController.OpenSolutionOnLoadedSolution();
                        break;
                    }
            }

            if (bSolutionLoaded)
            {
                UpdateUI(UIUpdateCommand.WINDOW_CAPTION_TEXT, ComponentModelFacade.Singleton.GetSolutionName());
                UpdateUI(UIUpdateCommand.APPLICATION_STATE_CHANGED, MainformMenuState.solutionLoaded);
            }
        }

        /// <summary>
        /// The file is checked before any load attempt. A missing path is removed from the
        /// recent-files list and reported to the user, so a stale entry cannot be clicked twice.
        /// </summary>
        public void OnClickToRecentSolutionFile(string sSolutionFile)
        {
            if (System.IO.File.Exists(sSolutionFile))
            {
                try
                {
                    // Sent before loading and paired with SOLUTION_SAVING_END in the finally
                    // block, so the window always receives the closing command even when a load
                    // routine throws.
                    UpdateUI(UIUpdateCommand.SOLUTION_SAVING_BEGIN, null);
                    bool bSolutionLoaded = false;
                    SolutionState ss = ComponentModelFacade.Singleton.GetSolutionState();
                    switch (ss)
                    {
                        case SolutionState.NO_SOLUTION:
                            {
                                // These are the same routines OnOpenSolution uses, but given a
                                // path, so no file dialog is needed.
                                bSolutionLoaded = _AppController.OpenSolutionOnNoSolution(sSolutionFile);
                                break;
                            }
                        case SolutionState.NEW_SOLUTION:
                            {
                                bSolutionLoaded = _AppController.OpenSolutionOnNewSolution(sSolutionFile);
                                break;
                            }
                        case SolutionState.SOLUTION_LOADED:
                            {
                                bSolutionLoaded = _AppController.OpenSolutionOnLoadedSolution(sSolutionFile);
                                break;
                            }
                    }

                    if (bSolutionLoaded)
                    {
                        UpdateUI(UIUpdateCommand.WINDOW_CAPTION_TEXT, ComponentModelFacade.Singleton.GetSolutionName());
                        UpdateUI(UIUpdateCommand.APPLICATION_STATE_CHANGED, MainformMenuState.solutionLoaded);
                    }
                }
                finally
                {
                    UpdateUI(UIUpdateCommand.SOLUTION_SAVING_END, null);
                }
            }
            else
            {
                // Only the recent-files list is touched; the solution currently open stays as it
                // is.
                _AppController.RemoveUnavailableSolutionFromMRFManager(sSolutionFile);
                MsgBoxes.Info(UIElementTitle.SOLUTION_FILE_NOT_FOUND_EXCEPTION_MESSAGE);
            }
        }

        /// <summary>
        /// Saving is skipped entirely when no solution exists. On success false is sent as the
        /// saved-state flag, which the window uses to update its saved-state display.
        /// </summary>
        public void OnSaveSolution()
        {
            bool bSolutionSaved = false;
            SolutionState ss = ComponentModelFacade.Singleton.GetSolutionState();
            switch (ss)
            {
                case SolutionState.NO_SOLUTION:
                    {
                        break;
                    }
                case SolutionState.NEW_SOLUTION:
                case SolutionState.SOLUTION_LOADED:
                    {
                        // The true argument is passed straight to the controller; its meaning lies
                        // in SaveSolution.
                        bSolutionSaved = _AppController.SaveSolution(true);
                        break;
                    }
            }

            if (bSolutionSaved)
            {
                UpdateUI(UIUpdateCommand.SOLUTION_SAVEDSTATE_CHANGED, false);
            }
        }

        /// <summary>
        /// Mirrors OnSaveSolution but lets the controller ask for a new target; a cancelled or
        /// failed save sends nothing.
        /// </summary>
        public void OnSaveSolutionAs()
        {
            bool bSolutionSaved = false;
            SolutionState ss = ComponentModelFacade.Singleton.GetSolutionState();
            switch (ss)
            {
                case SolutionState.NO_SOLUTION:
                    {
                        break;
                    }
                case SolutionState.NEW_SOLUTION:
                case SolutionState.SOLUTION_LOADED:
                    {
                        bSolutionSaved = _AppController.SaveSolutionAs();
                        break;
                    }
            }

            if (bSolutionSaved)
            {
                UpdateUI(UIUpdateCommand.SOLUTION_SAVEDSTATE_CHANGED, false);
            }
        }

        /// <summary>
        /// After a successful close the window returns to the no-solution menu, gets an empty
        /// caption and has its saved-state display reset.
        /// </summary>
        public void OnCloseSolution()
        {
            bool bSolutionClosed = this.CloseSolution();
            if (bSolutionClosed)
            {
                UpdateUI(UIUpdateCommand.APPLICATION_STATE_CHANGED, MainformMenuState.NoSolution);
                UpdateUI(UIUpdateCommand.WINDOW_CAPTION_TEXT, "");
                UpdateUI(UIUpdateCommand.SOLUTION_SAVEDSTATE_RESET, true);
            }

            // Runs a full garbage collection whether or not the close succeeded.
            System.GC.Collect();
        }

        /// <summary>
        /// Returns true when there is nothing to close, including any state not listed. Only when a
        /// solution exists is the controller asked, and its answer can be false, which callers
        /// treat as "keep going with the solution open".
        /// </summary>
        private bool CloseSolution()
        {
            bool bCloseSolution = false;

            SolutionState ss = ComponentModelFacade.Singleton.GetSolutionState();
            switch (ss)
            {
                case SolutionState.NO_SOLUTION:
                    {
                        bCloseSolution = true;
                        break;
                    }
                case SolutionState.NEW_SOLUTION:
                case SolutionState.SOLUTION_LOADED:
                    {
                        bCloseSolution = _AppController.CloseSolution();
                        break;
                    }
                default:
                    {
                        bCloseSolution = true;
                        break;
                    }
            }
            return bCloseSolution;
        }

        /// <summary>
        /// Projects are added only when a solution exists; with no solution nothing happens apart
        /// from the collection below.
        /// </summary>
        public void OnNewProject()
        {
            bool bCreatedNew = false;
            switch (ComponentModelFacade.Singleton.GetSolutionState())
            {
                case SolutionState.NEW_SOLUTION:
                case SolutionState.SOLUTION_LOADED:
                    {
                        bCreatedNew = _AppController.OnNewProject();
                        break;
                    }
            }

            System.GC.Collect();
        }

        #endregion

        #region Page Management

        public void OnNewPage()
        {
            // A fresh PPCID is created for each new page or master page; the menu switches to
            // pageActive only when the controller reports success.
            if (_AppController.OnNewPage(new PPCID()))
            {
                UpdateUI(UIUpdateCommand.APPLICATION_STATE_CHANGED, MainformMenuState.pageActive);
            }
        }

        public void OnNewMasterPage()
        {
            if (_AppController.OnNewMasterPage(new PPCID()))
            {
                UpdateUI(UIUpdateCommand.APPLICATION_STATE_CHANGED, MainformMenuState.pageActive);
            }
        }

        /// <summary>
        /// After the active page closes, the saved-state display is reset and the window is told no
        /// page is active.
        /// </summary>
        public void OnClosePage()
        {
            if (_AppController.CloseActivePage())
            {
                UpdateUI(UIUpdateCommand.SOLUTION_SAVEDSTATE_RESET, true);
                UpdateUI(UIUpdateCommand.PAGE_ACTIVE_STATE_CHANGED, false);
            }
        }

        /// <summary>
        /// Deletion sends only the page-inactive update; unlike OnClosePage it does not reset the
        /// saved-state display.
        /// </summary>
        public void OnDeleteActivePage()
        {
            if ( _AppController.OnDeleteActivePage())
            {
                UpdateUI(UIUpdateCommand.PAGE_ACTIVE_STATE_CHANGED, false);
            }
        }

        /// <summary>
        /// The main form is passed in as the owner of the project-information dialog.
        /// </summary>
        public void OnProjectInfo()
        {
            _ProjInfoPresenter.ShowDialog(_MainUI.GetMainForm());
        }

        #endregion

        public void OnETSExport()
        {

        }

        /// <summary>
        /// An empty result table means nothing was changed, so neither the file nor the UI is
        /// touched. Values are written to the store before ProgramSettingsChanged runs, because
        /// some branches there read back from the store instead of using the passed value.
        /// </summary>
        public void OnProgramSettings()
        {
            if (_ProgramSettingsEditor != null)
            {
                Hashtable htResult = _ProgramSettingsEditor.EditProgramSettings();
                if (htResult.Count > 0)
                {
                    EditorConfigSettingsManager.Singleton.SetConfigValues(htResult);
                    EditorConfigSettingsManager.Singleton.SaveConfigValuesToFile();
                    ProgramSettingsChanged(htResult);
                }
            }
            else
            {
                throw new NullReferenceException("Member ProgramSettingsEditor is null");
            }
        }

        /// <summary>
        /// Each key is applied on its own; an exception is logged with the key and the loop carries
        /// on, so one bad value does not block the rest. Hashtable enumeration order is
        /// unspecified, so no key may depend on another being applied first.
        /// </summary>
        public void ProgramSettingsChanged(Hashtable htValues)
        {
            foreach (string sKey in htValues.Keys)
            {
                try
                {
                    TriggerProgramSettingsValue(sKey, htValues[sKey]);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(String.Format("Trigger program setting {0}, {1}", sKey, ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Grid and undo keys are handled here directly. Any other key goes to the controller
        /// first, and a few autosave keys then also refresh the window.
        /// </summary>
        private void TriggerProgramSettingsValue(string sKey, object param1)
        {
            switch (sKey)
            {
                case "Common/UndoRedo/Activate":
                    // param1 is converted to bool. A value Convert.ToBoolean cannot handle throws,
                    // and ProgramSettingsChanged logs that exception.
                    EditorCommandFacade.Singleton.ActivateUndo = Convert.ToBoolean(param1);
                    break;
                case "PageDesigner/Grid/Opacity":
                    UpdateUI(UIUpdateCommand.UPDATE_GRIDOPACITY, param1);
                    break;
                case "PageDesigner/Grid/GridColor":
                    UpdateUI(UIUpdateCommand.UPDATE_GRIDCOLOR, param1);
                    break;
                case "PageDesigner/Grid/UseGrid":
                    UpdateUI(UIUpdateCommand.UPDATE_USE_GRID, param1);
                    break;
                case "PageDesigner/Grid/SnapToGrid":
                    UpdateUI(UIUpdateCommand.UPDATE_SNAP_TO_GRID, param1);
                    break;
                case "PageDesigner/Grid/GridSpacingX":
                    UpdateUI(UIUpdateCommand.UPDATE_GRID_SIZE, param1);
                    break;
                // The skin key is accepted and ignored here, so it never reaches the controller.
                case "UserInterface/SkinName":
                    break;
                default:
                    // The controller sees every key not matched above, including the autosave keys
                    // handled just after.
                    _AppController.TriggerProgramSettingsValue(sKey, param1);
                    if (sKey == "Common/AutoSave/SilentSaving")
                    {
                        UpdateUI(UIUpdateCommand.UPDATE_AUTOSAVE_SILENT, param1);
                    }

                    else if (sKey == "Common/AutoSave/Active")
                    {
                        // Reads the value back from the config store, which OnProgramSettings has
                        // already updated, rather than using param1.
                        UpdateUI(UIUpdateCommand.UPDATE_AUTOSAVE, EditorConfigSettingsManager.Singleton.GetAutosave());
                    }

                    else if (sKey == "Common/AutoSave/Interval")
                    {
                        // Formatted exactly as in Initialize so the label shows the same text
                        // after a change as at startup.
                        string sAutosaveInterval = String.Format(IDEFrontendRes.AUTOSAVE_MINUTES_ABBREVIATION,
                            Convert.ToDecimal(EditorConfigSettingsManager.Singleton.GetAutosaveInterval()));
                        UpdateUI(UIUpdateCommand.UPDATE_AUTOSAVE_DURATION, sAutosaveInterval);
                    }
                    break;
            }
        }

        public void OnStartRuntime()
        {
        }

        #endregion

        #region IUIPresenter Members

        public event UICommandDelegate OnUpdateUI;

        /// <summary>
        /// Central outlet for every window update; with no subscriber the command is dropped
        /// without error.
        /// </summary>
        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
            if (OnUpdateUI != null)
            {
                OnUpdateUI(uuc, Value);
            }
        }

        /// <summary>
        /// Lets the settings editor drive the window through the same event as this presenter.
        /// </summary>
        private void ProgramSettingsEditor_OnUpdateUI(UIUpdateCommand uuc, object Value)
        {
            UpdateUI(uuc, Value);
        }

        /// <summary>
        /// Clears the caption and builds the dock layout in normal mode: defaults first, then any
        /// saved XML layout on top.
        /// </summary>
        public void OnLoadMainForm()
        {
            UpdateUI(UIUpdateCommand.WINDOW_CAPTION_TEXT, "");
            CreateDockPanels(_MainUI.GetDockManager(), false);
        }

        /// <summary>
        /// ForceDefaultLayout restores the registry snapshot that CreateDefaultDockPanelLayout
        /// writes, so that snapshot exists only once the normal path has run at least once. The
        /// normal path builds the default panels, overlays the saved XML layout if present, then
        /// reconnects controller windows and attaches visibility handlers.
        /// </summary>
        public void CreateDockPanels(DockManager dm, bool ForceDefaultLayout)
        {
            string sWindowSettingFile = _EditorFileManager.GetWindowSettingsConfigFile();
            if (ForceDefaultLayout)
            {
                // BeginUpdate/EndUpdate batch the layout change into one redraw, and the finally
                // block ends the update even if the restore throws.
                dm.BeginUpdate();
                try
                {
                    dm.RestoreLayoutFromRegistry(@"Software\Alexander Cyvelix GmbH\EisBär SCADA 3.0\DefaultSettings\");
                }
                finally
                {
                    dm.EndUpdate();
                }
            }
            else
            {
                dm.BeginUpdate();
                // Defaults are created before the XML restore so every panel ID exists; the XML
                // layout then rearranges those panels.
                CreateDefaultDockPanelLayout(dm);
                if (System.IO.File.Exists(sWindowSettingFile))
                {
                    try
                    {
                        // A damaged or incompatible layout file is logged as a warning and the
                        // default layout stays in place.
                        dm.RestoreFromXml(sWindowSettingFile);
                    }
                    catch (System.Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                }
                // Runs after the restore so controller content is placed into the panels in their
                // final arrangement.
                _AppController.ReconnectWindowsToPanels(dm);
                foreach (DockPanel dp in dm.Panels)
                {
                    // The loop covers every panel known to the manager at this point, so
                    // visibility changes reach the controller, which raises
                    // OnDockPanelVisibilityChanged back to the window's buttons.
                    dp.VisibilityChanged += new VisibilityChangedEventHandler(_AppController.DockPanels_VisibilityChanged);
                }
                dm.EndUpdate();
            }
        }

        /// <summary>
        /// Builds seven panels with fixed Guids. The properties panel sits on the right at 280
        /// wide, with the data-point list as tab 1 and the layer control docked to it. On the left,
        /// at 190 wide, are the components panel, the project tree as tab 1 and a hidden translator
        /// dictionary as tab 2. The communication panel sits at the bottom, 300 high.
        /// </summary>
        private void CreateDefaultDockPanelLayout(DockManager dockManager)
        {
            // #COM_IGNORE_START
            DockPanel ComponentPropertyDockPanel = dockManager.AddPanel(DockingStyle.Right);
            ComponentPropertyDockPanel.Visibility = DockVisibility.Visible;
            // The Guid is the key used by ToggleDockPanelVisibility and by the saved XML layout to
            // find this panel again.
            ComponentPropertyDockPanel.ID = UIDefinitions.COMPONENT_PROPERTIES_WINDOW_GUID;
            ComponentPropertyDockPanel.Text = UIElementTitle.COMPONENT_PROPERTIES_WINDOW_TITLE;
            ComponentPropertyDockPanel.Size = new System.Drawing.Size(280, 200);

            DockPanel LayerControlDockPanel = dockManager.AddPanel(DockingStyle.Bottom);
            LayerControlDockPanel.Visibility = DockVisibility.Visible;
            LayerControlDockPanel.ID = UIDefinitions.LAYER_CONTROL_WINDOW_GUID;
            LayerControlDockPanel.Text = UIElementTitle.LAYER_CONTROL_WINDOW_TITLE;
            LayerControlDockPanel.DockTo(ComponentPropertyDockPanel);


            DockPanel DataPointListDockPanel = dockManager.AddPanel(DockingStyle.Right);
            DataPointListDockPanel.Visibility = DockVisibility.Visible;
            DataPointListDockPanel.ID = UIDefinitions.DATAPOINTLIST_WINDOW_GUID;
            DataPointListDockPanel.Text = UIElementTitle.DATAPOINTLIST_WINDOW_TITLE;
            DataPointListDockPanel.DockAsTab(ComponentPropertyDockPanel, 1);

            DockPanel ComponentDockPanel = dockManager.AddPanel(DockingStyle.Left);
            ComponentDockPanel.Visibility = DockVisibility.Visible;
            ComponentDockPanel.ID = UIDefinitions.COMPONENTS_WINDOW_GUID;
            ComponentDockPanel.Text = UIElementTitle.COMPONENTS_WINDOW_TITLE;
            ComponentDockPanel.Size = new System.Drawing.Size(190, 200);

            DockPanel SolutionTreeDockPanel = dockManager.AddPanel(DockingStyle.Left);
            SolutionTreeDockPanel.Visibility = DockVisibility.Visible;
            SolutionTreeDockPanel.ID = UIDefinitions.PROJECT_WINDOW_GUID;
            SolutionTreeDockPanel.Text = UIElementTitle.PROJECT_WINDOW_TITLE;
            SolutionTreeDockPanel.DockAsTab(ComponentDockPanel, 1);

            DockPanel TranslatorDictionaryControlDockPanel = dockManager.AddPanel(DockingStyle.Left);
            TranslatorDictionaryControlDockPanel.Visibility = DockVisibility.Visible;
            TranslatorDictionaryControlDockPanel.ID = UIDefinitions.TRANSLATORDICITONARY_CONTROL_WINDOW_GUID;
            TranslatorDictionaryControlDockPanel.Text = UIElementTitle.TRANSLATORDICTIONARY_CONTROL_WINDOW_TITLE;
            TranslatorDictionaryControlDockPanel.DockAsTab(ComponentDockPanel, 2);
            // Created and tabbed but hidden, so it keeps its slot in the layout without showing at
            // startup.
            TranslatorDictionaryControlDockPanel.Visible = false;

            DockPanel CommunicationDockPanel = dockManager.AddPanel(DockingStyle.Bottom);
            CommunicationDockPanel.Visibility = DockVisibility.Visible;
            CommunicationDockPanel.ID = UIDefinitions.COMMUNICATION_WINDOW_GUID;
            CommunicationDockPanel.Text = UIElementTitle.COMMUNICATION_WINDOW_TITLE;
            CommunicationDockPanel.Size = new System.Drawing.Size(200, 300);

            // The components panel is made active, and the default arrangement is stored in the
            // registry before any saved XML is applied, so restoring defaults later returns to
            // exactly this layout.
            dockManager.ActivePanel = dockManager.Panels[UIDefinitions.COMPONENTS_WINDOW_GUID];
            dockManager.SaveToRegistry(@"Software\Alexander Cyvelix GmbH\EisBär SCADA 3.0\DefaultSettings\");

            // #COM_IGNORE_END
        }
        #endregion

        /// <summary>
        /// Restores only the registry snapshot; the controller windows are not reconnected and no
        /// visibility handlers are attached on this path.
        /// </summary>
        public void OnRestoreMainFormDefaultSettings()
        {
            CreateDockPanels(_MainUI.GetDockManager(), true);
        }

        #region Main Form Worker

        /// <summary>
        /// Failures are logged rather than thrown so closing the main form continues even when the
        /// layout cannot be saved.
        /// </summary>
        private void SaveEditorExtraFiles()
        {
            try
            {
                string sWindowSettingFile = _EditorFileManager.GetWindowSettingsConfigFile();
                _MainUI.SaveEditorWindowSettings(sWindowSettingFile);
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error("SaveEditorExtraFiles: " + ex.ToString());
            }
        }

        /// <summary>
        /// The window layout is saved first, before the solution is asked to close, so it is
        /// written even if the close is then refused. Only when the close succeeds is the
        /// controller uninitialized; the result is returned to the caller either way.
        /// </summary>
        public bool OnCloseMainForm()
        {
            bool bResult = true;

            SimpleTrace.Verbose("MainForm_Closing started");
            SaveEditorExtraFiles();

            bResult = this.CloseSolution();

            if (bResult)
            {
                _AppController.Uninitialize();
            }

           return bResult;
        }

        #endregion

        #region Edit

        /// <summary>
        /// The edit commands are passed straight to the controller without checking the solution
        /// state.
        /// </summary>
        public void OnEditCopy()
        {
            _AppController.OnEditCopy();
        }

        public void OnEditCut()
        {
            _AppController.OnEditCut();
        }

        public void OnEditPaste()
        {
            _AppController.OnEditPaste();
        }

        public void OnEditRedo()
        {
            _AppController.OnEditRedo();
        }

        public void OnEditUndo()
        {
            _AppController.OnEditUndo();
        }

        public void OnDeselectAll()
        {
            _AppController.OnDeselectAll();
        }

        public void OnSelectAll()
        {
            // false is passed as the controller's argument for select-all.
            _AppController.OnSelectAll(false);
        }
        #endregion

        #region Help

        /// <summary>
        /// The help file is chosen by the current thread's UI culture LCID; the ctrl argument is
        /// not consulted.
        /// </summary>
        public void OnHelp(Control ctrl)
        {
            HelpSystemUtils.Singleton.ShowHelpFile(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID);
        }

        /// <summary>
        /// using disposes the modal form once it closes, and a full garbage collection follows.
        /// </summary>
        public void OnAbout()
        {
            using (About frmAbout = new About())
            {
                frmAbout.ShowDialog();
            }
            GC.Collect();
        }

        public void OnUpdate()
        {
            using (Sydefen.UI.UpdateForm.Update frmUpdate = new Sydefen.UI.UpdateForm.Update())
            {
                frmUpdate.ShowDialog();
            }
            GC.Collect();
        }

        #endregion

        /// <summary>
        /// When the inner exception is a UserMessageException, the outer message is shown as a
        /// plain error box and traced. Any other exception goes to the detailed exception dialog.
        /// </summary>
        public void ShowException(Exception ex)
        {
            if (ex.InnerException is UserMessageException)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.Message);
            }
            else
            {
                Sydefen.Utils.ExceptionDialogExt.ExceptionDialog.Show(ex);
            }
        }

        #region LoadSave

        /// <summary>
        /// Looks for MainFormSettings.xml under the program data path and restores the window from
        /// it; when the file is missing the window keeps its current settings.
        /// </summary>
        public void LoadRegistry(bool forceDefaults)
        {
            string configFile = Sydefen.Definitions.Paths.PathDef.ProgramDataPath + @"\MainFormSettings.xml";
            if (System.IO.File.Exists(configFile))
            {
                _MainUI.RestoreFromXml(configFile);
            }
        }

        /// <summary>
        /// Simulation mode is switched only while a solution exists.
        /// </summary>
        public void OnActivate(bool bActivate)
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnActivateSimulationMode(bActivate);
            }
        }

        #endregion

        #region Print
        public void OnPrintPreview()
        {
            // ShowDialog is modal, so InvalidatePreview runs after the preview window has closed.
            _MainUI.GetPrintPreviewDialog().ShowDialog();
            _MainUI.GetPrintPreviewDialog().PrintPreviewControl.InvalidatePreview();
        }

        public void OnPrint()
        {
            // Printing starts only when the print dialog is confirmed.
            if (_MainUI.GetPrintDialog().ShowDialog() == DialogResult.OK)
            {
                _MainUI.GetPrintDocument().Print();
            }
        }

        /// <summary>
        /// Margins are rescaled after the dialog is confirmed with OK. Math.Round is applied before the int cast,
        /// so for example a margin of 100 becomes 256 and 39 becomes 100 (99.84 rounded).
        /// </summary>
        public void OnPageSetup()
        {
            // The print document is attached before the dialog opens, so the dialog edits that
            // document's default page settings in place.
            _MainUI.GetPageSetupDialog().Document = _MainUI.GetPrintDocument();
            if (_MainUI.GetPageSetupDialog().ShowDialog() != DialogResult.OK)
            {
                return;
            }
            //Die Einstellungen unter Windows7 und UFRII-Drucker (86.6mm pro inch) rechnen wir aus.
            _MainUI.GetPrintDocument().DefaultPageSettings.Margins.Left = (int)Math.Round(_MainUI.GetPrintDocument().DefaultPageSettings.Margins.Left * (2.56));
            _MainUI.GetPrintDocument().DefaultPageSettings.Margins.Top = (int)Math.Round(_MainUI.GetPrintDocument().DefaultPageSettings.Margins.Top * (2.56));
            _MainUI.GetPrintDocument().DefaultPageSettings.Margins.Right = (int)Math.Round(_MainUI.GetPrintDocument().DefaultPageSettings.Margins.Right * (2.56)); ;
            _MainUI.GetPrintDocument().DefaultPageSettings.Margins.Bottom = (int)Math.Round(_MainUI.GetPrintDocument().DefaultPageSettings.Margins.Bottom * (2.56));
        }
        #endregion

        public string GetWindowSettingsConfigFile()
        {
            return _EditorFileManager.GetWindowSettingsConfigFile();
        }

        /// <summary>
        /// Zoom is ignored while no solution exists.
        /// </summary>
        public void Zoom(int nValue)
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnZoom(nValue);
            }
        }

        /// <summary>
        /// Returns 100 without consulting the controller when no solution exists; otherwise returns
        /// whatever value the controller computes for the given view size.
        /// </summary>
        public int FitPageToView(System.Windows.Size ViewSize)
        {
            int iResult = 100;

            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                iResult = _AppController.OnFitPageToView(ViewSize);
            }
            return iResult;
        }

        public void ToggleDockPanelVisibility(Guid ID, bool Visible)
        {
            // Looks the panel up by Guid; an ID with no matching panel fails at the indexer.
            _MainUI.GetDockManager().Panels[ID].Visible = Visible;
        }

        /// <summary>
        /// Arrangement commands like this one are ignored while no solution exists; otherwise they
        /// go straight to the controller.
        /// </summary>
        public void OnBringToFront()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnBringToFront();
            }
        }

        public void OnSendToBack()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnSendToBack();
            }
        }

        public void OnOneBackward()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnOneBackward();
            }
        }

        public void OnOneForward()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnOneForward();
            }
        }

        public void OnRotate90Left()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnRotate90Left();
            }
        }

        public void OnRotate90Right()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnRotate90Right();
            }
        }

        public void OnFlipHorizontal()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnFlipHorizontal();
            }
        }

        public void OnFlipVertical()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnFlipVertical();
            }
        }

        /// <summary>
        /// No state check here; the controller decides whether the command applies.
        /// </summary>
        public void OnCreateAllComponents()
        {
            _AppController.OnCreateAllComponents();
        }

        public void OnImagesImport()
        {
            _AppController.ImagesImport();
        }

        /// <summary>
        /// The net id is passed through unchanged.
        /// </summary>
        public void OnGetNetInfo(uint NetId)
        {
            _AppController.GetNetInfo(NetId);
        }

        public void OnCheckSPsInSameNet()
        {
            _AppController.CheckSPsInSameNet();
        }

        //for SnapToGridModifer...
        public void ActivateSnapToGrid(bool ActivateSnapToGrid)
        {
            // Forwards the flag to the controller only; SaveSnapToGridState is the method that
            // persists it.
            _AppController.ActivateSnapToGrid(ActivateSnapToGrid);
        }

        public void OnAlignLeft()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignLeft();
            }
        }

        public void OnAlignHorizontalCenter()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignHorizontalCenter();
            }
        }

        public void OnAlignTop()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignTop();
            }
        }

        public void OnAlignVerticalCenter()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignVerticalCenter();
            }
        }

        public void OnAlignBottom()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignBottom();
            }
        }

        public void OnAlignRight()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignRight();
            }
        }

        public void OnIncreaseVerticalSpacing()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnIncreaseVerticalSpacing();
            }
        }

        public void OnReduceVerticalSpacing()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnReduceVerticalSpacing();
            }
        }

        public void OnSetEvenVerticalSpacing()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnSetEvenVerticalSpacing();
            }
        }

        public void OnIncreaseHorizontalSpacing()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnIncreaseHorizontalSpacing();
            }
        }

        public void OnReduceHorizontalSpacing()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnReduceHorizontalSpacing();
            }
        }

        public void OnSetEvenHorizontalSpacing()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnSetEvenHorizontalSpacing();
            }
        }
        public void OnCreateContainerComponents()
        {
            _AppController.OnCreateContainerComponents();
        }

        public void OnCopynPasteTest()
        {
            _AppController.OnCopynPasteTest();
        }

        #region "Media Manager"

        /// <summary>
        /// Hands out the component model's shared media manager rather than a copy owned by this
        /// presenter.
        /// </summary>
        public GlobalMediaManager GetGlobalMediaManager()
        {
            return ComponentModelFacade.Singleton.GlobalMediaManager;
        }

        #endregion

        #region IMainformPresenter Members


        public void ShowTranslatorDialog()
        {
            this._UIFacade.ShowTranslationDialog();
        }

        /// <summary>
        /// Pass-through to the controller's own measurement routine.
        /// </summary>
        public void MeasureControlCreation()
        {
            _AppController.MeasureControlCreation();
        }

        public void SetGridX(Int32 GridSize)
        {
            // Changes the controller's grid only; SaveGridSize is the method that writes the value
            // to the config file.
            _AppController.SetGridX(GridSize);
        }

        #endregion

        #region "User Management"
        public void ConfigureUserManagement()
        {
            _AppController.ConfigureUserManagement();
            
        }
        #endregion

        public void ObtainLicense()
        {
            // The solution base path from the config store and the UI facade are passed to the
            // license dialog. The license labels are refreshed right after it closes, whatever the
            // user did.
            _LicPres.ShowLicenseDialog(_MainUI.GetMainForm(), EditorConfigSettingsManager.Singleton.GetSolutionBasePath(), _UIFacade);
            UpdateLicenseType();
        }

        /// <summary>
        /// Sends two window updates: the current license type, then the needed type with its
        /// localized prefix.
        /// </summary>
        private void UpdateLicenseType()
        {
            string sLicenseType = GetLicenseType();
            UpdateUI(UIUpdateCommand.UPDATE_LICENSE_INFORMATION, sLicenseType);
            string sNeededLicenseType = this.GetNeededLicenseType();
            UpdateUI(UIUpdateCommand.UPDATE_NEEDED_LICENSE_INFORMATION, sNeededLicenseType);
        }

        public string GetLicenseType()
        {
            return ComponentModelFacade.Singleton.GetLicenseType();
        }

        public string GetNeededLicenseType()
        {
            // The localized prefix is concatenated directly in front of the type returned by the
            // component model.
            return IDEFrontendRes.NEEDED_LICENSE_TYPE + ComponentModelFacade.Singleton.GetNeededLicenseType();
        }

        public void OutputProjectImages()
        {
            // Both calls act on the currently active project.
            ComponentModelFacade.Singleton.OutputProjectImages(ComponentModelFacade.Singleton.GetActiveProject());
        }

        public void CreateComponentList()
        {
            ComponentModelFacade.Singleton.CreateComponentList(ComponentModelFacade.Singleton.GetActiveProject());
        }

        public void TriggerAutosave(ComponentModel.ComponentModelDef.AutosaveAction aa, bool AskAgain)
        {
            // Both arguments are passed to the component model unchanged.
            ComponentModelFacade.Singleton.TriggerAutosave(aa, AskAgain);
        }

        public void CheckSolutionSemantics()
        {
            Sydefen.Editor.UI.SemanticModifier.SemanticModifierForm SemaForm = new SemanticModifier.SemanticModifierForm();
            // Opened as a modal dialog with no owner passed in.
            SemaForm.ShowDialog();
        }

        #region "Import/Export Components"
        public void ExportComponents()
        {
            string sFileName = string.Empty;
            // sFileName starts empty and is filled by the dialog through ref; the controller is
            // called only when the dialog returns OK.
            if (DialogResult.OK == this._UIFacade.GetSaveFile( UIElementTitle.EXPORT_COMPONENTS_TITLE, Sydefen.Resources.FileFilter.IMPORT_COMPONENTS_FILTER, ref sFileName))
            {
                _AppController.ExportComponents(sFileName);
            }
        }

        public void ImportComponents()
        {
            string sFileName = string.Empty;
            // Uses the same file filter as export, so exported files can be picked again here.
            if (DialogResult.OK == this._UIFacade.GetOpenFile(UIElementTitle.IMPORT_COMPONENTS_TITLE, Sydefen.Resources.FileFilter.IMPORT_COMPONENTS_FILTER, ref sFileName))
            {
                _AppController.ImportComponents(sFileName);
            }
        }

        public void CleanSolution()
        {

        }
        #endregion

        #region "Web Communication"

        public void UploadToServer()
        {
            // The upload is carried out entirely by the controller; this presenter sends no UI
            // update afterwards.
            _AppController.UploadSolution();
        }

        public void DownloadFromServer()
        {
            _AppController.DownloadSolution();
        }
        #endregion

        public void StartSydefenWebSupport()
        {
            // Pass-through to the controller.
            _AppController.StartSydefenWebSupport();
        }

        #region IMainformPresenter Members


        /// <summary>
        /// Like the other align commands, these four are ignored while no solution exists.
        /// </summary>
        public void OnAlignLeftMost()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignLeftMost();
            }
        }

        public void OnAlignTopMost()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignTopMost();
            }
        }

        public void OnAlignRightMost()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignRightMost();
            }
        }

        public void OnAlignBottomMost()
        {
            if (ComponentModelFacade.Singleton.GetSolutionState() != SolutionState.NO_SOLUTION)
            {
                _AppController.OnAlignBottomMost();
            }
        }
        #endregion
    }
}
