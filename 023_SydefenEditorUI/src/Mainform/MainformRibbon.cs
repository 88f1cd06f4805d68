/*
 * Main editor window on a DevExpress RibbonForm, holding the ribbon, the dock manager, the
 * status-bar labels and a WPF page container hosted in ClientAreaHost. The constructor prepares
 * the controls and restores the saved window position. Initialize then attaches the presenter and
 * subscribes to its mouse-move notification and to the page container's zoom notification, and
 * UnInitialize removes both handlers. After that the presenter drives the window through UpdateUI,
 * one command with an untyped value per call, which sets the title, status labels, grid, license
 * and autosave indicators and calls back into the presenter for snap-to-grid and grid size. The
 * getter methods hand the presenter the form, ribbon, dock manager, page container and undo/redo
 * controls.
 */
namespace Sydefen.Editor.UI.Mainform
{
	using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Sydefen;
    using Sydefen.Definitions;
    using Sydefen.Editor.Definitions;
    using Sydefen.Editor.UI.Dialogs;
    using Sydefen.Editor.UI.Dialogs.PreviewDialogs.ActionLog;
    using Sydefen.Editor.UI.Dialogs.SettingsDialogs;
    using Sydefen.Editor.UI.Dialogs.Toolbox;
    using Sydefen.Editor.UI.Dialogs.Toolbox.Tabs.Components;
    using Sydefen.Editor.UI.Dialogs.Translation;
    using Sydefen.Editor.UI.Frames;
    using Sydefen.Editor.UI.UndoRedo;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using Sydefen.ComponentModel;
    using Sydefen.Definitions.Reflection;
    using Sydefen.Editor.Definitions.PageTranslation;
    using Sydefen.Editor.Tools;
    using Sydefen.Editor.UI.Dialogs.Lookup;
    using Sydefen.Editor.UI.Dialogs.Lookup.UserManagement;
    using Sydefen.Editor.WpfControls;
    using Sydefen.Editor.WpfControls.BehaviorWindow;
    using Sydefen.Facade.Editor;
    using Sydefen.Facade.FrontEnd;
    using Sydefen.Resources;
    using Sydefen.UI.Resources;
    using Sydefen.UI.Tools.FileDialogs;
    using Sydefen.Utils.Registries;
    using Sydefen.Utils.OperatingSystemSpecifics;
    using Sydefen.Utils;
    using Sydefen.UI.Tools.Files;
    using Sydefen.ComponentModel.ComponentTypeInfo.IEC61499.Editor;
    using Sydefen.Packets.Definitions;
    using Sydefen.Editor.Definitions.PageTranslation.Languages;
    using Sydefen.Resources.CYTEZA;
    using Sydefen.Components.Resources.AllComponents;
    using System.Windows.Forms;
    using Sydefen.Frontend.Definition;
    using DevExpress.XtraBars.Utils;
    using DevExpress.XtraEditors.Controls;
    using Sydefen.Communication.Frontend;
    using Sydefen.Editor.UI.CustomizedDevExpress;
    using DevExpress.XtraEditors.Colorful;
    using Sydefen.Editor.UI.Dialogs.SoftLicense;
    using System.Net.NetworkInformation;
    using Sydefen.Editor.Controller.OperatingSystemSpecifics;
    using Sydefen.Layer.Communication.Entities;

