/*
 * Sets which ribbon commands of the editor's main form are enabled and visible, saves and restores
 * the dock window layout, and hands ribbon clicks and form lifecycle events to `_Presenter`.
 * `UpdateMenus` picks one per-state method that sets each listed button directly. Groups of
 * buttons are switched through two helpers that walk the groups' item links. Simulation mode is a
 * separate switch: the simulation button's Down state drives the presenter, the tool dock, the
 * menus and the page container in a fixed order. Most handlers trace any exception and then show
 * its message, so errors never leave a handler.
 */
#region usings

using System;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.Dialogs;
using Sydefen.Editor.UI.UserControls;
using Sydefen.Editor.WpfControls.Dialogs;
using Sydefen.Editor.WpfControls.MainForm;
using Sydefen.Resources;
using Sydefen.UI.Config;
using Sydefen.Utils;
using Sydefen.Utils.FileFunctions;
using Sydefen.Utils.Projects;
using Sydefen.Utils.Settings;
using Sydefen.Utils.Translations;
using Sydefen.WcfService.ServiceContracts.Facade;
using System.ComponentModel;
using System.ServiceModel.Discovery;
using System.Windows;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

#endregion

namespace Sydefen.Editor.UI.Mainform
{
    public partial class MainFormRibbon : DevExpress.XtraBars.Ribbon.RibbonForm, ISydefenEditorMainApplicationUI
    {
        #region Funktionen für Menüsteuerung

