/*
 * Connects the main form's ribbon buttons to presenter actions: dock-panel view toggles,
 * arranging, rotating and flipping, clipboard and selection commands, help and about, plus a
 * "Diagnosis" ribbon page that is built in code at run time. Each view-toggle button stores its
 * dock panel GUID in Tag and is kept in _TogglingDockPanelsBarButtonItems. A click sends that GUID
 * and the button's Down state to the presenter. Panel visibility comes back to the buttons through
 * UpdateSingleButtonStateForTogglingVisibility or UpdateAllButtonStatesForTogglingVisibility. Many
 * handlers trace the full exception text and show its message in a dialog. The file also clamps
 * the mouse position shown in the status captions and snaps zoom track bar values to steps.
 */
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraVerticalGrid.ViewInfo;
using Sydefen.Component.Definitions.Models;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Types;
using Sydefen.Editor.Definitions.Types.CYTEZA;
using Sydefen.Editor.Definitions.Types.VisuPageDefinition;
using Sydefen.Editor.Tools;
using Sydefen.Editor.UI.AboutDlg;
using Sydefen.Editor.UI.Diagnosis;
using Sydefen.Editor.UI.ImageImport;
using Sydefen.Editor.UI.LayerControl;
using Sydefen.Editor.UI.ProjectTree;
using Sydefen.Editor.UI.ProjectTree.Node;
using Sydefen.UI;
using Sydefen.UI.Base;
using Sydefen.UI.RibbonHelper;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows;