    /// <summary>
    /// Hauptfenster des SydeFen Editors
    /// </summary>
    /// <remarks>
    /// Technische Details:
    /// - In DEvExpress Plattform
    /// </remarks>
    public partial class MainFormRibbon : DevExpress.XtraBars.Ribbon.RibbonForm, ISydefenEditorMainApplicationUI
    {
        /// <summary>
        /// Fields for the ribbon pages, groups and items, the status bar, docking, client-area
        /// toolbar and alert control; the constructor and UpdateUI reach these controls directly
        /// through the fields.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbStart;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private System.Windows.Forms.Panel ClientPanel;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu amFile;
        private DevExpress.XtraBars.BarSubItem bbiFileNew;
        private DevExpress.XtraBars.BarSubItem bbiFileOpen;
        private DevExpress.XtraBars.BarButtonItem bbEditPaste;
        private DevExpress.XtraBars.BarButtonItem bbiFileSaveAs;
        private DevExpress.XtraBars.BarSubItem bbiFilePrinter;
        private DevExpress.XtraBars.BarButtonItem bbClose;
        private DevExpress.XtraBars.BarButtonItem bbiFilePageSetup;
        private DevExpress.XtraBars.BarButtonItem bbiFilePrintPreview;
        private DevExpress.XtraBars.BarButtonItem bbiFilePrint;
        private DevExpress.XtraBars.BarButtonItem bbEditCut;
        private DevExpress.XtraBars.BarButtonItem bbEditCopy;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgStartClipboard;
        private DevExpress.XtraBars.BarButtonItem bbiSaveSolution;
        private DevExpress.XtraBars.BarButtonItem bbiTitleUndo;
        private DevExpress.XtraBars.BarButtonItem bbiTitleRedo;
        private Sydefen.Editor.UI.UndoRedo.UndoRedoPopUpContainer UndoPopUpContainer;
        private Sydefen.Editor.UI.UndoRedo.UndoRedoPopUpContainer RedoPopUpContainer;
        private DevExpress.XtraBars.BarButtonItem bbiStartNewProject;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgStartProject;
        private DevExpress.XtraBars.BarButtonItem bbiStartSaveAs;
        private DevExpress.XtraBars.BarButtonItem bbiStartTestingLoadInClient;
        private DevExpress.XtraBars.BarButtonItem bbiStartAddPage;
        private DevExpress.XtraBars.BarButtonItem bbiStartSimulation;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbProject;
        private DevExpress.XtraBars.BarButtonItem bbiLoadFromServer;
        private DevExpress.XtraBars.BarButtonItem bbiDeployOnServer;
        private DevExpress.XtraBars.BarButtonItem bbiFileNewProject;
        private DevExpress.XtraBars.BarButtonItem bbiFileNewPage;
        private DevExpress.XtraBars.BarButtonItem bbiFileNewMasterPage;
        private DevExpress.XtraBars.BarButtonItem bbiCloseProject;
        private DevExpress.XtraBars.BarButtonItem bbiFileLoadProjectFromServer;
        private DevExpress.XtraBars.BarButtonItem bbiDEeployProjectOnServer;
        private DevExpress.XtraBars.BarButtonItem bbiFileExitApplication;
        private DevExpress.XtraBars.BarButtonItem bbiFileExportProject;
        private DevExpress.XtraBars.BarButtonItem bbiFileLoadBackup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgStartArrange;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgStartLicence;
        private DevExpress.XtraBars.BarButtonItem bbiProjectAddNewPage;
        private DevExpress.XtraBars.BarButtonItem bbiProjectRemovePage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgProjectPages;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgProjectTesting;
        private DevExpress.XtraBars.BarButtonItem bbiProgramSettings;
        private DevExpress.XtraBars.BarButtonItem bbiExportComponents;
        private DevExpress.XtraBars.BarButtonItem bbiFastAccessHelp;
        private DevExpress.XtraBars.BarButtonItem bbiImportComponents;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpTools;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpView;
        private DevExpress.XtraBars.BarButtonItem bbiFileImportProject;
        private DevExpress.XtraBars.BarButtonItem bbiStartProjectInformation;
        private DevExpress.XtraBars.BarButtonItem bbiProjectUserAdministration;
        private DevExpress.XtraBars.BarButtonItem bbiStartAlignmentCenter;
        private DevExpress.XtraBars.BarButtonItem bbiProjectUserPageAdministartion;
        private DevExpress.XtraBars.BarButtonItem bbiToolsEts3XmlExport;
        private DevExpress.XtraBars.BarButtonItem bbiStartShapesRect;
        private DevExpress.XtraBars.BarButtonItem bbiStartShapesCircle;
        private DevExpress.XtraBars.BarButtonItem bbiStartShapesTriangle;
        private DevExpress.XtraBars.BarButtonItem bbiStartArrangeHorizontalCenter;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgViewWindows;
        private DevExpress.XtraBars.BarButtonItem bbiViewNetwork;
        private DevExpress.XtraBars.BarButtonItem bbiViewCommunication;
        private DevExpress.XtraBars.BarButtonItem bbiViewRestoreDefaultSettings;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgViewRestoreDefaultSettings;
        private DevExpress.XtraBars.BarButtonItem bbiStartShapesLine;
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiDesignColor;
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiDesignImages;
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiDesignMovie;
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiDesignAudio;
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiDesignData;
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiDesignPage;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange1;
        private DevExpress.XtraBars.BarButtonItem bbiArrange1SetEvenHorizontalSpacing;
        private DevExpress.XtraBars.BarButtonItem bbiArrange1IncreaseHorizontalSpacing;
        private DevExpress.XtraBars.BarButtonItem bbiArrange1ReduceHorizontalSpacing;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange2;
        private DevExpress.XtraBars.BarButtonItem bbiArrange2SetEvenVerticalSpacing;
        private DevExpress.XtraBars.BarButtonItem bbiArrange2IncreaseVerticalSpacing;
        private DevExpress.XtraBars.BarButtonItem bbiArrange2ReduceVerticalSpacing;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange3;
        private DevExpress.XtraBars.BarButtonItem bbiArrange3AligneLeft;
        private DevExpress.XtraBars.BarButtonItem bbiArrange3AligneHorizintalCenter;
        private DevExpress.XtraBars.BarButtonItem bbiArrange3AligneRight;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange4;
        private DevExpress.XtraBars.BarButtonItem bbiArrange4AligneTop;
        private DevExpress.XtraBars.BarButtonItem bbiArrange4AlignVerticalCenter;
        private DevExpress.XtraBars.BarButtonItem bbiArrange4AligneBottom;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange5;
        private DevExpress.XtraBars.BarButtonItem bbiArrange5AligneBringToFront;
        private DevExpress.XtraBars.BarButtonItem bbiArrange5AligneSendToBack;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange6;
        private DevExpress.XtraBars.BarButtonItem bbiArrange6OneForward;
        private DevExpress.XtraBars.BarButtonItem bbiArrange6OneBackward;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange7;
        private DevExpress.XtraBars.BarButtonItem bbiArrange7AlignToMatrix;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange8;
        private DevExpress.XtraBars.BarButtonItem bbiArrange8Rotate;
        private DevExpress.XtraBars.BarButtonItem bbiArrange83DSettings;
        private DevExpress.XtraBars.BarButtonItem bbiArrange7AlignToGrid;
        private DevExpress.XtraBars.PopupMenu pmArrangeRotate;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeRotate90Right;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeRotate90Left;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeRotateFlipHorizontal;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeRotateFlipVertical;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeRotateFurtherRotateSettings;
        private DevExpress.XtraBars.BarButtonItem bbipuProjectAddNewMasterPage;
        private DevExpress.XtraBars.BarButtonItem bbipuProjectAddNewPage;
        private DevExpress.XtraBars.PopupMenu pmAddNewPage;
        private DevExpress.XtraBars.BarButtonItem bbiCloseSolution;
        private DevExpress.XtraBars.BarSubItem bsiFileAdd;
        private DevExpress.XtraBars.BarButtonItem bbiFileAddSolution;
        private DevExpress.XtraBars.BarButtonItem bbiFileAdd;
        private DevExpress.XtraBars.BarButtonItem bbiFileAddNewProject;
        private DevExpress.XtraBars.BarButtonItem bbiAddExistingProject;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpHelp;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgHelpHelp;
        private DevExpress.XtraBars.BarButtonItem bbiHelp;
        private DevExpress.XtraBars.BarButtonItem bbiAboutSydefen;
        private DevExpress.XtraBars.BarButtonItem bbiHelpHelpCheckForUpdates;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgProjectSelection;
        private DevExpress.XtraBars.BarButtonItem bbiSelectAll;
        private DevExpress.XtraBars.BarButtonItem bbiDeselectAll;
        private DevExpress.XtraBars.BarButtonItem bbiStartRemovePage;
        private DevExpress.XtraBars.BarButtonItem bbiFastAccessAboutSydefen;
        private DevExpress.XtraBars.BarButtonItem bbiFastAccesCheckForUpdates;
        private DevExpress.XtraBars.BarButtonItem bbiProjectStyleStyleDesigner;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgProjectStyleDesign;
        private DevExpress.XtraBars.BarButtonItem bbProgramSettings;
        private DevExpress.XtraBars.BarButtonItem bbiNewSolution;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem bbiAddExistingPage;
        private DevExpress.XtraBars.BarButtonItem bbiAddExistingMasterPage;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraBars.BarButtonItem bbiViewSolution;
        private DevExpress.XtraBars.BarButtonItem bbiViewComponentProperties;
        private DevExpress.XtraBars.BarButtonItem bbiViewComponents;
        private DevExpress.XtraBars.BarButtonItem bbiViewFiles;
        private DevExpress.XtraBars.BarButtonItem bbiViewColors;
        private DevExpress.XtraBars.BarButtonItem bbiViewCYTEZADatapointList;
        private DevExpress.XtraBars.BarButtonItem bbiViewHistory;
        private DevExpress.XtraBars.BarButtonItem bbiViewSaveDefaultSettings;
        private Sydefen.Editor.UI.CustomizedDevExpress.CustomDockManager dockManager1;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgProjectLicense;
        private System.Windows.Forms.Integration.ElementHost ClientAreaHost;
        private Sydefen.Editor.WpfControls.EditorPageContainerControl editorPageContainerControl1;
        private DevExpress.XtraBars.BarButtonItem bbiViewLayers;
        private DevExpress.XtraBars.BarButtonItem bbiClose;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar ClientAreaToolbar;
        private DevExpress.XtraBars.BarStaticItem lMousePositionX;
        private DevExpress.XtraBars.BarStaticItem lMousePositionY;
        private DevExpress.XtraBars.BarButtonItem bGridVisible;
        private DevExpress.XtraBars.BarButtonItem bGridOn;
        private DevExpress.XtraBars.BarStaticItem lZoomValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar repositoryItemZoomTrackBar1;
        private DevExpress.XtraBars.BarButtonItem bZoomFitToPage;
        private DevExpress.XtraBars.BarStaticItem lblPageName;
        private DevExpress.XtraBars.BarStaticItem lblPageState;
        private DevExpress.XtraBars.BarEditItem zoomTrackBarControl_1;
        private DevExpress.XtraBars.BarButtonItem bbiViewTranslator;
        private DevExpress.XtraBars.BarListItem bliRecentSolutionFiles;
        private DevExpress.XtraBars.BarButtonItem bbiUITranslatorDialog;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgUITranslator;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgUserManagement;
        private DevExpress.XtraBars.BarButtonItem bbiConfigureUserManagement;
        private DevExpress.XtraBars.BarButtonItem bbiSoftLicense;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarEditItem cbeGridSpacing;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraBars.BarButtonItem bbiLicenseInfo;
        private DevExpress.XtraBars.BarEditItem mpbcAutosave;
        private DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar repositoryItemMarqueeProgressBar1;
        private DevExpress.XtraBars.Alerter.AlertControl alertControl1;
        private DevExpress.XtraBars.BarButtonItem bbiUpload;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDownloadUpload;
        private DevExpress.XtraBars.BarButtonItem bbiDownload;
        private DevExpress.XtraBars.BarButtonItem bbiFastAccesWebSupport;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange10;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeTop;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeBottom;
        private DevExpress.XtraBars.BarButtonGroup bbgStartArrange9;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeLeft;
        private DevExpress.XtraBars.BarButtonItem bbiArrangeRight;
        private DevExpress.XtraBars.BarButtonItem barBtnNetInfo;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem bbiGetNetInfo;