        /// <summary>
        /// Hands off to one method per menu state. A value outside the four cases changes nothing.
        /// `NewPage` maps to a method with an empty body, so it also leaves every item as it was.
        /// </summary>
        private void UpdateMenus(MainformMenuState ps)
        {
            switch (ps)
            {
                case MainformMenuState.Init:
                    UpdateMenusNoProject();
                    break;

                case MainformMenuState.NewProject:
                    UpdateMenusNewProject();
                    break;

                case MainformMenuState.NewPage:
                    UpdateMenusNewPage();
                    break;

                case MainformMenuState.LoadedProject:
                    UpdateMenusLoadedProject();
                    break;
            }
        }
        /// <summary>
        /// Switches as one block the three clipboard buttons, the ten arrange groups, four
        /// project/licence page groups, and the remove-page and simulation buttons. This lets page
        /// editing be turned on or off without touching the file commands.
        /// </summary>
        private void EnablePageEditingMenus(bool bEnable)
        {
            bbEditPaste.Enabled = bEnable;

            bbEditCopy.Enabled = bEnable;

            bbEditCut.Enabled = bEnable;

            ToggleContentOfBarButtonGroup(bbgStartArrange1, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange2, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange3, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange4, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange5, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange6, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange7, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange8, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange9, bEnable);
            ToggleContentOfBarButtonGroup(bbgStartArrange10, bEnable);
            ToggleContentOfRibbonPageGroup(rpgProjectSelection, bEnable);
            ToggleContentOfRibbonPageGroup(rpgProjectTesting, bEnable);
            ToggleContentOfRibbonPageGroup(rpgStartLicence, bEnable);
            ToggleContentOfRibbonPageGroup(rpgProjectLicense, bEnable);
            bbiStartRemovePage.Enabled = bEnable;
            bbiStartSimulation.Enabled = bEnable;
        }
        /// <summary>
        /// Ribbon state with no project open. Of the items set here, only file new, new solution,
        /// open, new project, program settings and exit stay enabled. Items not listed here, such
        /// as undo and redo, keep whatever state they had.
        /// </summary>
        private void UpdateMenusNoProject()
        {
            bbiFileNew.Enabled = true;

            bbiNewSolution.Enabled = true;

            bbiCloseSolution.Enabled = false;

            bbiClose.Enabled = false;

            bbiFileNewPage.Enabled = false;

            bbiFileNewMasterPage.Enabled = false;

            bsiFileAdd.Enabled = false;

            bbiFileOpen.Enabled = true;

            bbiSaveSolution.Enabled = false;

            bbiFileSaveAs.Enabled = false;

            bbiFileLoadProjectFromServer.Enabled = false;

            bbiDEeployProjectOnServer.Enabled = false;

            bbiFileExportProject.Enabled = false;

            bbiFileImportProject.Enabled = false;

            bbiFilePrinter.Enabled = false;

            bbiProgramSettings.Enabled = true;

            bbiFileExitApplication.Enabled = true;

            bbiStartNewProject.Enabled = true;

            bbiStartSaveAs.Enabled = false;

            bbEditPaste.Enabled = false;

            bbEditCut.Enabled = false;

            bbEditCopy.Enabled = false;

            bbiProjectAddNewPage.Enabled = false;

            bbiProjectRemovePage.Enabled = false;

            bbiExportComponents.Enabled = false;

            bbiImportComponents.Enabled = false;

            bbiSelectAll.Enabled = false;

            bbiDeselectAll.Enabled = false;

            bbiStartTestingLoadInClient.Enabled = false;

            bbiStartSimulation.Enabled = false;

            bbiStartAddPage.Enabled = false;

            bbiStartRemovePage.Enabled = false;
            bbiFileLoadBackup.Enabled = false;
            bbiProjectStyleStyleDesigner.Enabled = false;
            bbiGetNetInfo.Enabled = false;

            // The helpers change the Enabled flag of each linked item, not of the group itself. So
            // the groups are emptied of usable commands while they stay on the ribbon.
            ToggleContentOfBarButtonGroup(bbgStartArrange1, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange2, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange3, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange4, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange5, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange6, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange7, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange8, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange9, false);
            ToggleContentOfBarButtonGroup(bbgStartArrange10, false);
            ToggleContentOfRibbonPageGroup(rpgProjectPages, false);
            ToggleContentOfRibbonPageGroup(rpgProjectSelection, false);
            ToggleContentOfRibbonPageGroup(rpgProjectTesting, false);
            ToggleContentOfRibbonPageGroup(rpgStartLicence, false);
            ToggleContentOfRibbonPageGroup(rpgProjectLicense, false);

            // Hides the hosted client area and the standalone tool dock. `ClientAreaHost` must
            // already hold a child here, or this line throws a `NullReferenceException` before the
            // remaining items are set.
            ClientAreaHost.Child.Visibility = Visibility.Hidden;
            standaloneBarDockControl1.Visible = false;
            bbiConfigureUserManagement.Enabled = false;
            bbiStartProjectInformation.Enabled = false;
            bbiLicenseInfo.Enabled = false;
            // While no project is loaded, the licence button shows the needed licence type from
            // the resources, and the soft-licence button is removed from view rather than
            // disabled. `UpdateMenusNewProject` and `UpdateMenusLoadedProject` leave this caption
            // and that visibility unchanged.
            bbiLicenseInfo.Caption = IDEFrontendRes.NEEDED_LICENSE_TYPE;
            bbiSoftLicense.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            bbiUpload.Enabled = false;
        }
        /// <summary>
        /// Applies one inverted flag across the ribbon. True (simulation running) disables the
        /// arrange groups, most page groups, undo/redo, new, save, open and add page; false enables
        /// them all again. Leaving simulation does not restore the earlier per-state values, so
        /// every listed item ends up enabled. The simulation button is set enabled in both cases,
        /// so it stays usable as the toggle.
        /// </summary>
        private void UpdateMenuSimulation(bool bSimulationActive)
        {
            ToggleContentOfBarButtonGroup(bbgStartArrange1, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange2, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange3, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange4, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange5, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange6, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange7, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange8, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange9, !bSimulationActive);
            ToggleContentOfBarButtonGroup(bbgStartArrange10, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgProjectPages, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgProjectSelection, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgStartLicence, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgProjectLicense, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgUserManagement, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgViewWindows, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgHelpHelp, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgProjectTesting, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgUITranslator, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgViewRestoreDefaultSettings, !bSimulationActive);
            ToggleContentOfRibbonPageGroup(rpgStartClipboard, !bSimulationActive);
            bbiTitleUndo.Enabled = !bSimulationActive;
            bbiTitleRedo.Enabled = !bSimulationActive;
            bbiFileNew.Enabled = !bSimulationActive;
            bbiSaveSolution.Enabled = !bSimulationActive;
            bbiFileOpen.Enabled = !bSimulationActive;
            bbiStartAddPage.Enabled = !bSimulationActive;
            bbiStartSimulation.Enabled = true;

            // During simulation the ribbon's application button is removed, and with it the menu
            // that button opens. Leaving simulation shows it again.
            if (bSimulationActive)
            {
                ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            }
            else
            {
                ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.True;
            }
        }
        private void UpdateMenusNewPage()
        {
        }
        /// <summary>
        /// Ribbon state for a freshly created project. File, save, page, selection and testing
        /// commands are enabled. Server load/deploy, export/import, print, backup, style designer,
        /// the add submenu and upload stay disabled.
        /// </summary>
        private void UpdateMenusNewProject()
        {
            bbiFileNew.Enabled = true;
            bbiFileNewPage.Enabled = true;
            bbiFileNewMasterPage.Enabled = true;
            bsiFileAdd.Enabled = false;
            bbiFileOpen.Enabled = true;
            bbiCloseSolution.Enabled = true;
            bbiClose.Enabled = true;
            bbiSaveSolution.Enabled = true;
            bbiFileSaveAs.Enabled = true;
            bbiFileLoadProjectFromServer.Enabled = false;
            bbiDEeployProjectOnServer.Enabled = false;
            bbiFileExportProject.Enabled = false;
            bbiFileImportProject.Enabled = false;
            bbiFilePrinter.Enabled = false;
            bbiProgramSettings.Enabled = true;
            bbiFileExitApplication.Enabled = true;
            bbiStartNewProject.Enabled = true;
            bbiStartSaveAs.Enabled = true;
            bbEditCut.Enabled = true;
            bbiProjectAddNewPage.Enabled = true;
            bbiProjectRemovePage.Enabled = true;
            bbiExportComponents.Enabled = true;
            bbiImportComponents.Enabled = true;
            bbiSelectAll.Enabled = true;
            bbiDeselectAll.Enabled = true;
            bbiStartTestingLoadInClient.Enabled = true;
            bbiStartSimulation.Enabled = true;
            bbiStartAddPage.Enabled = true;
            bbiStartRemovePage.Enabled = true;
            bbiFileLoadBackup.Enabled = false;
            bbiProjectStyleStyleDesigner.Enabled = false;

            ToggleContentOfBarButtonGroup(bbgStartArrange1, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange2, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange3, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange4, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange5, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange6, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange7, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange8, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange9, true);
            ToggleContentOfBarButtonGroup(bbgStartArrange10, true);
            ToggleContentOfRibbonPageGroup(rpgProjectPages, true);
            ToggleContentOfRibbonPageGroup(rpgProjectSelection, true);
            ToggleContentOfRibbonPageGroup(rpgProjectTesting, true);
            ToggleContentOfRibbonPageGroup(rpgStartLicence, true);
            ToggleContentOfRibbonPageGroup(rpgProjectLicense, true);

            // Shows again the client area and tool dock that `UpdateMenusNoProject` hid. The same
            // precondition holds: `ClientAreaHost` needs a child.
            ClientAreaHost.Child.Visibility = Visibility.Visible;
            standaloneBarDockControl1.Visible = true;
            bbiConfigureUserManagement.Enabled = true;
            bbiStartProjectInformation.Enabled = true;
            bbiLicenseInfo.Enabled = true;
            bbiUpload.Enabled = false;
            bbiGetNetInfo.Enabled = true;
        }
        /// <summary>
        /// Ribbon state for a project loaded from disk. It matches `UpdateMenusNewProject` except
        /// for three things: load-in-client testing is disabled, upload is enabled, and no group is
        /// toggled. For example, after `UpdateMenusNoProject` disabled the arrange groups,
        /// switching straight to this state leaves them disabled until `EnablePageEditingMenus` or
        /// `UpdateMenuSimulation(false)` turns them on.
        /// </summary>
        private void UpdateMenusLoadedProject()
        {
            bbiFileNew.Enabled = true;
            bbiFileNewPage.Enabled = true;
            bbiFileNewMasterPage.Enabled = true;
            bsiFileAdd.Enabled = false;
            bbiFileOpen.Enabled = true;
            bbiCloseSolution.Enabled = true;
            bbiClose.Enabled = true;
            bbiSaveSolution.Enabled = true;
            bbiFileSaveAs.Enabled = true;
            bbiFileLoadProjectFromServer.Enabled = false;
            bbiDEeployProjectOnServer.Enabled = false;
            bbiFileExportProject.Enabled = false;
            bbiFileImportProject.Enabled = false;
            bbiFilePrinter.Enabled = false;
            bbiProgramSettings.Enabled = true;
            bbiFileExitApplication.Enabled = true;
            bbiStartNewProject.Enabled = true;
            bbiStartSaveAs.Enabled = true;
            bbEditCut.Enabled = true;
            bbiProjectAddNewPage.Enabled = true;
            bbiProjectRemovePage.Enabled = true;
            bbiExportComponents.Enabled = true;
            bbiImportComponents.Enabled = true;
            bbiSelectAll.Enabled = true;
            bbiDeselectAll.Enabled = true;
            bbiStartTestingLoadInClient.Enabled = false;
            bbiStartSimulation.Enabled = true;
            bbiStartAddPage.Enabled = true;
            bbiStartRemovePage.Enabled = true;
            bbiFileLoadBackup.Enabled = false;
            bbiProjectStyleStyleDesigner.Enabled = false;

            ClientAreaHost.Child.Visibility = Visibility.Visible;
            standaloneBarDockControl1.Visible = true;
            bbiConfigureUserManagement.Enabled = true;
            bbiStartProjectInformation.Enabled = true;
            bbiLicenseInfo.Enabled = true;
            bbiUpload.Enabled = true;
            bbiGetNetInfo.Enabled = true;
        }
        /// <summary>
        /// Sets Enabled on each button and static item linked into the group. Other link types,
        /// such as submenus, are skipped, and a null group is ignored. A link points at a shared
        /// item, so the change shows wherever that item is linked.
        /// </summary>
        private void ToggleContentOfRibbonPageGroup(DevExpress.XtraBars.Ribbon.RibbonPageGroup rpg, bool state)
        {
            if (rpg != null)
            {

                foreach (DevExpress.XtraBars.BarItemLink s in rpg.ItemLinks)
                {
                    // Each branch reaches the item through its link, because enabling is a
                    // property of the item, not of the link.
                    if (s is DevExpress.XtraBars.BarButtonItemLink)
                        (s as DevExpress.XtraBars.BarButtonItemLink).Item.Enabled = state;
                    else
                    if (s is DevExpress.XtraBars.BarStaticItemLink)
                        (s as DevExpress.XtraBars.BarStaticItemLink).Item.Enabled = state;

                }
            }

        }
        /// <summary>
        /// Same as the page-group helper, but `foreach` casts every link to `BarButtonItemLink`.
        /// Groups passed here must therefore hold only button links; any other link type throws
        /// `InvalidCastException` and stops the loop partway.
        /// </summary>
        private void ToggleContentOfBarButtonGroup(DevExpress.XtraBars.BarButtonGroup bbg, bool state)
        {
            if (bbg != null)
            {
                foreach (DevExpress.XtraBars.BarButtonItemLink s in bbg.ItemLinks)
                {
                    s.Item.Enabled = state;
                }
            }
        }

