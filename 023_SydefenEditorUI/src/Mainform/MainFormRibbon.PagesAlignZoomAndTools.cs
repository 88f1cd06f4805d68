/*
 * Ribbon and menu event handlers of the main editor form, nearly all of which forward a click to
 * _Presenter inside a try/catch that writes the full exception to SimpleTrace and usually shows
 * its message in a box. Zoom, grid and fit-to-page actions also act directly on the
 * EditorPageContainerControl hosted as ClientAreaHost.Child. Zoom input flows from the trackbar
 * editor through PostEditor to the bar item's EditValueChanged, which the shared
 * BlockUpdateZoomBar flag can suppress. The autosave alert uses the fields _AutosavePressedYesOrNo
 * and _AskAgain, shared between its button-click and form-closing handlers, so that a choice is
 * sent to the presenter once.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraSplashScreen;
using Sydefen.Components.ComponentDefinitions;
using Sydefen.ComponentModel.ComponentModelDef;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.Diagnosis;
using Sydefen.Editor.UI.Properties;
using Sydefen.Editor.WpfControls;
using Sydefen.CYTEZA;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.ExceptionDialogExt;
using Sydefen.Utils.Settings;
using Sydefen.Utils.WpfUtils;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BarButtonGroup = DevExpress.XtraBars.Ribbon.RibbonPageGroup;
using BarButtonItem = DevExpress.XtraBars.BarButtonItem;
using PopupMenu = DevExpress.XtraBars.PopupMenu;
using RibbonPage = DevExpress.XtraBars.Ribbon.RibbonPage;

namespace Sydefen.Editor.UI.Mainform
{
    public partial class MainFormRibbon : DevExpress.XtraBars.Ribbon.RibbonForm, ISydefenEditorMainApplicationUI
    {
        /// <summary>
        /// Clears the shared BrushDictSingleton instance and confirms with an info box; any failure
        /// is traced in full and only its message is shown to the user.
        /// </summary>
        private void bbiCleanSolution_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // This must run before the confirmation, so the info box appears only after Clear
                // returned without throwing.
                BrushDictSingleton.Singleton.Clear();
                MsgBoxes.Info("Fertig!", null);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Raises an exception on purpose, so ExceptionDialog can be seen with a real exception and
        /// stack trace.
        /// </summary>
        private void bbiExceptionDialog_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                object o = null;
                // Unboxing a null object reference to int always throws, so control goes straight
                // to the catch block.
                int intValue = (int)o;              // Invalid cast
            }
            catch (Exception exc)
            {
                ExceptionDialog.Show(exc);
            }
        }

        /// <summary>
        /// Same pattern as most handlers below: the presenter does the work, and the catch keeps a
        /// failure from leaving the ribbon event, logging exc.ToString() and showing only
        /// exc.Message.
        /// </summary>
        private void bbiCreateContainerComponents_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnCreateContainerComponents();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiShowComponentCreationForm_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ComponentCreationHelper frm = new ComponentCreationHelper();
                frm.ShowDialog();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiCreateAllComponents_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnCreateAllComponents();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Ribbon entry for a new master page; bbipuProjectAddNewMasterPage_ItemClick makes the
        /// same presenter call.
        /// </summary>
        private void bbiFileNewMasterPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnNewMasterPage();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Ribbon entry for a new page; bbipuProjectAddNewPage_ItemClick makes the same presenter
        /// call, so both entry points behave the same.
        /// </summary>
        private void bbiFileNewPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnNewPage();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// The alignment handlers that follow only choose which presenter alignment method runs;
        /// the presenter applies it to whatever it holds as the current selection.
        /// </summary>
        private void bbiArrange3AligneLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignLeft();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange3AligneHorizintalCenter_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignHorizontalCenter();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange3AligneRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignRight();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange4AligneTop_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignTop();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange4AlignVerticalCenter_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignVerticalCenter();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange4AligneBottom_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignBottom();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void ClientAreaHost_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// The spacing handlers that follow each map one button to one presenter call; increase,
        /// reduce and even-spacing are separate presenter methods for each axis.
        /// </summary>
        private void bbiArrange2SetEvenVerticalSpacing_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnSetEvenVerticalSpacing();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange1IncreaseHorizontalSpacing_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnIncreaseHorizontalSpacing();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange1ReduceHorizontalSpacing_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnReduceHorizontalSpacing();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange1SetEvenHorizontalSpacing_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnSetEvenHorizontalSpacing();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange2IncreaseVerticalSpacing_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnIncreaseVerticalSpacing();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrange2ReduceVerticalSpacing_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnReduceVerticalSpacing();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Closes the active page through the presenter; bbiStartRemovePage_ItemClick calls
        /// OnDeleteActivePage instead.
        /// </summary>
        private void bbiClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnClosePage();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiStartRemovePage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnDeleteActivePage();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Same presenter call as bbiFileNewPage_ItemClick.
        /// </summary>
        private void bbipuProjectAddNewPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnNewPage();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Same presenter call as bbiFileNewMasterPage_ItemClick.
        /// </summary>
        private void bbipuProjectAddNewMasterPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnNewMasterPage();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

   
        /// <summary>
        /// Public so other code can end the wait form opened by ShowWaitScreen; errors are traced
        /// but never shown, so closing the wait screen does not interrupt the caller.
        /// </summary>
        public void CloseWaitScreen()
        {
            try
            {
                // The false argument asks SplashScreenManager not to throw when no wait form is
                // open, so calling this twice is harmless.
                SplashScreenManager.CloseForm(false);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Opens WaitForm1 over this form, then sets its texts; the description and caption can
        /// only be set after ShowForm, because SplashScreenManager.Default addresses the form that
        /// is currently open.
        /// </summary>
        public void ShowWaitScreen(string sCaption, string sDescription)
        {
            try
            {
                // The three flags are fade-in, fade-out and whether to throw if a wait form is
                // already open; with false, a second call while one is open does not throw from
                // this line.
                SplashScreenManager.ShowForm(this, typeof(WaitForm1), true, true, false);
                SplashScreenManager.Default.SetWaitFormDescription(sDescription);
                SplashScreenManager.Default.SetWaitFormCaption(sCaption);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Fits the current page into the view through the hosted page container's animation; if
        /// that fails, the zoom display is reset to 100 percent.
        /// </summary>
        private void bZoomFitToPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The cast throws when ClientAreaHost.Child is not an EditorPageContainerControl,
                // which sends control to the catch and its 100 percent reset.
                EditorPageContainerControl gwnd = (EditorPageContainerControl)ClientAreaHost.Child;
                gwnd.AnimatedScaleToFit();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                // The flag is cleared before EditValue is set, so
                // zoomTrackBarControl_1_EditValueChanged, if raised by that assignment, is not
                // skipped.
                BlockUpdateZoomBar = false;
                lZoomValue.Caption = @"100 %";
                zoomTrackBarControl_1.EditValue = 100;
            }
            finally
            {
                // Runs on both paths, so BlockUpdateZoomBar never stays set after a fit-to-page,
                // whatever set it before.
                BlockUpdateZoomBar = false;
            }
        }

        /// <summary>
        /// Applies a new zoom value unless BlockUpdateZoomBar is set: the input is smoothed, the
        /// label updated, and the same integer goes to the presenter and the grid, e.g. EditValue
        /// 150 gives "150 %", Zoom(150) and ZoomGrid(150).
        /// </summary>
        private void zoomTrackBarControl_1_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // While BlockUpdateZoomBar is true, value changes do nothing here, so zoom values
                // set by code can move the trackbar without zooming again.
                if (BlockUpdateZoomBar == false)
                {
                    // SmoothZoomBarInput runs before the value is read, so the label, presenter
                    // and grid all use the value it leaves.
                    SmoothZoomBarInput(zoomTrackBarControl_1);

                    try
                    {
                        lZoomValue.Caption = Convert.ToString(zoomTrackBarControl_1.EditValue) + @" %";
                    }
                    catch
                    {
                        // If formatting the value fails, label and trackbar fall back to 100, and
                        // the calls below then use 100.
                        lZoomValue.Caption = @"100 %";
                        zoomTrackBarControl_1.EditValue = 100;
                    }

                    // The presenter is told first and the page container's grid second, both with
                    // the same converted value.
                    _Presenter.Zoom(Convert.ToInt32(zoomTrackBarControl_1.EditValue));
                
                    EditorPageContainerControl pageContainer = (EditorPageContainerControl)ClientAreaHost.Child;
                    pageContainer.ZoomGrid(Convert.ToInt32(zoomTrackBarControl_1.EditValue));
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// bGridOn.Down already holds the new toggle state when ItemClick fires, so the same value
        /// turns snapping on or off and is saved as the setting.
        /// </summary>
        private void bGridOn_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.ActivateSnapToGrid(bGridOn.Down);
                _Presenter.SaveSnapToGridState(bGridOn.Down);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Shows or hides the grid and couples snapping to it: a visible grid enables the snap
        /// button and turns snapping on, a hidden grid turns snapping off and disables the button,
        /// so snapping cannot stay active on a hidden grid.
        /// </summary>
        private void bGridVisible_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                EditorPageContainerControl pageContainer = 
                    (EditorPageContainerControl)ClientAreaHost.Child;

                pageContainer.SetGridVisible(bGridVisible.Down);

                // Example: hiding the grid sets bGridOn.Down to false, so the save below stores
                // snap-to-grid as false together with use-grid as false.
                if (bGridVisible.Down == true)
                {
                    bGridOn.Enabled = true;
                    bGridOn.Down = true;
                    _Presenter.ActivateSnapToGrid(true);
                }
                else
                {
                    _Presenter.ActivateSnapToGrid(false);
                    bGridOn.Down = false;
                    bGridOn.Enabled = false;
                }

                // Both settings are saved after the buttons are updated, so the stored snap state
                // matches what the button now shows.
                _Presenter.SaveSnapToGridState(bGridOn.Down);
                _Presenter.SaveUseGridState(bGridVisible.Down);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }


        /// <summary>
        /// PostEditor commits the in-place trackbar value to its bar item while the user is still
        /// editing, so the bar item's EditValue follows the slider; a failure, such as no active
        /// edit link, is only traced.
        /// </summary>
        private void repositoryItemZoomTrackBar1_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                barManager1.ActiveEditItemLink.PostEditor();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void bbiTitleRedo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnEditRedo();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiTitleUndo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try { 
                _Presenter.OnEditUndo();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Opens the recent solution whose path string sits at the clicked index of the list item.
        /// </summary>
        private void bliRecentSolutionFiles_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Guards against an index beyond the string list, so a click that does not map to
                // an entry opens nothing.
                if (bliRecentSolutionFiles.ItemIndex < bliRecentSolutionFiles.Strings.Count)
                {
                    _Presenter.OnClickToRecentSolutionFile(bliRecentSolutionFiles.Strings[bliRecentSolutionFiles.ItemIndex]);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiUITranslatorDialog_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.ShowTranslatorDialog();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiFilePrint_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Forwards to the presenter; any dialog or storage of user settings is handled there.
        /// </summary>
        private void bbiConfigureUserManagement_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.ConfigureUserManagement();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiToolsEts3Import_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void bbiToolsEts4Import_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// The export runs outside the presenter, and unlike most handlers a failure is only
        /// traced, with no message box.
        /// </summary>
        private void bbiToolsEts3XmlExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ETSUtils.EtsExportExStandalone();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Returns the bbiFileOpen submenu item itself, so links a caller adds or removes on it
        /// show up in the ribbon directly.
        /// </summary>
        public BarSubItem GetParentItemOfRecentUsedProjects()
        {
            return bbiFileOpen;
        }

        /// <summary>
        /// Hands out the form's barManager1, so callers work on the same bar manager that the
        /// ribbon items use.
        /// </summary>
        public BarManager GetBarManager()
        {
            return barManager1;
        }

        /// <summary>
        /// Ctrl+Shift+L toggles the license button: Always becomes Never, and any other visibility
        /// state, Never included, becomes Always.
        /// </summary>
        private void MainFormRibbon_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.Shift && e.KeyCode == Keys.L)
                {
                    if (bbiSoftLicense.Visibility == BarItemVisibility.Always)
                    {
                        bbiSoftLicense.Visibility = BarItemVisibility.Never;
                    }
                    else
                    {
                        bbiSoftLicense.Visibility = BarItemVisibility.Always;
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Starts the license process through the presenter; the button itself is shown or hidden
        /// by the Ctrl+Shift+L toggle in MainFormRibbon_KeyDown.
        /// </summary>
        private void bbiSoftLicense_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.ObtainLicense();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiStartProjectInformation_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnProjectInfo();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// The ribbon help button and bbiFastAccesCheckForUpdates_ItemClick both call OnUpdate, so
        /// they behave the same.
        /// </summary>
        private void bbiHelpHelpCheckForUpdates_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnUpdate();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Switches the update button icons: true shows the flag images, false the OK images, with
        /// the 16-pixel glyph on the quick-access button and the 48-pixel large glyph on the
        /// help-page button.
        /// </summary>
        public void SetUpdateAvailable(bool UpdateAvailableState)
        {
            if (UpdateAvailableState == true)
            {
                bbiFastAccesCheckForUpdates.Glyph = Editor.UI.Properties.Resources.Flag_16;
                bbiHelpHelpCheckForUpdates.LargeGlyph = Editor.UI.Properties.Resources.Flag_48;
            }
            else
            {
                bbiFastAccesCheckForUpdates.Glyph = Editor.UI.Properties.Resources.Ok_16;
                bbiHelpHelpCheckForUpdates.LargeGlyph = Editor.UI.Properties.Resources.Ok_48;
            }
        }

        private void bbiFastAccesCheckForUpdates_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnUpdate();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Takes the chosen grid spacing text, turns it into an integer, and applies it to the page
        /// container, the presenter and the saved settings in that order; failures are only traced.
        /// </summary>
        private void cbeGridSpacing_EditValueChanged(object sender, EventArgs e)
        {
            try
            {

                EditorPageContainerControl pageContainer = GetPageContainer();
                // The sender is cast to BarEditItem and its EditValue turned into text, so a null
                // EditValue or another sender type throws here and nothing below runs.
                int ix = ParseGridXFromSizeAsString(((BarEditItem)sender).EditValue.ToString());

                // The second argument is passed as a fixed 0.5, independent of the chosen spacing.
                pageContainer.SetGridSize(ix, 0.5d);
                _Presenter.SetGridX(ix);                
                _Presenter.SaveGridSize(ix);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Converts a grid size text to an integer through GridSizeEnumToStringConverter;
        /// ParseGridXFromStringAsGridSize does the reverse mapping.
        /// </summary>
        private int ParseGridXFromSizeAsString(string sizeAsString)
        {
            return Convert.ToInt32(GridSizeEnumToStringConverter.GetIntFromString(sizeAsString));
        }

        /// <summary>
        /// Maps an integer grid size back to its display text through the same converter that
        /// ParseGridXFromSizeAsString uses.
        /// </summary>
        private string ParseGridXFromStringAsGridSize(int sizeAsInt)
        {
            return GridSizeEnumToStringConverter.GetStringFromInt(sizeAsInt);
        }

        /// <summary>
        /// Refreshes two captions from the presenter: the needed license type, or empty when there
        /// is none, and the current license type appended after the resource text and " : ".
        /// </summary>
        private void bbiLicenseInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                string s = _Presenter.GetNeededLicenseType();
                // A null result from the presenter is turned into an empty caption rather than set
                // as null.
                if (string.IsNullOrEmpty(s) == false)
                {
                    bbiLicenseInfo.Caption = s;                   
                }
                else
                {
                    bbiLicenseInfo.Caption = "";
                }                

                s = _Presenter.GetLicenseType();
                bbiSoftLicense.Caption = IDEFrontendRes.OBTAIN_PROJECT_LICENSE + " : " + s;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Starts a console program from a fixed path under the 32-bit Program Files folder, first
        /// saving the solution when the auto-save-before-run setting is on.
        /// </summary>
        private void bbiStartTestingLoadInClient_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                                "Example Vendor\\EisBär SCADA 3.0",
                                "SydeFenServerConsole.exe");

                // If the program is not installed at that path, the click does nothing and shows
                // no message.
                if (File.Exists(file))
                {
                    if (EditorConfigSettingsManager.Singleton.GetAutoSaveBeforeRun() == true)
                    {
                        // The save finishes before Process.Start, so the started program is
                        // launched only after the save call has returned.
                        _Presenter.OnSaveSolution();
                    }

                    Process.Start(file);
                }
            }
            catch (Exception exc)
            {
                // Errors, a failed save included, are only traced here, with no message box.
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Same presenter-forwarding pattern as the other file actions; the presenter chooses the
        /// target path.
        /// </summary>
        private void bbiFileSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnSaveSolutionAs();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Puts each alert at the top edge of the screen that holds this form, centred by width,
        /// e.g. screen width 1920 and alert width 400 give x = 960 - 200 = 760, y = 0.
        /// </summary>
        private void alertControl1_BeforeFormShow(object sender, DevExpress.XtraBars.Alerter.AlertFormEventArgs e)
        {
            try
            {
                
                Screen scrn = Screen.FromControl(this);
                Point p = new Point((scrn.Bounds.Width / 2) - (e.AlertForm.Size.Width / 2), 0);
                e.Location = p;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void standaloneBarDockControl1_LocationChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the autosave alert buttons; "abYes" and "abNo" send the choice to the presenter
        /// and close the alert, while "abNever" only records its toggle state in _AskAgain for
        /// those calls.
        /// </summary>
        private void alertControl1_ButtonClick(object sender, DevExpress.XtraBars.Alerter.AlertButtonClickEventArgs e)
        {
            try 
            { 
                switch (e.ButtonName)
                {
                    // The alert window is closed first and repainted only after the autosave is complete,
                    // otherwise the repaint cannot finish because DevExpress waits for the project to close.
                    case "abYes":
                        // The flag is set before the alerts close, so alertControl1_FormClosing
                        // does not send a second DoNotSave when the close is reported as
                        // UserClosing.
                        _AutosavePressedYesOrNo = true;
                        // The message queue is pumped before and after closing, so the alert is
                        // gone and repainted before the save starts, as the comment above
                        // explains.
                        Application.DoEvents();
                        CloseAlertForms();
                        Application.DoEvents();
                        _Presenter.TriggerAutosave(AutosaveAction.DoAutosave, _AskAgain);
                        break;
                    case "abNo":
                        _AutosavePressedYesOrNo = true;
                        // Here the choice is sent before the alerts close, since no save has to
                        // wait for a repaint.
                        _Presenter.TriggerAutosave(AutosaveAction.DoNotSave, _AskAgain);
                        CloseAlertForms();
                        break;
                    case "abNever":
                        // Only the button's pushed state is stored; the presenter receives it with
                        // the next TriggerAutosave call, from a Yes or No click or from the
                        // closing handler.
                        if (e.Button.State == DevExpress.XtraBars.Alerter.AlertButtonState.Pushed)
                        {
                            _AskAgain = true;
                        }
                        else
                        {
                            _AskAgain = false;
                        }
                        
                        break;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Closes every alert form listed by alertControl1; any failure is traced with a prefix
        /// naming this method, so it can be told apart in the log.
        /// </summary>
        private void CloseAlertForms()
        {
            try
            {
                foreach (var form in alertControl1.AlertFormList)
                {
                    form.Close();
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("CloseAlertForms: " + exc.ToString());
            }
        }

        /// <summary>
        /// Treats an alert that is closed without an answer as "do not save": either the user
        /// closed it before choosing Yes or No, or it timed out.
        /// </summary>
        private void alertControl1_FormClosing(object sender, DevExpress.XtraBars.Alerter.AlertFormClosingEventArgs e)
        {
            try
            { 
                if (e.CloseReason == DevExpress.XtraBars.Alerter.AlertFormCloseReason.UserClosing)
                {
                    // Skipped once Yes or No was pressed, since those buttons have already sent
                    // their choice to the presenter.
                    if (_AutosavePressedYesOrNo == false)
                    {
                        _Presenter.TriggerAutosave(AutosaveAction.DoNotSave, _AskAgain);
                    }
                }
                else if (e.CloseReason == DevExpress.XtraBars.Alerter.AlertFormCloseReason.TimeUp)
                {
                    // A timeout always sends DoNotSave, whatever _AutosavePressedYesOrNo holds;
                    // other close reasons send nothing.
                    _Presenter.TriggerAutosave(AutosaveAction.DoNotSave, _AskAgain);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void alertControl1_ButtonDownChanged(object sender, DevExpress.XtraBars.Alerter.AlertButtonDownChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Unlike most handlers, the message box shows exc.ToString(), stack trace included, not
        /// just the message.
        /// </summary>
        private void bbiExportComponents_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.ExportComponents();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.ToString());
            }
        }

        /// <summary>
        /// As with export, the full exception text is shown to the user.
        /// </summary>
        private void bbiImportComponents_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.ImportComponents();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.ToString());
            }
        }

        private void bbiUpload_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.UploadToServer();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiDownload_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.DownloadFromServer();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one has no try/catch, so an exception from the presenter
        /// leaves the event handler.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Presenter.StartSydefenWebSupport();
        }

        /// <summary>
        /// The four handlers from here call the presenter's "Most" alignment variants, which are
        /// separate methods from OnAlignTop and the other plain alignments above.
        /// </summary>
        private void bbiArrangeTop_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignTopMost();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrangeLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignLeftMost();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrangeRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignRightMost();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        private void bbiArrangeBottom_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAlignBottomMost();
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                MsgBoxes.Error(exc.Message);
            }
        }

        /// <summary>
        /// Asks for an address in an input dialog and passes it on only when it parses as a UInt32;
        /// e.g. "-1" or "4294967296" fail to parse and are ignored without a message.
        /// </summary>
        private void bbiGetNetInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The true argument is passed to the InputForm constructor as it stands; the dialog
            // result decides whether anything else runs.
            CommunicationWindow.InputForm frmInput = new CommunicationWindow.InputForm(true);
            
            if (frmInput.ShowDialog() == DialogResult.OK)
            {
                string addr = frmInput.InputString;
                UInt32 uiNetAddrFromString;

                if (UInt32.TryParse(addr, out uiNetAddrFromString))
                {
                    _Presenter.OnGetNetInfo(uiNetAddrFromString);
                }
            }
        }

        /// <summary>
        /// Disposes the designer's components container, when one was created, only on an explicit
        /// dispose, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