        private List<BarButtonItem> _TogglingDockPanelsBarButtonItems = new List<BarButtonItem>();
        /// <summary>
        /// Das Argument mit dem der Editor bei Programmstart parametriert wurde oder null
        /// </summary>
        private string[] _Arguments = null;

        /// <summary>
        /// der Mainform Presenter
        /// </summary>
        private IMainformPresenterEditor _Presenter = null;

        /// <summary>
        /// Dieser Juch soll verhindern, 
        /// dass bei einem Zoomänderungsnotification vom BackendPresenter 
        /// das ChangeEvent Methode der ZookTrackBar ausgelöst wird
        /// </summary>
        private bool BlockUpdateZoomBar = false;
        /// <summary>
        /// Routine
        /// </summary>
        /// <param name="args"></param>
        public MainFormRibbon(string[] args)
        {
            // Runs first because every following line dereferences controls such as dockManager1,
            // ribbon and alertControl1, which must already exist.
            InitializeComponent();
            _Arguments = args;

            // Workaround für Forcieren der Docking Events
            dockManager1.ForceInitialize();
            // Both managers are initialized before the ribbon's bar manager is pointed at
            // dockManager1, so the link is made on fully set-up objects.
            ribbon.ForceInitialize();
            ribbon.Manager.DockManager = dockManager1;
            // The two undo/redo pop-up containers get their mode strings here, before
            // GetUndoControl or GetRedoControl can hand them to the presenter.
            this.UndoPopUpContainer.Initialize("Undo");
            this.RedoPopUpContainer.Initialize("Redo");

            // The window opens with the start page of the ribbon selected, whatever page the
            // designer left active.
            ribbon.SelectedPage = this.rbStart;

            bbiFileNew.Name = "bbiFileNew";
            bbiNewSolution.Name = "bbiNewSolution";

            // Status bar defaults shown until the presenter sends UpdateActivePageName or
            // UpdatePageState.
            lblPageName.Caption = "No Page";
            lblPageState.Caption = "";

            // The handler replaces the progress bar's own text with _AutosaveProgressBarText, so
            // the text shown is whatever SetAutosaveProgressBarText stored last.
            repositoryItemMarqueeProgressBar1.CustomDisplayText += new CustomDisplayTextEventHandler(repositoryItemMarqueeProgressBar1_CustomDisplayText);

            // The autosave indicator starts stopped and hidden; it appears only after UpdateUI
            // receives AutosaveActivation with true, and it animates only after AutosaveProcessBar
            // with true.
            repositoryItemMarqueeProgressBar1.Stopped = true;
            mpbcAutosave.Visibility = BarItemVisibility.Never;
            
            // With close and pin buttons off, the autosave alert offers only the buttons that
            // ShowAutosaveMsg labels.
            alertControl1.ShowCloseButton = false;
            alertControl1.ShowPinButton = false;

            // The extra menus are built only when this check returns true; otherwise the ribbon
            // keeps only its designed items.
            if (TestHelperFunctions.CheckForEnablingMenuRegKey())
            {
                CreateSpecialMenus();
            }
            // The size adjustment below is applied after the stored position and size are read,
            // and only in the normal window state. For example, a restored 1200 x 800 window
            // becomes 1194 x 803, while a maximized or minimized window is left as it is.
            RegistryFunctions.ReadFormPosition(this);
            if (this.WindowState != FormWindowState.Minimized && this.WindowState != FormWindowState.Maximized)
            {
                this.Height += 3;
                this.Width -= 6;
            }

        }