        /// <summary>
        /// Saves the dock windows
        /// </summary>
        /// <param name="sConfigFile"></param>
        public void SaveEditorWindowSettings(string sConfigFile)
        {
            // Writes the dock manager's layout to the given XML file. Failures are traced and then
            // passed to the caller, unlike the two restore methods, which swallow them.
            try
            {
                dockManager1.SaveToXml(sConfigFile);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                // A bare `throw` keeps the original stack trace for the caller.
                throw;
            }
        }
        /// <summary>
        /// Loads the position of dock windows
        /// </summary>
        public void RestoreEditorWindowSettings()
        {
            // Reads the layout from a fixed registry key rather than from the XML file that
            // `SaveEditorWindowSettings` writes; `RestoreEditorWindowSettingsFromXml` is the XML
            // counterpart. Any exception is only traced as a warning, so the current layout stays
            // and the caller goes on.
            try
            {
                // BeginUpdate/EndUpdate batch the layout changes into one redraw. EndUpdate also
                // runs if the restore throws.
                dockManager1.BeginUpdate();
                try
                {
                    dockManager1.RestoreFromRegistry("Software\\VellaFen GmbH\\EisBär SCADA 3.0\\DefaultSettings\\");
                }
                finally
                {
                    dockManager1.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                // suppress exception
                SimpleTrace.Warning(ex.ToString());
            }

        }
        /// <summary>
        /// XML counterpart of `SaveEditorWindowSettings`, with the same `BeginUpdate`/`EndUpdate`
        /// bracketing as the registry restore. Any exception while reading the file is traced as a
        /// warning and not passed on.
        /// </summary>
        public void RestoreEditorWindowSettingsFromXml(string sConfigFile)
        {
            // restore also dock windows
            try
            {
                dockManager1.BeginUpdate();
                try
                {
                    dockManager1.RestoreFromXml(sConfigFile);
                }
                finally
                {
                    dockManager1.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                // suppress exception
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public void RestoreFromXml(string sFile)
        {
        }

        #endregion

        private void bsiProjectLicence_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }
        private void bbiFileExportProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }
        private void bbiFileImportProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {            
        }
        private void bbiToolsEts3XmlExporter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }
        private void bbiFileLoadBackup_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }
        /// <summary>
        /// Closing the solution is left entirely to the presenter. As in most handlers here, the
        /// full exception goes to the trace while the user sees only its message.
        /// </summary>
        private void bbiFileCloseSolution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnCloseSolution();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        #region Fensterereignisse
        private void MainFormRibbon_Load(object sender, EventArgs e)
        {
            try
            {
                // Form and ribbon layout are suspended while the presenter loads, so the control
                // changes it makes are laid out once. The finally block resumes layout even if
                // loading throws.
                SuspendLayout();
                ribbon.SuspendLayout();
                try
                {
                    _Presenter.OnLoadMainForm();
                }
                finally
                {
                    ribbon.ResumeLayout();
                    ResumeLayout();
                }

                // Both calls run only after `OnLoadMainForm` has returned and layout has resumed,
                // so they see the windows and buttons it set up. An exception during loading skips
                // them and shows the error instead.
                UpdateAllButtonStatesForTogglingVisibility();
                BindDockWindowIDsToAccordingButtons();

                // Only the first entry of `_Arguments` is used, and only when it names an existing
                // file. It is then opened through the same presenter path as a recent solution.
                // `GetLength(0)` of a one-dimensional array equals its `Length`.
                if (_Arguments != null && _Arguments.GetLength(0) > 0)
                {
                    string sFile = _Arguments[0];
                    if (System.IO.File.Exists(sFile))
                    {
                        _Presenter.OnClickToRecentSolutionFile(sFile);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                MsgBoxes.Error(ex.Message);
            }
        }
        private void bbiFileNewProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnNewProject();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                MsgBoxes.Error(ex.Message);
            }
        }
        private void bbiFileExitApplication_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // `Close` raises `FormClosing` right away, where the presenter can cancel.
                // `IsDisposed` therefore tells below whether the close went through.
                Close();