namespace Sydefen.Editor.UI.Mainform
{
    public partial class MainFormRibbon : DevExpress.XtraBars.Ribbon.RibbonForm, ISydefenEditorMainApplicationUI
    {
        #region Methods
        /// <summary>
        /// Gives each view-toggle button its dock panel GUID and registers it in the toggle list.
        /// This must run before any toggle click, because bbiToggleViewVisibilityClick unboxes Tag
        /// as a Guid and would throw on an untagged button.
        /// </summary>
        private void BindDockWindowIDsToAccordingButtons()
        {
            // The Tag GUID is the only link from a button to its dock panel. A button whose Tag
            // does not match the ID of a panel in dockManager1 toggles nothing there.
            bbiViewSolution.Tag = UIDefinitions.PROJECT_WINDOW_GUID;
            bbiViewNetwork.Tag = UIDefinitions.NETWORKS_WINDOW_GUID;
            bbiViewCYTEZADatapointList.Tag = UIDefinitions.DATAPOINTLIST_WINDOW_GUID;
            bbiViewFiles.Tag = UIDefinitions.FILES_WINDOW_GUID;
            bbiViewHistory.Tag = UIDefinitions.HISTORY_WINDOW_GUID;
            bbiViewColors.Tag = UIDefinitions.COLORS_WINDOW_GUID;
            bbiViewCommunication.Tag = UIDefinitions.COMMUNICATION_WINDOW_GUID;
            bbiViewComponents.Tag = UIDefinitions.COMPONENTS_WINDOW_GUID;
            bbiViewComponentProperties.Tag = UIDefinitions.COMPONENT_PROPERTIES_WINDOW_GUID;
            bbiViewLayers.Tag = UIDefinitions.LAYER_CONTROL_WINDOW_GUID;
            bbiViewTranslator.Tag = UIDefinitions.TRANSLATORDICITONARY_CONTROL_WINDOW_GUID;

            // Only buttons in this list are found by UpdateSingleButtonStateForTogglingVisibility.
            // Eleven buttons are added, matching the eleven tagged above.
            _TogglingDockPanelsBarButtonItems.Add(bbiViewSolution);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewNetwork);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewCYTEZADatapointList);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewFiles);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewHistory);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewColors);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewCommunication);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewComponents);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewComponentProperties);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewLayers);
            _TogglingDockPanelsBarButtonItems.Add(bbiViewTranslator);
        }

        /// <summary>
        /// Pushes every dock panel's current Visible state onto its button's Down state. Panels
        /// whose ID matches none of the GUIDs below are skipped. The mapping is written out here
        /// instead of read from the Tag list, so a new view button must be added both here and in
        /// BindDockWindowIDsToAccordingButtons.
        /// </summary>
        private void UpdateAllButtonStatesForTogglingVisibility()
        {
            foreach (DevExpress.XtraBars.Docking.DockPanel panel in dockManager1.Panels)
            {
                if (panel.ID == UIDefinitions.PROJECT_WINDOW_GUID)
                {
                    bbiViewSolution.Down = panel.Visible;
                    // Once a panel has matched, the remaining GUID comparisons are skipped.
                    continue;                    
                }
                if (panel.ID == UIDefinitions.FILES_WINDOW_GUID)
                {
                    bbiViewFiles.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.DATAPOINTLIST_WINDOW_GUID)
                {
                    bbiViewCYTEZADatapointList.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.HISTORY_WINDOW_GUID)
                {
                    bbiViewHistory.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.COLORS_WINDOW_GUID)
                {
                    bbiViewColors.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.NETWORKS_WINDOW_GUID)
                {
                    bbiViewNetwork.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.COMMUNICATION_WINDOW_GUID)
                {
                    bbiViewCommunication.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.COMPONENTS_WINDOW_GUID)
                {
                    bbiViewComponents.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.COMPONENT_PROPERTIES_WINDOW_GUID)
                {
                    bbiViewComponentProperties.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.LAYER_CONTROL_WINDOW_GUID)
                {
                    bbiViewLayers.Down = panel.Visible;
                    continue;
                }
                if (panel.ID == UIDefinitions.TRANSLATORDICITONARY_CONTROL_WINDOW_GUID)
                {
                    bbiViewTranslator.Down = panel.Visible;
                    continue;
                }
            }
        }
        #endregion
        #region EventHandler

        /// <summary>
        /// Writes the current window layout to the settings file path the presenter supplies. A
        /// failure is traced and reported, and the form keeps running.
        /// </summary>
        private void bbSaveDefaults_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaveEditorWindowSettings(_Presenter.GetWindowSettingsConfigFile());
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        private void bbiAboutSydefen_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnAbout();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// The form is passed so the presenter can use it as the owner or parent for help.
        /// </summary>
        private void bbiHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnHelp(this);
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// One shared handler for all view-toggle buttons. The panel comes from the button's Tag,
        /// and the button's Down state after the click is sent as the requested visibility.
        /// </summary>
        private void bbiToggleViewVisibilityClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Unboxing throws if Tag is null or not a Guid. The catch below turns that into a
                // traced error and a message box.
                Guid PanelID = (Guid)e.Item.Tag;
                bool ButtonState = (e.Item as BarButtonItem).Down;

                _Presenter.ToggleDockPanelVisibility(PanelID, ButtonState);
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Sets the Down state of every registered toggle button whose Tag equals ID. The loop does
        /// not stop at the first match, so duplicate tags would all be updated. An ID that matches
        /// no button changes nothing.
        /// </summary>
        public void UpdateSingleButtonStateForTogglingVisibility(Guid ID, bool Visible)
        {
            try
            {
                foreach (BarButtonItem item in _TogglingDockPanelsBarButtonItems)
                {
                    if ((Guid)item.Tag == ID)
                    {
                        item.Down = Visible;
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// This handler and the arrange, rotate and flip handlers below only forward to the
        /// presenter method of the same name. Errors are traced with stack text and their message
        /// is shown to the user.
        /// </summary>
        private void bbiArrange5AligneBringToFront_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnBringToFront();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiArrange5AligneSendToBack_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnSendToBack();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiArrange6OneBackward_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnOneBackward();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiArrange6OneForward_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnOneForward();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Rotates by a fixed 90 degrees to the left, handled by the presenter. The matching right
        /// rotation follows.
        /// </summary>
        private void bbiArrangeRotate90Left_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnRotate90Left();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiArrangeRotate90Right_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnRotate90Right();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiArrangeRotateFurtherRotateSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            ;
        }

        private void bbiArrangeRotateFlipHorizontal_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnFlipHorizontal();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiArrangeRotateFlipVertical_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnFlipVertical();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        /// <summary>
        /// Clearing ShowCustomizationMenu stops the ribbon's built-in customization context menu
        /// from opening.
        /// </summary>
        private void ribbon_ShowCustomizationMenu(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
        {
            e.ShowCustomizationMenu = false;
        }

        /// <summary>
        /// The clipboard handlers hand Paste, Cut and Copy to the presenter, with the same
        /// trace-and-report error handling.
        /// </summary>
        private void bbEditPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnEditPaste();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbEditCut_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnEditCut();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbEditCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnEditCopy();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Only writes a trace line. The undo button's down change starts no action here.
        /// </summary>
        private void bbiTitleUndo_DownChanged(object sender, ItemClickEventArgs e)
        {
            SimpleTrace.Info("bbiTitleUndo_DownChanged");
        }

        /// <summary>
        /// Only writes a trace line, the same as the undo handler above.
        /// </summary>
        private void bbiTitleRedo_DownChanged(object sender, ItemClickEventArgs e)
        {
            SimpleTrace.Info("bbiTitleRedo_DownChanged");
        }

        /// <summary>
        /// Select all and deselect all are also forwarded to the presenter, with the same error
        /// handling.
        /// </summary>
        private void bbiSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnSelectAll();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void bbiDeselectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnDeselectAll();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// The sender is the page element, and the position is taken relative to it. Errors are
        /// only traced, not shown, so a failing mouse-move event never opens a dialog for each
        /// move.
        /// </summary>
        private void MainformPresenter_OnNotifyPageMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Both casts throw if the sender is not a FrameworkElement. That case is only
                // traced.
                UpdateDisplayMousePosition((System.Windows.FrameworkElement)sender, e.GetPosition((System.Windows.FrameworkElement)sender));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clamps the point into the page bounds and writes whole-pixel X and Y captions. Example:
        /// on a page 800 wide, X = -12 shows "X: 0 px", X = 815.7 shows "X: 800 px", and X = 312.9
        /// shows "X: 312 px" because the int cast truncates.
        /// </summary>
        private void UpdateDisplayMousePosition(System.Windows.FrameworkElement Page, Point NewPoint)
        {
            Double NewValueX = NewPoint.X;
            Double NewValueY = NewPoint.Y;
            // Values below zero and values above ActualWidth are handled separately, so only one
            // bound applies to a given value.
            if (NewValueX < 0)
            {
                NewValueX = 0;
            }
            else if (NewValueX > Page.ActualWidth)
            {
                NewValueX = Page.ActualWidth;
            }

            if (NewValueY < 0)
            {
                NewValueY = 0;
            }
            else if(NewValueY > Page.ActualHeight)
            {
                NewValueY = Page.ActualHeight;
            }
            // The captions show the clamped values, not the raw ones.
            lMousePositionX.Caption = ("X: " + Convert.ToString((int)NewValueX) + " px");
            lMousePositionY.Caption = ("Y: " + Convert.ToString((int)NewValueY) + " px");
        }

        /// <summary>
        /// Snaps the zoom value to a multiple of the track bar's LargeChange. Worked with
        /// LargeChange 10: any value from 91 to 99 becomes 100 (93 + 10 - 3). Any value from 101 to
        /// 109 also becomes 100 (104 - 4). Outside that window, 57 rounds up to 60 and 53 rounds
        /// down to 50. Values already on a multiple, including 90, 100 and 110, are left alone.
        /// </summary>
        private void SmoothZoomBarInput(DevExpress.XtraBars.BarEditItem zoom)
        {
            int LargeChange = repositoryItemZoomTrackBar1.LargeChange;
            // The remainder is how far the value sits above the lower multiple. A remainder of
            // zero means no change.
            int RestForLargeChanges = ((Convert.ToInt32(zoom.EditValue)) % LargeChange);
            if (RestForLargeChanges != 0)
            {
                // The window of 91 to 109 is checked first, so values near 100 go to the nearest
                // step in that window, not through the threshold rule below.
                if (Convert.ToInt32(zoom.EditValue) > 90 && Convert.ToInt32(zoom.EditValue) < 110)
                {
                    if (Convert.ToInt32(zoom.EditValue) > 90 && Convert.ToInt32(zoom.EditValue) < 100)
                    {
                        zoom.EditValue = (Convert.ToInt32(zoom.EditValue) + LargeChange - RestForLargeChanges);
                    }
                    // This reads the value after the block above may have changed it. A value set
                    // to 100 there fails the greater-than-100 test, so it is not moved again.
                    if (Convert.ToInt32(zoom.EditValue) < 110 && Convert.ToInt32(zoom.EditValue) >  100)
                    {
                        zoom.EditValue = (Convert.ToInt32(zoom.EditValue) - RestForLargeChanges);
                    }
                }
                else if(RestForLargeChanges >= 5)
                {
                    // If rounding up would pass the track bar Maximum, the value is left as it is
                    // rather than rounded down.
                    if (Convert.ToInt32(zoom.EditValue) + LargeChange - RestForLargeChanges <= repositoryItemZoomTrackBar1.Maximum)
                    {
                        zoom.EditValue = (Convert.ToInt32(zoom.EditValue) + LargeChange - RestForLargeChanges);
                    }
                }
                else if(Convert.ToInt32(zoom.EditValue) - RestForLargeChanges >= repositoryItemZoomTrackBar1.Minimum)
                {
                    zoom.EditValue = (Convert.ToInt32(zoom.EditValue) - RestForLargeChanges);
                }
            }
        }

        /// <summary>
        /// Builds the "Diagnosis" ribbon page in code, with a Testing group and a Tools group. Each
        /// call creates and adds a new page, so calling it twice gives two pages. Any failure is
        /// traced and no page is added.
        /// </summary>
        public void CreateSpecialMenus()
        {
            try
            {
                // The new items are created with amFile's BarManager, so they join the same
                // manager as the designer-built items.
                DevExpress.XtraBars.BarManager manager = amFile.Manager;
                DevExpress.XtraBars.Ribbon.RibbonPage rpDiagnosis = new DevExpress.XtraBars.Ribbon.RibbonPage("Diagnosis");
                DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgTesting = new DevExpress.XtraBars.Ribbon.RibbonPageGroup("&Testing");
                rpDiagnosis.Groups.Add(rpgTesting);
                // The ampersand in a caption marks the keyboard access letter. "&Create" makes C
                // the access key.
                DevExpress.XtraBars.BarButtonItem bbiCreateAllComponents = new DevExpress.XtraBars.BarButtonItem(manager, "&Create all Components");
                bbiCreateAllComponents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiCreateAllComponents_ItemClick);
                rpgTesting.ItemLinks.Add(bbiCreateAllComponents);
                DevExpress.XtraBars.BarButtonItem bbiCreateContainerComponents = new DevExpress.XtraBars.BarButtonItem(manager, "C&reate Container Components ");
                bbiCreateContainerComponents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiCreateContainerComponents_ItemClick);
                rpgTesting.ItemLinks.Add(bbiCreateContainerComponents);
                DevExpress.XtraBars.BarButtonItem bbiCopynPasteTest = new DevExpress.XtraBars.BarButtonItem(manager, "C&opy and Paste Test");
                bbiCopynPasteTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiCopynPasteTests_ItemClick);
                rpgTesting.ItemLinks.Add(bbiCopynPasteTest);

                DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup("T&ools");
                rpDiagnosis.Groups.Add(rpgTools);
                DevExpress.XtraBars.BarButtonItem bbiShowComponentCreationHelper = new DevExpress.XtraBars.BarButtonItem(manager, "Components Creation &Helper");
                bbiShowComponentCreationHelper.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiShowComponentCreationForm_ItemClick);
                rpgTools.ItemLinks.Add(bbiShowComponentCreationHelper);

                DevExpress.XtraBars.BarButtonItem bbiExceptionDialog = new DevExpress.XtraBars.BarButtonItem(manager, "Launch exception dialog");
                bbiExceptionDialog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiExceptionDialog_ItemClick);
                rpgTools.ItemLinks.Add(bbiExceptionDialog);

                DevExpress.XtraBars.BarButtonItem bbiShowModules = new DevExpress.XtraBars.BarButtonItem(manager, "Show Modules");
                bbiShowModules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiShowModules_ItemClick);
                rpgTools.ItemLinks.Add(bbiShowModules);

                DevExpress.XtraBars.BarButtonItem bbiShowMediaLibrary = new DevExpress.XtraBars.BarButtonItem(manager, "Show Media Library");
                bbiShowMediaLibrary.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiShowMediaLibrary_ItemClick);
                rpgTools.ItemLinks.Add(bbiShowMediaLibrary);

                DevExpress.XtraBars.BarButtonItem bbiShowColorPicker = new DevExpress.XtraBars.BarButtonItem(manager, "Show Color Picker");
                bbiShowColorPicker.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiShowColorPicker_ItemClick);
                rpgTools.ItemLinks.Add(bbiShowColorPicker);

                DevExpress.XtraBars.BarButtonItem bbiCreateIconList = new DevExpress.XtraBars.BarButtonItem(manager, "Create Component Icon List");
                bbiCreateIconList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiCreateIconList_ItemClick);
                rpgTools.ItemLinks.Add(bbiCreateIconList);

                DevExpress.XtraBars.BarButtonItem bbiMeasureControlCreation = new DevExpress.XtraBars.BarButtonItem(manager, "Measure Control Creation");
                bbiMeasureControlCreation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiMeasureControlCreation_ItemClick);
                rpgTools.ItemLinks.Add(bbiMeasureControlCreation);

                DevExpress.XtraBars.BarButtonItem bbiBackgroundMediaEditorUserControl = new DevExpress.XtraBars.BarButtonItem(manager, "Show BackgroundMediaEditorUserControl");
                bbiBackgroundMediaEditorUserControl.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiBackgroundMediaEditorUserControl_ItemClick);
                rpgTools.ItemLinks.Add(bbiBackgroundMediaEditorUserControl);

                // The caption says "Garbage Collection", and the button is wired to
                // bbiOutputProjectImages_ItemClick, which forces a full collection.
                DevExpress.XtraBars.BarButtonItem bbiOutputProjectImages = new DevExpress.XtraBars.BarButtonItem(manager, "Garbage Collection");
                bbiOutputProjectImages.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiOutputProjectImages_ItemClick);
                rpgTools.ItemLinks.Add(bbiOutputProjectImages);

                DevExpress.XtraBars.BarButtonItem bbiCreateComponentList = new DevExpress.XtraBars.BarButtonItem(manager, "Create Component List");
                bbiCreateComponentList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiCreateComponentList_ItemClick);
                rpgTools.ItemLinks.Add(bbiCreateComponentList);

                DevExpress.XtraBars.BarButtonItem bbiSemanticSolutionCheck = new DevExpress.XtraBars.BarButtonItem(manager, "Semantic Solution Check");
                bbiSemanticSolutionCheck.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiSemanticSolutionCheck_ItemClick);
                rpgTools.ItemLinks.Add(bbiSemanticSolutionCheck);

                DevExpress.XtraBars.BarButtonItem bbiCleanSolution = new DevExpress.XtraBars.BarButtonItem(manager, "Clear DefaultDict");
                bbiCleanSolution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiCleanSolution_ItemClick);
                rpgTools.ItemLinks.Add(bbiCleanSolution);

                DevExpress.XtraBars.BarButtonItem bbiImportImages = new DevExpress.XtraBars.BarButtonItem(manager, "Import Images");
                bbiImportImages.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiImportImages_ItemClick);
                rpgTools.ItemLinks.Add(bbiImportImages);

                // Calls the presenter's OnCheckSPsInSameNet. That handler has no try/catch of its
                // own.
                DevExpress.XtraBars.BarButtonItem bbiLinkedSPs = new DevExpress.XtraBars.BarButtonItem(manager, "Show SPs in same Net");
                bbiLinkedSPs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(BbiCheckSPsInSameNet_ItemClick);
                rpgTools.ItemLinks.Add(bbiLinkedSPs);

                // This inner try means a failure while reading the upload setting drops only this
                // check item. The rest of the Diagnosis page is still added.
                try
                {
                    // The check item starts checked or unchecked according to the stored
                    // solution-upload setting.
                    DevExpress.XtraBars.BarCheckItem CheckItemSolutionUpload = new DevExpress.XtraBars.BarCheckItem(manager, EditorConfigSettingsManager.Singleton.GetSolutionFileUploadSetting());
                    // The starting caption is set here. The CheckedChanged handler keeps it in
                    // step with later clicks.
                    if (CheckItemSolutionUpload.Checked)
                    {
                        CheckItemSolutionUpload.Caption = "Upload";
                    }
                    else
                    {
                        CheckItemSolutionUpload.Caption = "Don't Upload";
                    }
                    CheckItemSolutionUpload.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(bbiCheckItemSolutionUpload_CheckedChanged);
                    rpgTools.ItemLinks.Add(CheckItemSolutionUpload);
                    
                    
                }
                catch (Exception ex)
                {
                    // Only the message is traced here, not the full exception text.
                    SimpleTrace.Error(ex.Message);
                }

                // The page is added only after all of its groups and items are built. An exception
                // earlier in the outer try leaves the ribbon without it.
                ribbon.Pages.Add(rpDiagnosis);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void BbiCheckSPsInSameNet_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Presenter.OnCheckSPsInSameNet();
        }

        /// <summary>
        /// Updates the caption to match the new checked state and saves the upload setting at once.
        /// The value is set before SaveConfigValuesToFile so that the file gets the new value.
        /// Errors are only traced.
        /// </summary>
        private void bbiCheckItemSolutionUpload_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The as-cast gives null if the sender is not a BarCheckItem. The following member
                // access then throws into the catch.
                bool bUpload = (sender as DevExpress.XtraBars.BarCheckItem).Checked;
                if (bUpload == true)
                {
                    (sender as DevExpress.XtraBars.BarCheckItem).Caption = "Upload";
                }
                else
                {
                    (sender as DevExpress.XtraBars.BarCheckItem).Caption = "Don't Upload";
                }
                // The setting is written to its file on every toggle, not only when the editor
                // closes.
                EditorConfigSettingsManager.Singleton.SetSolutionFileUploadSetting(bUpload);
                ((ISettingsManager)EditorConfigSettingsManager.Singleton).SaveConfigValuesToFile();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Starts the image import through the presenter, without local error handling.
        /// </summary>
        private void bbiImportImages_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Presenter.OnImagesImport();
        }

        /// <summary>
        /// The info box appears only after the presenter returns. The measurement results
        /// themselves go to the log, not the dialog.
        /// </summary>
        private void bbiMeasureControlCreation_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Presenter.MeasureControlCreation();
            MsgBoxes.Info("Measuring complete check the log!");
        }
        /// <summary>
        /// The whole icon list comes back as one string and is shown as-is in an info box.
        /// </summary>
        private void bbiCreateIconList_ItemClick(object sender, ItemClickEventArgs e)
        {
            String IconList = Sydefen.Editor.UI.Diagnosis.IconListCreator.CreateComponentIconList();
            MsgBoxes.Info(IconList);
        }
        private void bbiShowColorPicker_ItemClick(object sender, ItemClickEventArgs e)
        {
        }
        /// <summary>
        /// Runs the presenter's copy-and-paste test, with the same trace-and-report error handling.
        /// </summary>
        private void bbiCopynPasteTests_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.OnCopynPasteTest();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// The using block disposes the modules dialog after its modal loop ends. Initialize runs
        /// before ShowDialog so the dialog has its contents when it opens, and this form is passed
        /// as its owner.
        /// </summary>
        private void bbiShowModules_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (ProcessModulesForm DlgModules = new ProcessModulesForm())
            {
                DlgModules.Initialize();
                DlgModules.ShowDialog(this);
            }
        }

        /// <summary>
        /// Gives the media library dialog the presenter's global media manager before it is shown
        /// modally. No owner window is passed.
        /// </summary>
        private void bbiShowMediaLibrary_ItemClick(object sender, ItemClickEventArgs e)
        {          
                Sydefen.UI.MediaLibraryForm DlgMediaLibrary = new Sydefen.UI.MediaLibraryForm();
                DlgMediaLibrary.SetGlobalMediaManager(_Presenter.GetGlobalMediaManager());
                DlgMediaLibrary.ShowDialog();
        }
        /// <summary>
        /// Follows the same pattern as the media library: inject the global media manager, then
        /// show the dialog modally.
        /// </summary>
        private void bbiBackgroundMediaEditorUserControl_ItemClick(object sender, ItemClickEventArgs e)
        {
            Sydefen.Editor.UI.Test.TestForm DlgTest = new Sydefen.Editor.UI.Test.TestForm();
            DlgTest.SetGlobalMediaManager(_Presenter.GetGlobalMediaManager());
            DlgTest.ShowDialog();
        }
        /// <summary>
        /// Forces a full garbage collection, waits for finalizers, and then collects again. The
        /// second pass frees objects whose finalizers ran during the wait. The "Finished!" box
        /// appears only after all three steps return.
        /// </summary>
        private void bbiOutputProjectImages_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                GC.Collect(GC.MaxGeneration);
                GC.WaitForPendingFinalizers();
                GC.Collect(GC.MaxGeneration);
                MsgBoxes.Info("Finished!");
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Confirms with "List created!" only if the presenter call did not throw.
        /// </summary>
        private void bbiCreateComponentList_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.CreateComponentList();
                MsgBoxes.Info("List created!");
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        /// <summary>
        /// Starts the presenter's semantic check of the solution. Only failures are reported here;
        /// any result display is up to the presenter.
        /// </summary>
        private void bbiSemanticSolutionCheck_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _Presenter.CheckSolutionSemantics();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }
    }
}