        /// <summary>
        /// Empty until the presenter sends SetAutosaveProgressBarText, so the autosave bar first
        /// shows no text.
        /// </summary>
        private string _AutosaveProgressBarText = String.Empty;

        /// <summary>
        /// Sets the display text on every repaint, so a new value of _AutosaveProgressBarText shows
        /// up the next time the bar is drawn, with no other refresh.
        /// </summary>
        private void repositoryItemMarqueeProgressBar1_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            e.DisplayText = this._AutosaveProgressBarText;
        }

        /// <summary>
        /// Must run before UpdateUI gets any grid command, because those cases call _Presenter,
        /// which is null until this assignment.
        /// </summary>
        public void Initialize(IMainformPresenterEditor mpe)
        {
            _Presenter = mpe;
            // Page mouse moves reach this form only through the presenter, not from the page
            // container directly.
            _Presenter.OnNotifyPageMouseMove += new System.Windows.Input.MouseEventHandler(MainformPresenter_OnNotifyPageMouseMove);
            // Zoom
            (ClientAreaHost.Child as EditorPageContainerControl).OnNotifyZoomValueChanged += MainFormRibbon_OnNotifyZoomValueChanged;
            // Puts the menus into the state for no loaded project, so the window starts that way
            // until the presenter sends MenuesStateChanged.
            UpdateMenusNoProject();
        }