                // The presenter is disposed only once the form has closed; a cancelled close keeps
                // it working.
                if (IsDisposed)
                {
                    _Presenter.Dispose();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// The window position is written before the presenter is asked, so it is saved even when
        /// the close is then cancelled.
        /// </summary>
        private void MainFormRibbon_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                Sydefen.Utils.Registries.RegistryFunctions.WriteFormPosition(this);

                bool bOk = _Presenter.OnCloseMainForm();

                if (!bOk)
                {
                    // Cancelling keeps the form and the presenter alive. If anything above throws,
                    // the error is shown and the close is not cancelled, so the form still closes.
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                MsgBoxes.Error(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Creating the solution is left to the presenter. Errors are traced and their message
        /// shown.
        /// </summary>
        private void bbiNewSolution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnNewSolution();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiAddExistingProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void bbiAddExistingPage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void bbiAddExistingMasterPage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Unlike the other handlers, the message box here shows `ex.ToString()`, the full
        /// exception text including the stack trace.
        /// </summary>
        private void bbiTitleSaveSolution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnSaveSolution();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.ToString());
            }
        }

        private void bbiFileOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // timing issue with ribbon here:  https://www.devexpress.com/Support/Center/Question/Details/q927558
                amFile.HidePopup();

                // Runs after the application menu popup has been hidden.
                _Presenter.OnOpenSolution();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Opening the program settings is left to the presenter, with the usual trace-and-show
        /// error handling.
        /// </summary>
        private void bbiProgramSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnProgramSettings();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        
        /// <summary>
        /// The simulation button's Down state at click time is taken as the wanted mode: true
        /// starts simulation, false stops it. The steps run in order: optional save, presenter
        /// activation, tool dock, menus, page container. If the save or activation throws, the
        /// later steps are skipped and the UI keeps its old mode while the button keeps its new
        /// Down state.
        /// </summary>
        private void bbiStartSimulation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {            
            try
            {
                // With auto-save on, the solution is saved only when simulation starts. Stopping
                // never saves.
                if (EditorConfigSettingsManager.Singleton.GetAutoSaveBeforeSimulationOn())
                {
                    if (bbiStartSimulation.Down)
                    _Presenter.OnSaveSolution();
                }
                _Presenter.OnActivate(bbiStartSimulation.Down);

                bbiStartSimulation.Down = bbiStartSimulation.Down;
                ToggleClientAreaTools(bbiStartSimulation.Down);
                UpdateMenuSimulation(bbiStartSimulation.Down);
                // The page container gets the same flag last, after the ribbon has already
                // switched.
                GetPageContainer().SetSimulationMode(bbiStartSimulation.Down);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Switches simulation from code. The button's Down is set first so it matches `bStart`.
        /// Unlike the click handler, this neither auto-saves nor calls `SetSimulationMode` on the
        /// page container, and errors are only traced, never shown.
        /// </summary>
        private void TriggerSimulation(bool bStart)
        {
            try
            {
                bbiStartSimulation.Down = bStart;
                _Presenter.OnActivate(bStart);
                ToggleClientAreaTools(bStart);
                UpdateMenuSimulation(bStart);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// While simulation runs, the whole standalone tool dock is disabled, not only its items.
        /// </summary>
        private void ToggleClientAreaTools(bool bSimulationActive)
        {
            standaloneBarDockControl1.Enabled = !bSimulationActive;
        }

        /// <summary>
        /// Passes the simulation button's current Down state, not any state of this item, to the
        /// presenter. No menu, tool dock or page container update follows.
        /// </summary>
        private void bbiProjectTestingSimulation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnActivate(bbiStartSimulation.Down);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Restores the default layout through the presenter under suspended layout, in the same
        /// way as `MainFormRibbon_Load`.
        /// </summary>
        private void bbiViewRestoreDefaultSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                SuspendLayout();
                ribbon.SuspendLayout();
                try
                {
                    _Presenter.OnRestoreMainFormDefaultSettings();
                }
                finally
                {
                    ribbon.ResumeLayout();
                    ResumeLayout();
                }

                // Toggle buttons and dock window bindings are refreshed after the restore, so they
                // follow the restored windows rather than the layout before.
                UpdateAllButtonStatesForTogglingVisibility();
                BindDockWindowIDsToAccordingButtons();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
    }
}