        /// <summary>
        /// Delegate Routine, wird von der UI PageContainer indirekt 
        /// </summary>
        /// <param name="ZoomValue"></param>
        private void MainFormRibbon_OnNotifyZoomValueChanged(int ZoomValue)
        {
            // Mirrors a zoom change from the page container into the status label and the zoom
            // track bar. For example, 150 gives the caption "150 %" and the bar value 150.
            try
            {
                lZoomValue.Caption = Convert.ToString(ZoomValue) + " %";
                // Raised just before the programmatic EditValue assignment so the track bar's
                // change handling can tell it did not come from the user.
                this.BlockUpdateZoomBar = true;
                this.zoomTrackBarControl_1.EditValue = ZoomValue;
            }
            catch (System.Exception ex)
            {
                // If updating fails, the label and bar fall back to 100 %.
                this.BlockUpdateZoomBar = false;
                lZoomValue.Caption = "100 %";
                this.zoomTrackBarControl_1.EditValue = 100;
            }
            finally
            {
                // Runs on both paths, so the flag is false again after every call, whether the
                // update succeeded or not.
                this.BlockUpdateZoomBar = false;
            }
        }

        /// <summary>
        /// Undoes the subscriptions made in Initialize. Removing a newly created delegate works
        /// because delegate removal matches by target and method, not by instance.
        /// </summary>
        public void UnInitialize()
        {
            if (_Presenter != null)
            {
                // The null check lets this run even if Initialize was never called.
                _Presenter.OnNotifyPageMouseMove -= new System.Windows.Input.MouseEventHandler(MainformPresenter_OnNotifyPageMouseMove);
            }
            // The as-cast gives null when the hosted element is not a page container, and then
            // there is nothing to unsubscribe.
            if ((ClientAreaHost.Child as EditorPageContainerControl) != null)
            {
                (ClientAreaHost.Child as EditorPageContainerControl).OnNotifyZoomValueChanged -= MainFormRibbon_OnNotifyZoomValueChanged;
            }
        }

        /// <summary>
        /// Returns the form itself, typed as XtraForm, for callers that work with the base type.
        /// </summary>
        public XtraForm GetMainForm()
        {
            return this as XtraForm;
        }

        public DockManager GetDockManager()
        {
            return dockManager1;
        }

        public RibbonControl GetRibbon()
        {
            return ribbon;
        }

        /// <summary>
        /// A direct cast, so it throws InvalidCastException if ClientAreaHost hosts anything other
        /// than an EditorPageContainerControl; the grid cases of UpdateUI rely on it.
        /// </summary>
        public EditorPageContainerControl GetPageContainer()
        {
            return (EditorPageContainerControl)this.ClientAreaHost.Child;
        }

        /// <summary>
        /// The visible size of the page container's scroll viewer, in WPF units, read fresh from
        /// the hosted control on each call.
        /// </summary>
        public System.Windows.Size GetActualWindowSize()
        {
            return new System.Windows.Size(GetPageContainer().UIScrollViewerActualWidth, GetPageContainer().UIScrollViewerActualHeight);
        }

        public BarListItem GetRecentFilesBarListItem()
        {
            return bliRecentSolutionFiles;
        }

        public UndoRedoPopUpContainer GetUndoControl()
        {
            return this.UndoPopUpContainer;
        }

        public UndoRedoPopUpContainer GetRedoControl()
        {
            return this.RedoPopUpContainer;
        }

        /// <summary>
        /// Update der UI Oberfläche
        /// </summary>
        /// <param name="uuc">Kommendo</param>
        /// <param name="Value">Paramter</param>
        public void UpdateUI(UIUpdateCommand uuc, Object Value)
        {
            // Each command is paired with a value whose type depends on the command; the cases
            // cast or convert it, and any exception from a wrong or null value is handled by the
            // catch at the end.
            try
            {
                switch (uuc)
                {
                    //s  Änderung des Styles 
                    case UIUpdateCommand.UpdateLookStyle:
                        UserLookAndFeel.Default.Style = (LookAndFeelStyle)Value;
                        break;
                    //s  Änderung des Skins 
                    case UIUpdateCommand.UpdateLookSkin:
                        UserLookAndFeel.Default.SkinName = (string)Value;
                        break;
                    // Änderung  Formulartitel 
                    case UIUpdateCommand.UpdateFormTitle:
                        // Convert.ToString turns a null value into an empty string, so both null
                        // and "" give the bare application title. "Plant" gives the title followed
                        // by " : Plant".
                        string tit = Convert.ToString(Value);
                        if (tit == string.Empty)
                        {
                            tit = UIElementTitle.COMPONENTEDITOR_APPLICATION_TITLE;
                        }
                        else
                        {
                            tit = UIElementTitle.COMPONENTEDITOR_APPLICATION_TITLE + " : " + tit;
                        }
                        this.Text = tit;
                        break;
                    // Änderung  Menuestruktur
                    case UIUpdateCommand.MenuesStateChanged:
                        // The value must be a MainformMenuState; UpdateMenus applies the whole
                        // menu state at once.
                        UpdateMenus((MainformMenuState)Value);
                        break;
                    // Infos in der Statusleiste
                    case UIUpdateCommand.UpdateActivePageName:
                        string s = (string)Value;
                        lblPageName.Caption = s;
                        break;
                    case UIUpdateCommand.UpdatePageState:
                        bool b = (bool)Value;
                        // True means unsaved changes, so the label shows the changed text; false
                        // shows the saved text.
                        lblPageState.Caption = b ? IDEFrontendRes.SOLUTION_STATE_CHANGED : IDEFrontendRes.SOLUTION_STATE_SAVED;
                        break;
                    // Infos in der Statusleiste
                    case UIUpdateCommand.EmptyActivePageNameAndState:
                        lblPageState.Caption = string.Empty;
                        lblPageName.Caption = string.Empty;
                        break;
                    case UIUpdateCommand.FixClientAreaContainer_Enable:
                        {
                            // A null value shows the wait screen with the default description; any
                            // other value supplies its own text through ToString.
                            if (Value == null)
                            {
                                this.ShowWaitScreen(UIElementTitle.WAITFORM_WORKING_OPERATION_CAPTION, UIElementTitle.WAITFORM_WORKING_OPERATION_DESCRIPTION);
                            }
                            else
                            {
                                this.ShowWaitScreen(UIElementTitle.WAITFORM_WORKING_OPERATION_CAPTION, Value.ToString());
                            }
                            break;
                        }
                    case UIUpdateCommand.FixClientAreaContainer_Disable:
                        {
                            // Closes the wait screen opened by FixClientAreaContainer_Enable, so
                            // the presenter is expected to send the two commands in pairs.
                            CloseWaitScreen();
                            break;
                        }
                    case UIUpdateCommand.PageContainer_UpdateGridOpacity:
                        EditorPageContainerControl ec_1 = GetPageContainer();
                        ec_1.GridOpacity = Convert.ToDouble(Value);
                        break;
                    case UIUpdateCommand.PageContainer_UpdateGridColor:
                        EditorPageContainerControl ec_2 = GetPageContainer();
                        // The value must be a System.Drawing.Color; it is converted to a WPF brush
                        // because the grid is drawn by the WPF page container.
                        ec_2.GridColor = Sydefen.Utils.ColorTools.ColorConverterHelper.ConvertDrawingColorToSolidColorBrush((System.Drawing.Color)Value);
                        break;
                    case UIUpdateCommand.PageContainer_UpdateGridVisible:
                        // The toggle button is set first and the container reads its state back,
                        // so button and grid always agree.
                        this.bGridVisible.Down = (bool)Value;
                        EditorPageContainerControl ec_4 = GetPageContainer();
                        ec_4.SetGridVisible(this.bGridVisible.Down);
                        // wenn aus gestellt wird soll das Grid on auch ausgeschlaltet werden
                        if (this.bGridVisible.Down)
                        {
                            this.bGridOn.Enabled = true;
                        }
                        else
                        {
                            // Hiding the grid also switches snap-to-grid off in the presenter,
                            // releases the snap button and disables it. Showing the grid again
                            // only re-enables the button and leaves snapping off until the user
                            // turns it on.
                            _Presenter.ActivateSnapToGrid(false);
                            this.bGridOn.Down = false;
                            this.bGridOn.Enabled = false;
                        }
                        break;
                    case UIUpdateCommand.PageContainer_UpdateGridOn:
                        // Achtung wenn dieser Wert gesetzt wird
                        // muss auch Gridvisible true sein
                        this.bGridOn.Down = (bool)Value;
                        // The presenter's snap state follows the button, so true here snaps even
                        // if the grid is hidden; the caller must send this only while the grid is
                        // visible.
                        _Presenter.ActivateSnapToGrid(this.bGridOn.Down);
                        break;
                    case UIUpdateCommand.PageEditingEnabled:
                        bool pageEditing = (bool)Value;
                        EnablePageEditingMenus(pageEditing);
                        break;
                    case UIUpdateCommand.PageContainer_UpdateGridSize:
                        // Convert.ToInt32 rounds a fractional value, so 10.6 becomes 11. The same
                        // size then goes to the page container, the presenter and the spacing
                        // combo box, keeping all three in step.
                        int gridSize = Convert.ToInt32(Value);
                        EditorPageContainerControl ec_3 = GetPageContainer();
                        ec_3.SetGridSize(gridSize, 0.5);
                        _Presenter.SetGridX(gridSize);
                        cbeGridSpacing.EditValue = ParseGridXFromStringAsGridSize(gridSize);
                        break;
                    case UIUpdateCommand.SimulationStateChanged:
                        bool simulation = Convert.ToBoolean(Value);
                        // The boolean is handed to TriggerSimulation, which switches the window
                        // into or out of simulation mode.
                        TriggerSimulation(simulation);
                        break;
                    // lizenz
                    case UIUpdateCommand.ShowLicenseInWindowHeader:
                        {
                            // The license text is shown as the caption of the license-info ribbon
                            // item.
                            string lh = Convert.ToString(Value);
                            bbiLicenseInfo.Caption = lh;
                        }
                        break;
                    // sSoft Lizenzen
                    case UIUpdateCommand.SoftLicenseVisibilityStateChanged:
                        string slv = Convert.ToString(Value);
                        // A null or empty value hides the soft-license item. Any other text shows
                        // it, with the caption formed as the obtain-license prefix, " : " and the
                        // value.
                        if (String.IsNullOrEmpty(slv))
                        {
                            this.bbiSoftLicense.Visibility = BarItemVisibility.Never;
                        }
                        else
                        {
                            this.bbiSoftLicense.Visibility = BarItemVisibility.Always;
                            this.bbiSoftLicense.Caption = IDEFrontendRes.OBTAIN_PROJECT_LICENSE + " : " + slv;
                        }
                        break;
                    case UIUpdateCommand.AutosaveTriggered:
                        // The alert is shown only while _AskAgain is true; after the user opts out
                        // through AutosaveAskAgain, autosave events pass silently.
                        if (_AskAgain)
                        {
                            ShowAutosaveMsg();
                        }
                        break;
                    // ScrollbarStopped
                    case UIUpdateCommand.AutosaveProcessBar:
                        bool bBool = Convert.ToBoolean(Value);
                        // True starts the marquee animation and false stops it; visibility is
                        // controlled separately by AutosaveActivation.
                        if (bBool)
                        {
                            this.repositoryItemMarqueeProgressBar1.Stopped = false;
                        }
                        else
                        {
                            this.repositoryItemMarqueeProgressBar1.Stopped = true;
                        }
                        break;
                    case UIUpdateCommand.AutosaveAskAgain:
                        // The value is inverted: true means "don't ask again", so _AskAgain
                        // becomes false. For example, sending true here and then AutosaveTriggered
                        // shows no alert.
                        _AskAgain = !Convert.ToBoolean(Value);
                        break;
                    case UIUpdateCommand.AutosaveActivation:
                        bool actAutoS = Convert.ToBoolean(Value);
                        // Shows or hides the autosave progress bar in the status bar; hiding does
                        // not stop its animation.
                        if (actAutoS)
                        {
                            mpbcAutosave.Visibility = BarItemVisibility.Always;
                        }
                        else
                        {
                            mpbcAutosave.Visibility = BarItemVisibility.Never;
                        }
                        break;
                    case UIUpdateCommand.SetAutosaveProgressBarText:
                        string barText = Convert.ToString(Value);
                        // Only stored; the bar picks the text up through its CustomDisplayText
                        // handler the next time it is drawn.
                        this._AutosaveProgressBarText = barText;
                        break;
                    case UIUpdateCommand.ToggleComponentPaletteVisibilityRibbonButton:
                        // Flips the down state of the upload button; the value is ignored.
                        this.bbiUpload.Toggle();
                        break;
                }
            }            
            catch (System.Exception e)
            {
                // Every failure is traced with its stack and shown to the user, so no exception
                // leaves UpdateUI back to the presenter.
                SimpleTrace.Error(e.ToString());
                MsgBoxes.Error(e.Message);
            }
        }

        /// <summary>
        /// Reset to false each time the autosave alert is shown; it is not read in this form's code
        /// shown here.
        /// </summary>
        private bool _AutosavePressedYesOrNo = false;
        /// <summary>
        /// True by default, so the first autosave event asks the user; changed only by the
        /// AutosaveAskAgain command.
        /// </summary>
        private bool _AskAgain = true;
        /// <summary>
        /// Called only from the AutosaveTriggered case, so an exception here is caught and reported
        /// by UpdateUI.
        /// </summary>
        private void ShowAutosaveMsg()
        {
            _AutosavePressedYesOrNo = false;
            alertControl1.FormShowingEffect = DevExpress.XtraBars.Alerter.AlertFormShowingEffect.SlideVertical;
            DevExpress.XtraBars.Alerter.AlertInfo info = new DevExpress.XtraBars.Alerter.AlertInfo("EisBär Editor Autosave", "");

            // Indexes 0 to 2, so the alert control must have at least three buttons: yes, no and
            // ask-again.
            alertControl1.Buttons[0].Hint = IDEFrontendRes.AUTOSAVE_YES;
            alertControl1.Buttons[1].Hint = IDEFrontendRes.AUTOSAVE_NO;
            alertControl1.Buttons[2].Hint = IDEFrontendRes.AUTOSAVE_ASK_AGAIN;
            // The ask-again button starts pressed to match _AskAgain, which is true whenever this
            // method runs.
            alertControl1.Buttons[2].Down = _AskAgain;

            // Shown with this form as owner and with an empty text; the method reads no button
            // result.
            alertControl1.Show(this, info);


        }
    }
}
