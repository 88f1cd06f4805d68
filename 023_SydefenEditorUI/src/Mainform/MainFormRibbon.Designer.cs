namespace Sydefen.Editor.UI.Mainform
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using Sydefen.Component.Definitions;
    using Sydefen.Editor.Controls.Zoom;
    using Sydefen.Editor.Dialogs;
    using Sydefen.Editor.Definitions;
    using Sydefen.Editor.UI.Properties;
    using Sydefen.Editor.UI.StartupForm;
    using Sydefen.Editor.UI.UndoRedo;

    public partial class MainFormRibbon : DevExpress.XtraBars.Ribbon.RibbonForm, ISydefenEditorMainApplicationUI
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(Sydefen.Editor.UI.SplashScreen1), true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormRibbon));
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup1 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraBars.Ribbon.GalleryItem galleryItem1 = new DevExpress.XtraBars.Ribbon.GalleryItem();
            DevExpress.XtraBars.Alerter.AlertButton abYes = new DevExpress.XtraBars.Alerter.AlertButton();
            DevExpress.XtraBars.Alerter.AlertButton abNo = new DevExpress.XtraBars.Alerter.AlertButton();
            DevExpress.XtraBars.Alerter.AlertButton abNever = new DevExpress.XtraBars.Alerter.AlertButton();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.amFile = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.bbiFileNew = new DevExpress.XtraBars.BarSubItem();
            this.bbiNewSolution = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileNewProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileNewPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileNewMasterPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileOpen = new DevExpress.XtraBars.BarSubItem();
            this.bliRecentSolutionFiles = new DevExpress.XtraBars.BarListItem();
            this.bsiFileAdd = new DevExpress.XtraBars.BarSubItem();
            this.bbiAddExistingProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddExistingPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddExistingMasterPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileLoadBackup = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCloseSolution = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSaveSolution = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDownload = new DevExpress.XtraBars.BarButtonItem();
            this.bbiUpload = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileExportProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileImportProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFilePrinter = new DevExpress.XtraBars.BarSubItem();
            this.bbiFilePageSetup = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFilePrintPreview = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFilePrint = new DevExpress.XtraBars.BarButtonItem();
            this.bbiProgramSettings = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileExitApplication = new DevExpress.XtraBars.BarButtonItem();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.bbEditPaste = new DevExpress.XtraBars.BarButtonItem();
            this.bbClose = new DevExpress.XtraBars.BarButtonItem();
            this.bbEditCut = new DevExpress.XtraBars.BarButtonItem();
            this.bbEditCopy = new DevExpress.XtraBars.BarButtonItem();
            this.bbiTitleUndo = new DevExpress.XtraBars.BarButtonItem();
            this.UndoPopUpContainer = new UndoRedoPopUpContainer(this.components);
            this.bbiTitleRedo = new DevExpress.XtraBars.BarButtonItem();
            this.RedoPopUpContainer = new UndoRedoPopUpContainer(this.components);
            this.bbiStartNewProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartTestingLoadInClient = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartAddPage = new DevExpress.XtraBars.BarButtonItem();
            this.pmAddNewPage = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbipuProjectAddNewPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbipuProjectAddNewMasterPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartSimulation = new DevExpress.XtraBars.BarButtonItem();
            this.bbiLoadFromServer = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDeployOnServer = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCloseProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileLoadProjectFromServer = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDEeployProjectOnServer = new DevExpress.XtraBars.BarButtonItem();
            this.bbiProjectAddNewPage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiProjectRemovePage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportComponents = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFastAccessHelp = new DevExpress.XtraBars.BarButtonItem();
            this.bbiImportComponents = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartProjectInformation = new DevExpress.XtraBars.BarButtonItem();
            this.bbiProjectUserAdministration = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartAlignmentCenter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiProjectUserPageAdministartion = new DevExpress.XtraBars.BarButtonItem();
            this.bbiToolsEts3XmlExport = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartShapesRect = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartShapesCircle = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartShapesTriangle = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartArrangeHorizontalCenter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewNetwork = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewCommunication = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewRestoreDefaultSettings = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartShapesLine = new DevExpress.XtraBars.BarButtonItem();
            this.rgbiDesignColor = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.rgbiDesignImages = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.rgbiDesignMovie = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.rgbiDesignAudio = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.rgbiDesignData = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.rgbiDesignPage = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.bbgStartArrange1 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange1SetEvenHorizontalSpacing = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange1IncreaseHorizontalSpacing = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange1ReduceHorizontalSpacing = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange2 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange2SetEvenVerticalSpacing = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange2IncreaseVerticalSpacing = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange2ReduceVerticalSpacing = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange3 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange3AligneLeft = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange3AligneHorizintalCenter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange3AligneRight = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange4 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange4AligneTop = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange4AlignVerticalCenter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange4AligneBottom = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange5 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange5AligneBringToFront = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange5AligneSendToBack = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange6 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange6OneForward = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange6OneBackward = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange7 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange7AlignToMatrix = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange7AlignToGrid = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange8 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrange83DSettings = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrange8Rotate = new DevExpress.XtraBars.BarButtonItem();
            this.pmArrangeRotate = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiArrangeRotate90Right = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrangeRotate90Left = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrangeRotateFlipHorizontal = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrangeRotateFlipVertical = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrangeRotateFurtherRotateSettings = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileAddSolution = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFileAddNewProject = new DevExpress.XtraBars.BarButtonItem();
            this.bbiHelp = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAboutSydefen = new DevExpress.XtraBars.BarButtonItem();
            this.bbiHelpHelpCheckForUpdates = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDeselectAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiStartRemovePage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFastAccessAboutSydefen = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFastAccesCheckForUpdates = new DevExpress.XtraBars.BarButtonItem();
            this.bbiProjectStyleStyleDesigner = new DevExpress.XtraBars.BarButtonItem();
            this.bbProgramSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewSolution = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewComponentProperties = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewComponents = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewFiles = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewColors = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewCYTEZADatapointList = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewHistory = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewSaveDefaultSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGroup1 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiViewLayers = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiClose = new DevExpress.XtraBars.BarButtonItem();
            this.bbiViewTranslator = new DevExpress.XtraBars.BarButtonItem();
            this.bbiUITranslatorDialog = new DevExpress.XtraBars.BarButtonItem();
            this.bbiConfigureUserManagement = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSoftLicense = new DevExpress.XtraBars.BarButtonItem();
            this.bbiLicenseInfo = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFastAccesWebSupport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange10 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrangeTop = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrangeBottom = new DevExpress.XtraBars.BarButtonItem();
            this.bbgStartArrange9 = new DevExpress.XtraBars.BarButtonGroup();
            this.bbiArrangeLeft = new DevExpress.XtraBars.BarButtonItem();
            this.bbiArrangeRight = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnNetInfo = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGetNetInfo = new DevExpress.XtraBars.BarButtonItem();
            this.rbStart = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgStartClipboard = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgStartProject = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgStartArrange = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgStartLicence = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbProject = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgProjectPages = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectSelection = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectTesting = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectStyleDesign = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgProjectLicense = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgUserManagement = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgDownloadUpload = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpTools = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgUITranslator = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpView = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgViewWindows = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgViewRestoreDefaultSettings = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpHelp = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgHelpHelp = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ClientPanel = new System.Windows.Forms.Panel();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.ClientAreaToolbar = new DevExpress.XtraBars.Bar();
            this.lMousePositionX = new DevExpress.XtraBars.BarStaticItem();
            this.lMousePositionY = new DevExpress.XtraBars.BarStaticItem();
            this.mpbcAutosave = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemMarqueeProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar();
            this.lblPageName = new DevExpress.XtraBars.BarStaticItem();
            this.lblPageState = new DevExpress.XtraBars.BarStaticItem();
            this.bGridVisible = new DevExpress.XtraBars.BarButtonItem();
            this.bGridOn = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.cbeGridSpacing = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.lZoomValue = new DevExpress.XtraBars.BarStaticItem();
            this.zoomTrackBarControl_1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemZoomTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.bZoomFitToPage = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ClientAreaHost = new System.Windows.Forms.Integration.ElementHost();
            this.editorPageContainerControl1 = new Sydefen.Editor.WpfControls.EditorPageContainerControl();
            this.dockManager1 = new Sydefen.Editor.UI.CustomizedDevExpress.CustomDockManager(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.alertControl1 = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UndoPopUpContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RedoPopUpContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmAddNewPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmArrangeRotate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonDropDownControl = this.amFile;
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.BackColor = System.Drawing.Color.FromArgb(((int)(192)), ((int)(255)), ((int)(255)));
            this.ribbon.Controller = this.barAndDockingController1;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.bbiFileNew,
            this.bbiFileOpen,
            this.bbEditPaste,
            this.bbiFileSaveAs,
            this.bbClose,
            this.bbiFilePrinter,
            this.bbiFilePageSetup,
            this.bbiFilePrintPreview,
            this.bbiFilePrint,
            this.bbEditCut,
            this.bbEditCopy,
            this.bbiSaveSolution,
            this.bbiTitleUndo,
            this.bbiTitleRedo,
            this.bbiStartNewProject,
            this.bbiStartSaveAs,
            this.bbiStartTestingLoadInClient,
            this.bbiStartAddPage,
            this.bbiStartSimulation,
            this.bbiLoadFromServer,
            this.bbiDeployOnServer,
            this.bbiFileNewPage,
            this.bbiFileNewProject,
            this.bbiFileNewMasterPage,
            this.bbiCloseProject,
            this.bbiFileLoadProjectFromServer,
            this.bbiDEeployProjectOnServer,
            this.bbiFileExitApplication,
            this.bbiFileExportProject,
            this.bbiFileLoadBackup,
            this.bbiProjectAddNewPage,
            this.bbiProjectRemovePage,
            this.bbiExportComponents,
            this.bbiFastAccessHelp,
            this.bbiImportComponents,
            this.bbiProgramSettings,
            this.bbiFileImportProject,
            this.bbiStartProjectInformation,
            this.bbiProjectUserAdministration,
            this.bbiStartAlignmentCenter,
            this.bbiProjectUserPageAdministartion,
            this.bbiToolsEts3XmlExport,
            this.bbiStartShapesRect,
            this.bbiStartShapesCircle,
            this.bbiStartShapesTriangle,
            this.bbiStartArrangeHorizontalCenter,
            this.bbiViewNetwork,
            this.bbiViewCommunication,
            this.bbiViewRestoreDefaultSettings,
            this.bbiStartShapesLine,
            this.rgbiDesignColor,
            this.rgbiDesignImages,
            this.rgbiDesignMovie,
            this.rgbiDesignAudio,
            this.rgbiDesignData,
            this.rgbiDesignPage,
            this.bbgStartArrange1,
            this.bbiArrange1SetEvenHorizontalSpacing,
            this.bbiArrange1IncreaseHorizontalSpacing,
            this.bbiArrange1ReduceHorizontalSpacing,
            this.bbgStartArrange2,
            this.bbiArrange2SetEvenVerticalSpacing,
            this.bbiArrange2IncreaseVerticalSpacing,
            this.bbiArrange2ReduceVerticalSpacing,
            this.bbgStartArrange3,
            this.bbiArrange3AligneLeft,
            this.bbiArrange3AligneHorizintalCenter,
            this.bbiArrange3AligneRight,
            this.bbgStartArrange4,
            this.bbiArrange4AligneTop,
            this.bbiArrange4AlignVerticalCenter,
            this.bbiArrange4AligneBottom,
            this.bbgStartArrange5,
            this.bbiArrange5AligneBringToFront,
            this.bbiArrange5AligneSendToBack,
            this.bbgStartArrange6,
            this.bbiArrange6OneForward,
            this.bbiArrange6OneBackward,
            this.bbgStartArrange7,
            this.bbiArrange7AlignToMatrix,
            this.bbgStartArrange8,
            this.bbiArrange8Rotate,
            this.bbiArrange83DSettings,
            this.bbiArrange7AlignToGrid,
            this.bbiArrangeRotate90Right,
            this.bbiArrangeRotate90Left,
            this.bbiArrangeRotateFlipVertical,
            this.bbiArrangeRotateFurtherRotateSettings,
            this.bbiArrangeRotateFlipHorizontal,
            this.bbipuProjectAddNewMasterPage,
            this.bbipuProjectAddNewPage,
            this.bbiFileAddSolution,
            this.bbiCloseSolution,
            this.bbiFileAdd,
            this.bsiFileAdd,
            this.bbiFileAddNewProject,
            this.bbiAddExistingProject,
            this.bbiHelp,
            this.bbiAboutSydefen,
            this.bbiHelpHelpCheckForUpdates,
            this.bbiSelectAll,
            this.bbiDeselectAll,
            this.bbiStartRemovePage,
            this.bbiFastAccessAboutSydefen,
            this.bbiFastAccesCheckForUpdates,
            this.bbiProjectStyleStyleDesigner,
            this.bbProgramSettings,
            this.barButtonItem2,
            this.bbiNewSolution,
            this.bbiAddExistingPage,
            this.bbiAddExistingMasterPage,
            this.bbiViewSolution,
            this.bbiViewComponentProperties,
            this.bbiViewComponents,
            this.bbiViewFiles,
            this.bbiViewColors,
            this.bbiViewCYTEZADatapointList,
            this.bbiViewHistory,
            this.bbiViewSaveDefaultSettings,
            this.barButtonGroup1,
            this.bbiViewLayers,
            this.barButtonItem1,
            this.bbiClose,
            this.bbiViewTranslator,
            this.bliRecentSolutionFiles,
            this.bbiUITranslatorDialog,
            this.bbiConfigureUserManagement,
            this.bbiSoftLicense,
            this.bbiLicenseInfo,
            this.bbiUpload,
            this.barButtonItem4,
            this.bbiDownload,
            this.bbiFastAccesWebSupport,
            this.barButtonItem3,
            this.barButtonItem5,
            this.barButtonItem6,
            this.bbgStartArrange10,
            this.bbiArrangeTop,
            this.bbiArrangeBottom,
            this.bbgStartArrange9,
            this.bbiArrangeLeft,
            this.bbiArrangeRight,
            this.barBtnNetInfo,
            this.bbiGetNetInfo});
            this.ribbon.MaxItemId = 257;
            this.ribbon.Name = "ribbon";
            this.ribbon.PageHeaderItemLinks.Add(this.bbiFastAccesWebSupport);
            this.ribbon.PageHeaderItemLinks.Add(this.bbiFastAccessHelp);
            this.ribbon.PageHeaderItemLinks.Add(this.bbiFastAccessAboutSydefen);
            this.ribbon.PageHeaderItemLinks.Add(this.bbiFastAccesCheckForUpdates);
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rbStart,
            this.rbProject,
            this.rpTools,
            this.rpView,
            this.rpHelp});
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiFileNew);
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiFileOpen);
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiSaveSolution);
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiTitleUndo);
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiTitleRedo);
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiStartAddPage);
            this.ribbon.QuickToolbarItemLinks.Add(this.bbiStartSimulation);
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit1});
            this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.TransparentEditorsMode = DevExpress.Utils.DefaultBoolean.True;
            this.ribbon.ShowCustomizationMenu += new DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventHandler(this.ribbon_ShowCustomizationMenu);
            // 
            // amFile
            // 
            this.amFile.ItemLinks.Add(this.bbiFileNew, true);
            this.amFile.ItemLinks.Add(this.bbiFileOpen);
            this.amFile.ItemLinks.Add(this.bsiFileAdd);
            this.amFile.ItemLinks.Add(this.bbiFileLoadBackup, true);
            this.amFile.ItemLinks.Add(this.bbiCloseSolution);
            this.amFile.ItemLinks.Add(this.bbiSaveSolution, true);
            this.amFile.ItemLinks.Add(this.bbiFileSaveAs);
            this.amFile.ItemLinks.Add(this.bbiDownload, true);
            this.amFile.ItemLinks.Add(this.bbiUpload);
            this.amFile.ItemLinks.Add(this.bbiFileExportProject, true);
            this.amFile.ItemLinks.Add(this.bbiFileImportProject);
            this.amFile.ItemLinks.Add(this.bbiFilePrinter, true);
            this.amFile.ItemLinks.Add(this.bbiProgramSettings, true);
            this.amFile.ItemLinks.Add(this.bbiFileExitApplication, true);
            this.amFile.Name = "amFile";
            this.amFile.Ribbon = this.ribbon;
            // 
            // bbiFileNew
            // 
            resources.ApplyResources(this.bbiFileNew, "bbiFileNew");
            this.bbiFileNew.Id = 0;
            this.bbiFileNew.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.New_32;
            this.bbiFileNew.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.New_32;
            this.bbiFileNew.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiNewSolution),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFileNewProject),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFileNewPage),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFileNewMasterPage)});
            this.bbiFileNew.MenuAppearance.AppearanceMenu.Normal.Options.UseTextOptions = true;
            this.bbiFileNew.MenuAppearance.AppearanceMenu.Normal.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.bbiFileNew.Name = "bbiFileNew";
            // 
            // bbiNewSolution
            // 
            resources.ApplyResources(this.bbiNewSolution, "bbiNewSolution");
            this.bbiNewSolution.Id = 198;
            this.bbiNewSolution.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Folder_Add_32;
            this.bbiNewSolution.Name = "bbiNewSolution";
            this.bbiNewSolution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewSolution_ItemClick);
            // 
            // bbiFileNewProject
            // 
            resources.ApplyResources(this.bbiFileNewProject, "bbiFileNewProject");
            this.bbiFileNewProject.Enabled = false;
            this.bbiFileNewProject.Id = 47;
            this.bbiFileNewProject.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Project_Add_32;
            this.bbiFileNewProject.Name = "bbiFileNewProject";
            this.bbiFileNewProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileNewProject_ItemClick);
            // 
            // bbiFileNewPage
            // 
            resources.ApplyResources(this.bbiFileNewPage, "bbiFileNewPage");
            this.bbiFileNewPage.Id = 46;
            this.bbiFileNewPage.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Page_Add_32;
            this.bbiFileNewPage.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N);
            this.bbiFileNewPage.Name = "bbiFileNewPage";
            this.bbiFileNewPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileNewPage_ItemClick);
            // 
            // bbiFileNewMasterPage
            // 
            resources.ApplyResources(this.bbiFileNewMasterPage, "bbiFileNewMasterPage");
            this.bbiFileNewMasterPage.Id = 48;
            this.bbiFileNewMasterPage.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Master_page_Add_32;
            this.bbiFileNewMasterPage.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M);
            this.bbiFileNewMasterPage.Name = "bbiFileNewMasterPage";
            this.bbiFileNewMasterPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileNewMasterPage_ItemClick);
            // 
            // bbiFileOpen
            // 
            resources.ApplyResources(this.bbiFileOpen, "bbiFileOpen");
            this.bbiFileOpen.Id = 3;
            this.bbiFileOpen.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Folder_Open_32;
            this.bbiFileOpen.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Folder_Open_32;
            this.bbiFileOpen.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O);
            this.bbiFileOpen.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bliRecentSolutionFiles)});
            this.bbiFileOpen.Name = "bbiFileOpen";
            this.bbiFileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileOpen_ItemClick);
            // 
            // bliRecentSolutionFiles
            // 
            resources.ApplyResources(this.bliRecentSolutionFiles, "bliRecentSolutionFiles");
            this.bliRecentSolutionFiles.Id = 224;
            this.bliRecentSolutionFiles.Name = "bliRecentSolutionFiles";
            this.bliRecentSolutionFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bliRecentSolutionFiles_ItemClick);
            // 
            // bsiFileAdd
            // 
            resources.ApplyResources(this.bsiFileAdd, "bsiFileAdd");
            this.bsiFileAdd.Id = 181;
            this.bsiFileAdd.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Add_32;
            this.bsiFileAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddExistingProject, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddExistingPage),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddExistingMasterPage)});
            this.bsiFileAdd.Name = "bsiFileAdd";
            this.bsiFileAdd.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiAddExistingProject
            // 
            resources.ApplyResources(this.bbiAddExistingProject, "bbiAddExistingProject");
            this.bbiAddExistingProject.Id = 183;
            this.bbiAddExistingProject.Name = "bbiAddExistingProject";
            this.bbiAddExistingProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddExistingProject_ItemClick);
            // 
            // bbiAddExistingPage
            // 
            resources.ApplyResources(this.bbiAddExistingPage, "bbiAddExistingPage");
            this.bbiAddExistingPage.Id = 199;
            this.bbiAddExistingPage.Name = "bbiAddExistingPage";
            this.bbiAddExistingPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddExistingPage_ItemClick);
            // 
            // bbiAddExistingMasterPage
            // 
            resources.ApplyResources(this.bbiAddExistingMasterPage, "bbiAddExistingMasterPage");
            this.bbiAddExistingMasterPage.Id = 200;
            this.bbiAddExistingMasterPage.Name = "bbiAddExistingMasterPage";
            this.bbiAddExistingMasterPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddExistingMasterPage_ItemClick);
            // 
            // bbiFileLoadBackup
            // 
            resources.ApplyResources(this.bbiFileLoadBackup, "bbiFileLoadBackup");
            this.bbiFileLoadBackup.Id = 56;
            this.bbiFileLoadBackup.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Project_folder_Restore_32;
            this.bbiFileLoadBackup.Name = "bbiFileLoadBackup";
            this.bbiFileLoadBackup.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiFileLoadBackup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileLoadBackup_ItemClick);
            // 
            // bbiCloseSolution
            // 
            resources.ApplyResources(this.bbiCloseSolution, "bbiCloseSolution");
            this.bbiCloseSolution.Id = 179;
            this.bbiCloseSolution.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Folder_Close_32;
            this.bbiCloseSolution.Name = "bbiCloseSolution";
            this.bbiCloseSolution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileCloseSolution_ItemClick);
            // 
            // bbiSaveSolution
            // 
            resources.ApplyResources(this.bbiSaveSolution, "bbiSaveSolution");
            this.bbiSaveSolution.Id = 20;
            this.bbiSaveSolution.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Save_16;
            this.bbiSaveSolution.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Save_32;
            this.bbiSaveSolution.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
            this.bbiSaveSolution.Name = "bbiSaveSolution";
            this.bbiSaveSolution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTitleSaveSolution_ItemClick);
            // 
            // bbiFileSaveAs
            // 
            resources.ApplyResources(this.bbiFileSaveAs, "bbiFileSaveAs");
            this.bbiFileSaveAs.Id = 6;
            this.bbiFileSaveAs.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Save_as_32;
            this.bbiFileSaveAs.Name = "bbiFileSaveAs";
            this.bbiFileSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileSaveAs_ItemClick);
            // 
            // bbiDownload
            // 
            resources.ApplyResources(this.bbiDownload, "bbiDownload");
            this.bbiDownload.Id = 242;
            this.bbiDownload.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Load_from_Server_32;
            this.bbiDownload.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D);
            this.bbiDownload.Name = "bbiDownload";
            this.bbiDownload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDownload_ItemClick);
            // 
            // bbiUpload
            // 
            resources.ApplyResources(this.bbiUpload, "bbiUpload");
            this.bbiUpload.Id = 240;
            this.bbiUpload.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Save_to_Server_321;
            this.bbiUpload.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U);
            this.bbiUpload.Name = "bbiUpload";
            this.bbiUpload.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bbiUpload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUpload_ItemClick);
            // 
            // bbiFileExportProject
            // 
            resources.ApplyResources(this.bbiFileExportProject, "bbiFileExportProject");
            this.bbiFileExportProject.Id = 54;
            this.bbiFileExportProject.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Project_export_32;
            this.bbiFileExportProject.Name = "bbiFileExportProject";
            this.bbiFileExportProject.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiFileExportProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileExportProject_ItemClick);
            // 
            // bbiFileImportProject
            // 
            resources.ApplyResources(this.bbiFileImportProject, "bbiFileImportProject");
            this.bbiFileImportProject.Id = 86;
            this.bbiFileImportProject.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Project_import_32;
            this.bbiFileImportProject.Name = "bbiFileImportProject";
            this.bbiFileImportProject.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiFileImportProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileImportProject_ItemClick);
            // 
            // bbiFilePrinter
            // 
            resources.ApplyResources(this.bbiFilePrinter, "bbiFilePrinter");
            this.bbiFilePrinter.Id = 9;
            this.bbiFilePrinter.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Printer_32;
            this.bbiFilePrinter.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFilePageSetup),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFilePrintPreview),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFilePrint)});
            this.bbiFilePrinter.Name = "bbiFilePrinter";
            this.bbiFilePrinter.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiFilePageSetup
            // 
            resources.ApplyResources(this.bbiFilePageSetup, "bbiFilePageSetup");
            this.bbiFilePageSetup.Id = 11;
            this.bbiFilePageSetup.Name = "bbiFilePageSetup";
            // 
            // bbiFilePrintPreview
            // 
            resources.ApplyResources(this.bbiFilePrintPreview, "bbiFilePrintPreview");
            this.bbiFilePrintPreview.Id = 12;
            this.bbiFilePrintPreview.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Print_Preview_48;
            this.bbiFilePrintPreview.Name = "bbiFilePrintPreview";
            // 
            // bbiFilePrint
            // 
            resources.ApplyResources(this.bbiFilePrint, "bbiFilePrint");
            this.bbiFilePrint.Id = 13;
            this.bbiFilePrint.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Printer_481;
            this.bbiFilePrint.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P);
            this.bbiFilePrint.Name = "bbiFilePrint";
            this.bbiFilePrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFilePrint_ItemClick);
            // 
            // bbiProgramSettings
            // 
            resources.ApplyResources(this.bbiProgramSettings, "bbiProgramSettings");
            this.bbiProgramSettings.Id = 82;
            this.bbiProgramSettings.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Config_32;
            this.bbiProgramSettings.Name = "bbiProgramSettings";
            this.bbiProgramSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiProgramSettings_ItemClick);
            // 
            // bbiFileExitApplication
            // 
            resources.ApplyResources(this.bbiFileExitApplication, "bbiFileExitApplication");
            this.bbiFileExitApplication.Id = 52;
            this.bbiFileExitApplication.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Exit_32;
            this.bbiFileExitApplication.Name = "bbiFileExitApplication";
            this.bbiFileExitApplication.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileExitApplication_ItemClick);
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            this.barAndDockingController1.PropertiesDocking.ViewStyle = DevExpress.XtraBars.Docking2010.Views.DockingViewStyle.Light;
            // 
            // bbEditPaste
            // 
            resources.ApplyResources(this.bbEditPaste, "bbEditPaste");
            this.bbEditPaste.Id = 4;
            this.bbEditPaste.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Clipboard_paste_32;
            this.bbEditPaste.ItemAppearance.Normal.Options.UseImage = true;
            this.bbEditPaste.Name = "bbEditPaste";
            this.bbEditPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEditPaste_ItemClick);
            // 
            // bbClose
            // 
            resources.ApplyResources(this.bbClose, "bbClose");
            this.bbClose.Id = 8;
            this.bbClose.Name = "bbClose";
            // 
            // bbEditCut
            // 
            resources.ApplyResources(this.bbEditCut, "bbEditCut");
            this.bbEditCut.Id = 14;
            this.bbEditCut.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Cut_16;
            this.bbEditCut.Name = "bbEditCut";
            this.bbEditCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEditCut_ItemClick);
            // 
            // bbEditCopy
            // 
            resources.ApplyResources(this.bbEditCopy, "bbEditCopy");
            this.bbEditCopy.Id = 15;
            this.bbEditCopy.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Clipboard_copy_16;
            this.bbEditCopy.Name = "bbEditCopy";
            this.bbEditCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEditCopy_ItemClick);
            // 
            // bbiTitleUndo
            // 
            this.bbiTitleUndo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.bbiTitleUndo.DropDownControl = this.UndoPopUpContainer;
            resources.ApplyResources(this.bbiTitleUndo, "bbiTitleUndo");
            this.bbiTitleUndo.Id = 21;
            this.bbiTitleUndo.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrow_Undo_16;
            this.bbiTitleUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z);
            this.bbiTitleUndo.Name = "bbiTitleUndo";
            this.bbiTitleUndo.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTitleUndo_DownChanged);
            this.bbiTitleUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTitleUndo_ItemClick);
            // 
            // UndoPopUpContainer
            // 
            this.UndoPopUpContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.UndoPopUpContainer, "UndoPopUpContainer");
            this.UndoPopUpContainer.Name = "UndoPopUpContainer";
            this.UndoPopUpContainer.Ribbon = this.ribbon;
            // 
            // bbiTitleRedo
            // 
            this.bbiTitleRedo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.bbiTitleRedo.DropDownControl = this.RedoPopUpContainer;
            resources.ApplyResources(this.bbiTitleRedo, "bbiTitleRedo");
            this.bbiTitleRedo.Id = 22;
            this.bbiTitleRedo.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrow_Redo_16;
            this.bbiTitleRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y);
            this.bbiTitleRedo.Name = "bbiTitleRedo";
            this.bbiTitleRedo.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTitleRedo_DownChanged);
            this.bbiTitleRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTitleRedo_ItemClick);
            // 
            // RedoPopUpContainer
            // 
            this.RedoPopUpContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.RedoPopUpContainer, "RedoPopUpContainer");
            this.RedoPopUpContainer.Name = "RedoPopUpContainer";
            this.RedoPopUpContainer.Ribbon = this.ribbon;
            // 
            // bbiStartNewProject
            // 
            resources.ApplyResources(this.bbiStartNewProject, "bbiStartNewProject");
            this.bbiStartNewProject.Id = 25;
            this.bbiStartNewProject.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.folder_cubes_48;
            this.bbiStartNewProject.Name = "bbiStartNewProject";
            // 
            // bbiStartSaveAs
            // 
            resources.ApplyResources(this.bbiStartSaveAs, "bbiStartSaveAs");
            this.bbiStartSaveAs.Id = 28;
            this.bbiStartSaveAs.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.floppy_disk_edit;
            this.bbiStartSaveAs.Name = "bbiStartSaveAs";
            // 
            // bbiStartTestingLoadInClient
            // 
            resources.ApplyResources(this.bbiStartTestingLoadInClient, "bbiStartTestingLoadInClient");
            this.bbiStartTestingLoadInClient.Id = 29;
            this.bbiStartTestingLoadInClient.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Simulation_client_Start_32;
            this.bbiStartTestingLoadInClient.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K);
            this.bbiStartTestingLoadInClient.Name = "bbiStartTestingLoadInClient";
            this.bbiStartTestingLoadInClient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiStartTestingLoadInClient_ItemClick);
            // 
            // bbiStartAddPage
            // 
            this.bbiStartAddPage.ActAsDropDown = true;
            this.bbiStartAddPage.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.bbiStartAddPage, "bbiStartAddPage");
            this.bbiStartAddPage.DropDownControl = this.pmAddNewPage;
            this.bbiStartAddPage.Id = 31;
            this.bbiStartAddPage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Page_Add_16;
            this.bbiStartAddPage.Name = "bbiStartAddPage";
            // 
            // pmAddNewPage
            // 
            this.pmAddNewPage.ItemLinks.Add(this.bbipuProjectAddNewPage);
            this.pmAddNewPage.ItemLinks.Add(this.bbipuProjectAddNewMasterPage);
            this.pmAddNewPage.Name = "pmAddNewPage";
            this.pmAddNewPage.Ribbon = this.ribbon;
            // 
            // bbipuProjectAddNewPage
            // 
            resources.ApplyResources(this.bbipuProjectAddNewPage, "bbipuProjectAddNewPage");
            this.bbipuProjectAddNewPage.Id = 177;
            this.bbipuProjectAddNewPage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Page_Add_16;
            this.bbipuProjectAddNewPage.Name = "bbipuProjectAddNewPage";
            this.bbipuProjectAddNewPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbipuProjectAddNewPage_ItemClick);
            // 
            // bbipuProjectAddNewMasterPage
            // 
            resources.ApplyResources(this.bbipuProjectAddNewMasterPage, "bbipuProjectAddNewMasterPage");
            this.bbipuProjectAddNewMasterPage.Id = 176;
            this.bbipuProjectAddNewMasterPage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Master_page1_Add_16;
            this.bbipuProjectAddNewMasterPage.Name = "bbipuProjectAddNewMasterPage";
            this.bbipuProjectAddNewMasterPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbipuProjectAddNewMasterPage_ItemClick);
            // 
            // bbiStartSimulation
            // 
            this.bbiStartSimulation.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiStartSimulation, "bbiStartSimulation");
            this.bbiStartSimulation.Id = 38;
            this.bbiStartSimulation.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Simulation_editor_Start_32;
            this.bbiStartSimulation.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Simulation_editor_Start_32;
            this.bbiStartSimulation.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R);
            this.bbiStartSimulation.Name = "bbiStartSimulation";
            this.bbiStartSimulation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiStartSimulation_ItemClick);
            // 
            // bbiLoadFromServer
            // 
            resources.ApplyResources(this.bbiLoadFromServer, "bbiLoadFromServer");
            this.bbiLoadFromServer.Id = 40;
            this.bbiLoadFromServer.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Server1_Down_48;
            this.bbiLoadFromServer.Name = "bbiLoadFromServer";
            // 
            // bbiDeployOnServer
            // 
            resources.ApplyResources(this.bbiDeployOnServer, "bbiDeployOnServer");
            this.bbiDeployOnServer.Id = 41;
            this.bbiDeployOnServer.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Server1_Up_48;
            this.bbiDeployOnServer.Name = "bbiDeployOnServer";
            // 
            // bbiCloseProject
            // 
            resources.ApplyResources(this.bbiCloseProject, "bbiCloseProject");
            this.bbiCloseProject.Id = 49;
            this.bbiCloseProject.Name = "bbiCloseProject";
            // 
            // bbiFileLoadProjectFromServer
            // 
            resources.ApplyResources(this.bbiFileLoadProjectFromServer, "bbiFileLoadProjectFromServer");
            this.bbiFileLoadProjectFromServer.Id = 50;
            this.bbiFileLoadProjectFromServer.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Load_from_Server_32;
            this.bbiFileLoadProjectFromServer.Name = "bbiFileLoadProjectFromServer";
            this.bbiFileLoadProjectFromServer.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiDEeployProjectOnServer
            // 
            resources.ApplyResources(this.bbiDEeployProjectOnServer, "bbiDEeployProjectOnServer");
            this.bbiDEeployProjectOnServer.Id = 51;
            this.bbiDEeployProjectOnServer.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Save_to_Server_32;
            this.bbiDEeployProjectOnServer.Name = "bbiDEeployProjectOnServer";
            this.bbiDEeployProjectOnServer.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiProjectAddNewPage
            // 
            this.bbiProjectAddNewPage.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.bbiProjectAddNewPage, "bbiProjectAddNewPage");
            this.bbiProjectAddNewPage.DropDownControl = this.pmAddNewPage;
            this.bbiProjectAddNewPage.Id = 69;
            this.bbiProjectAddNewPage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.document_plain_new;
            this.bbiProjectAddNewPage.Name = "bbiProjectAddNewPage";
            // 
            // bbiProjectRemovePage
            // 
            resources.ApplyResources(this.bbiProjectRemovePage, "bbiProjectRemovePage");
            this.bbiProjectRemovePage.Id = 71;
            this.bbiProjectRemovePage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Components_Delete;
            this.bbiProjectRemovePage.Name = "bbiProjectRemovePage";
            // 
            // bbiExportComponents
            // 
            resources.ApplyResources(this.bbiExportComponents, "bbiExportComponents");
            this.bbiExportComponents.Id = 79;
            this.bbiExportComponents.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Page_Export_16;
            this.bbiExportComponents.Name = "bbiExportComponents";
            this.bbiExportComponents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExportComponents_ItemClick);
            // 
            // bbiFastAccessHelp
            // 
            resources.ApplyResources(this.bbiFastAccessHelp, "bbiFastAccessHelp");
            this.bbiFastAccessHelp.Id = 80;
            this.bbiFastAccessHelp.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.help2;
            this.bbiFastAccessHelp.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.bbiFastAccessHelp.Name = "bbiFastAccessHelp";
            this.bbiFastAccessHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHelp_ItemClick);
            // 
            // bbiImportComponents
            // 
            resources.ApplyResources(this.bbiImportComponents, "bbiImportComponents");
            this.bbiImportComponents.Id = 81;
            this.bbiImportComponents.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Page_Import_16;
            this.bbiImportComponents.Name = "bbiImportComponents";
            this.bbiImportComponents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiImportComponents_ItemClick);
            // 
            // bbiStartProjectInformation
            // 
            resources.ApplyResources(this.bbiStartProjectInformation, "bbiStartProjectInformation");
            this.bbiStartProjectInformation.Enabled = false;
            this.bbiStartProjectInformation.Id = 87;
            this.bbiStartProjectInformation.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Information_16;
            this.bbiStartProjectInformation.Name = "bbiStartProjectInformation";
            this.bbiStartProjectInformation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiStartProjectInformation_ItemClick);
            // 
            // bbiProjectUserAdministration
            // 
            resources.ApplyResources(this.bbiProjectUserAdministration, "bbiProjectUserAdministration");
            this.bbiProjectUserAdministration.Id = 90;
            this.bbiProjectUserAdministration.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.user;
            this.bbiProjectUserAdministration.Name = "bbiProjectUserAdministration";
            // 
            // bbiStartAlignmentCenter
            // 
            resources.ApplyResources(this.bbiStartAlignmentCenter, "bbiStartAlignmentCenter");
            this.bbiStartAlignmentCenter.Id = 91;
            this.bbiStartAlignmentCenter.Name = "bbiStartAlignmentCenter";
            // 
            // bbiProjectUserPageAdministartion
            // 
            resources.ApplyResources(this.bbiProjectUserPageAdministartion, "bbiProjectUserPageAdministartion");
            this.bbiProjectUserPageAdministartion.Id = 92;
            this.bbiProjectUserPageAdministartion.Name = "bbiProjectUserPageAdministartion";
            // 
            // bbiToolsEts3XmlExport
            // 
            resources.ApplyResources(this.bbiToolsEts3XmlExport, "bbiToolsEts3XmlExport");
            this.bbiToolsEts3XmlExport.Id = 93;
            this.bbiToolsEts3XmlExport.ImageOptions.LargeImage = 
            global::Sydefen.Editor.UI.Properties.Resources.ETS3_Import_32;
            this.bbiToolsEts3XmlExport.Name = "bbiToolsEts3XmlExport";
            this.bbiToolsEts3XmlExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToolsEts3XmlExport_ItemClick);
            // 
            // bbiStartShapesRect
            // 
            this.bbiStartShapesRect.Id = 111;
            this.bbiStartShapesRect.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.shape_rectangle;
            this.bbiStartShapesRect.Name = "bbiStartShapesRect";
            // 
            // bbiStartShapesCircle
            // 
            this.bbiStartShapesCircle.Id = 114;
            this.bbiStartShapesCircle.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.shape_ellipse;
            this.bbiStartShapesCircle.Name = "bbiStartShapesCircle";
            // 
            // bbiStartShapesTriangle
            // 
            this.bbiStartShapesTriangle.Id = 116;
            this.bbiStartShapesTriangle.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.shape_triangle;
            this.bbiStartShapesTriangle.Name = "bbiStartShapesTriangle";
            // 
            // bbiStartArrangeHorizontalCenter
            // 
            this.bbiStartArrangeHorizontalCenter.Id = 119;
            this.bbiStartArrangeHorizontalCenter.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.bbLayoutHorizCenter;
            this.bbiStartArrangeHorizontalCenter.Name = "bbiStartArrangeHorizontalCenter";
            // 
            // bbiViewNetwork
            // 
            this.bbiViewNetwork.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewNetwork, "bbiViewNetwork");
            this.bbiViewNetwork.Down = true;
            this.bbiViewNetwork.Id = 123;
            this.bbiViewNetwork.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Translator_32;
            this.bbiViewNetwork.Name = "bbiViewNetwork";
            this.bbiViewNetwork.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiViewNetwork.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewCommunication
            // 
            this.bbiViewCommunication.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewCommunication, "bbiViewCommunication");
            this.bbiViewCommunication.Down = true;
            this.bbiViewCommunication.Id = 124;
            this.bbiViewCommunication.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Communication_32;
            this.bbiViewCommunication.Name = "bbiViewCommunication";
            this.bbiViewCommunication.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewRestoreDefaultSettings
            // 
            resources.ApplyResources(this.bbiViewRestoreDefaultSettings, "bbiViewRestoreDefaultSettings");
            this.bbiViewRestoreDefaultSettings.Id = 125;
            this.bbiViewRestoreDefaultSettings.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Own_Config_Reset_32;
            this.bbiViewRestoreDefaultSettings.Name = "bbiViewRestoreDefaultSettings";
            this.bbiViewRestoreDefaultSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiViewRestoreDefaultSettings_ItemClick);
            // 
            // bbiStartShapesLine
            // 
            this.bbiStartShapesLine.Id = 126;
            this.bbiStartShapesLine.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.LineIcon;
            this.bbiStartShapesLine.Name = "bbiStartShapesLine";
            // 
            // rgbiDesignColor
            // 
            resources.ApplyResources(this.rgbiDesignColor, "rgbiDesignColor");
            galleryItemGroup1.Items.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItem[] {
            galleryItem1});
            this.rgbiDesignColor.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup1});
            this.rgbiDesignColor.Id = 127;
            this.rgbiDesignColor.Name = "rgbiDesignColor";
            // 
            // rgbiDesignImages
            // 
            resources.ApplyResources(this.rgbiDesignImages, "rgbiDesignImages");
            this.rgbiDesignImages.Id = 128;
            this.rgbiDesignImages.Name = "rgbiDesignImages";
            // 
            // rgbiDesignMovie
            // 
            resources.ApplyResources(this.rgbiDesignMovie, "rgbiDesignMovie");
            this.rgbiDesignMovie.Id = 129;
            this.rgbiDesignMovie.Name = "rgbiDesignMovie";
            // 
            // rgbiDesignAudio
            // 
            resources.ApplyResources(this.rgbiDesignAudio, "rgbiDesignAudio");
            this.rgbiDesignAudio.Id = 130;
            this.rgbiDesignAudio.Name = "rgbiDesignAudio";
            // 
            // rgbiDesignData
            // 
            resources.ApplyResources(this.rgbiDesignData, "rgbiDesignData");
            this.rgbiDesignData.Id = 131;
            this.rgbiDesignData.Name = "rgbiDesignData";
            // 
            // rgbiDesignPage
            // 
            resources.ApplyResources(this.rgbiDesignPage, "rgbiDesignPage");
            this.rgbiDesignPage.Id = 132;
            this.rgbiDesignPage.Name = "rgbiDesignPage";
            // 
            // bbgStartArrange1
            // 
            this.bbgStartArrange1.Id = 133;
            this.bbgStartArrange1.ItemLinks.Add(this.bbiArrange1SetEvenHorizontalSpacing);
            this.bbgStartArrange1.ItemLinks.Add(this.bbiArrange1IncreaseHorizontalSpacing);
            this.bbgStartArrange1.ItemLinks.Add(this.bbiArrange1ReduceHorizontalSpacing);
            this.bbgStartArrange1.Name = "bbgStartArrange1";
            // 
            // bbiArrange1SetEvenHorizontalSpacing
            // 
            resources.ApplyResources(this.bbiArrange1SetEvenHorizontalSpacing, "bbiArrange1SetEvenHorizontalSpacing");
            this.bbiArrange1SetEvenHorizontalSpacing.Id = 134;
            this.bbiArrange1SetEvenHorizontalSpacing.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_horizontal_16;
            this.bbiArrange1SetEvenHorizontalSpacing.Name = "bbiArrange1SetEvenHorizontalSpacing";
            this.bbiArrange1SetEvenHorizontalSpacing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange1SetEvenHorizontalSpacing_ItemClick);
            // 
            // bbiArrange1IncreaseHorizontalSpacing
            // 
            resources.ApplyResources(this.bbiArrange1IncreaseHorizontalSpacing, "bbiArrange1IncreaseHorizontalSpacing");
            this.bbiArrange1IncreaseHorizontalSpacing.Id = 135;
            this.bbiArrange1IncreaseHorizontalSpacing.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_horizontal_increase_16;
            this.bbiArrange1IncreaseHorizontalSpacing.Name = "bbiArrange1IncreaseHorizontalSpacing";
            this.bbiArrange1IncreaseHorizontalSpacing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange1IncreaseHorizontalSpacing_ItemClick);
            // 
            // bbiArrange1ReduceHorizontalSpacing
            // 
            resources.ApplyResources(this.bbiArrange1ReduceHorizontalSpacing, "bbiArrange1ReduceHorizontalSpacing");
            this.bbiArrange1ReduceHorizontalSpacing.Id = 136;
            this.bbiArrange1ReduceHorizontalSpacing.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_horizontal_decrease_16;
            this.bbiArrange1ReduceHorizontalSpacing.Name = "bbiArrange1ReduceHorizontalSpacing";
            this.bbiArrange1ReduceHorizontalSpacing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange1ReduceHorizontalSpacing_ItemClick);
            // 
            // bbgStartArrange2
            // 
            this.bbgStartArrange2.Id = 137;
            this.bbgStartArrange2.ItemLinks.Add(this.bbiArrange2SetEvenVerticalSpacing);
            this.bbgStartArrange2.ItemLinks.Add(this.bbiArrange2IncreaseVerticalSpacing);
            this.bbgStartArrange2.ItemLinks.Add(this.bbiArrange2ReduceVerticalSpacing);
            this.bbgStartArrange2.Name = "bbgStartArrange2";
            // 
            // bbiArrange2SetEvenVerticalSpacing
            // 
            resources.ApplyResources(this.bbiArrange2SetEvenVerticalSpacing, "bbiArrange2SetEvenVerticalSpacing");
            this.bbiArrange2SetEvenVerticalSpacing.Id = 138;
            this.bbiArrange2SetEvenVerticalSpacing.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_vertical_16;
            this.bbiArrange2SetEvenVerticalSpacing.Name = "bbiArrange2SetEvenVerticalSpacing";
            this.bbiArrange2SetEvenVerticalSpacing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange2SetEvenVerticalSpacing_ItemClick);
            // 
            // bbiArrange2IncreaseVerticalSpacing
            // 
            resources.ApplyResources(this.bbiArrange2IncreaseVerticalSpacing, "bbiArrange2IncreaseVerticalSpacing");
            this.bbiArrange2IncreaseVerticalSpacing.Id = 139;
            this.bbiArrange2IncreaseVerticalSpacing.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_vertical_increase_16;
            this.bbiArrange2IncreaseVerticalSpacing.Name = "bbiArrange2IncreaseVerticalSpacing";
            this.bbiArrange2IncreaseVerticalSpacing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange2IncreaseVerticalSpacing_ItemClick);
            // 
            // bbiArrange2ReduceVerticalSpacing
            // 
            resources.ApplyResources(this.bbiArrange2ReduceVerticalSpacing, "bbiArrange2ReduceVerticalSpacing");
            this.bbiArrange2ReduceVerticalSpacing.Id = 140;
            this.bbiArrange2ReduceVerticalSpacing.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_vertical_decrease_16;
            this.bbiArrange2ReduceVerticalSpacing.Name = "bbiArrange2ReduceVerticalSpacing";
            this.bbiArrange2ReduceVerticalSpacing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange2ReduceVerticalSpacing_ItemClick);
            // 
            // bbgStartArrange3
            // 
            this.bbgStartArrange3.Id = 141;
            this.bbgStartArrange3.ItemLinks.Add(this.bbiArrange3AligneLeft);
            this.bbgStartArrange3.ItemLinks.Add(this.bbiArrange3AligneHorizintalCenter);
            this.bbgStartArrange3.ItemLinks.Add(this.bbiArrange3AligneRight);
            this.bbgStartArrange3.Name = "bbgStartArrange3";
            // 
            // bbiArrange3AligneLeft
            // 
            resources.ApplyResources(this.bbiArrange3AligneLeft, "bbiArrange3AligneLeft");
            this.bbiArrange3AligneLeft.Id = 142;
            this.bbiArrange3AligneLeft.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_left_16;
            this.bbiArrange3AligneLeft.Name = "bbiArrange3AligneLeft";
            this.bbiArrange3AligneLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange3AligneLeft_ItemClick);
            // 
            // bbiArrange3AligneHorizintalCenter
            // 
            resources.ApplyResources(this.bbiArrange3AligneHorizintalCenter, "bbiArrange3AligneHorizintalCenter");
            this.bbiArrange3AligneHorizintalCenter.Id = 143;
            this.bbiArrange3AligneHorizintalCenter.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_center_horizontal_16;
            this.bbiArrange3AligneHorizintalCenter.Name = "bbiArrange3AligneHorizintalCenter";
            this.bbiArrange3AligneHorizintalCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange3AligneHorizintalCenter_ItemClick);
            // 
            // bbiArrange3AligneRight
            // 
            resources.ApplyResources(this.bbiArrange3AligneRight, "bbiArrange3AligneRight");
            this.bbiArrange3AligneRight.Id = 144;
            this.bbiArrange3AligneRight.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_right_16;
            this.bbiArrange3AligneRight.Name = "bbiArrange3AligneRight";
            this.bbiArrange3AligneRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange3AligneRight_ItemClick);
            // 
            // bbgStartArrange4
            // 
            this.bbgStartArrange4.Id = 145;
            this.bbgStartArrange4.ItemLinks.Add(this.bbiArrange4AligneTop);
            this.bbgStartArrange4.ItemLinks.Add(this.bbiArrange4AlignVerticalCenter);
            this.bbgStartArrange4.ItemLinks.Add(this.bbiArrange4AligneBottom);
            this.bbgStartArrange4.Name = "bbgStartArrange4";
            // 
            // bbiArrange4AligneTop
            // 
            resources.ApplyResources(this.bbiArrange4AligneTop, "bbiArrange4AligneTop");
            this.bbiArrange4AligneTop.Id = 146;
            this.bbiArrange4AligneTop.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_top_16;
            this.bbiArrange4AligneTop.Name = "bbiArrange4AligneTop";
            this.bbiArrange4AligneTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange4AligneTop_ItemClick);
            // 
            // bbiArrange4AlignVerticalCenter
            // 
            resources.ApplyResources(this.bbiArrange4AlignVerticalCenter, "bbiArrange4AlignVerticalCenter");
            this.bbiArrange4AlignVerticalCenter.Id = 148;
            this.bbiArrange4AlignVerticalCenter.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_center_vertical_16;
            this.bbiArrange4AlignVerticalCenter.Name = "bbiArrange4AlignVerticalCenter";
            this.bbiArrange4AlignVerticalCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange4AlignVerticalCenter_ItemClick);
            // 
            // bbiArrange4AligneBottom
            // 
            resources.ApplyResources(this.bbiArrange4AligneBottom, "bbiArrange4AligneBottom");
            this.bbiArrange4AligneBottom.Id = 149;
            this.bbiArrange4AligneBottom.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_bottom_16;
            this.bbiArrange4AligneBottom.Name = "bbiArrange4AligneBottom";
            this.bbiArrange4AligneBottom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange4AligneBottom_ItemClick);
            // 
            // bbgStartArrange5
            // 
            this.bbgStartArrange5.Id = 150;
            this.bbgStartArrange5.ItemLinks.Add(this.bbiArrange5AligneBringToFront);
            this.bbgStartArrange5.ItemLinks.Add(this.bbiArrange5AligneSendToBack);
            this.bbgStartArrange5.Name = "bbgStartArrange5";
            // 
            // bbiArrange5AligneBringToFront
            // 
            resources.ApplyResources(this.bbiArrange5AligneBringToFront, "bbiArrange5AligneBringToFront");
            this.bbiArrange5AligneBringToFront.Id = 151;
            this.bbiArrange5AligneBringToFront.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Pos_front_16;
            this.bbiArrange5AligneBringToFront.Name = "bbiArrange5AligneBringToFront";
            this.bbiArrange5AligneBringToFront.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange5AligneBringToFront_ItemClick);
            // 
            // bbiArrange5AligneSendToBack
            // 
            resources.ApplyResources(this.bbiArrange5AligneSendToBack, "bbiArrange5AligneSendToBack");
            this.bbiArrange5AligneSendToBack.Id = 153;
            this.bbiArrange5AligneSendToBack.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Pos__back_16;
            this.bbiArrange5AligneSendToBack.Name = "bbiArrange5AligneSendToBack";
            this.bbiArrange5AligneSendToBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange5AligneSendToBack_ItemClick);
            // 
            // bbgStartArrange6
            // 
            this.bbgStartArrange6.Id = 154;
            this.bbgStartArrange6.ItemLinks.Add(this.bbiArrange6OneForward);
            this.bbgStartArrange6.ItemLinks.Add(this.bbiArrange6OneBackward);
            this.bbgStartArrange6.Name = "bbgStartArrange6";
            // 
            // bbiArrange6OneForward
            // 
            resources.ApplyResources(this.bbiArrange6OneForward, "bbiArrange6OneForward");
            this.bbiArrange6OneForward.Id = 155;
            this.bbiArrange6OneForward.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Pos_front_one_16;
            this.bbiArrange6OneForward.Name = "bbiArrange6OneForward";
            this.bbiArrange6OneForward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange6OneForward_ItemClick);
            // 
            // bbiArrange6OneBackward
            // 
            resources.ApplyResources(this.bbiArrange6OneBackward, "bbiArrange6OneBackward");
            this.bbiArrange6OneBackward.Id = 156;
            this.bbiArrange6OneBackward.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Pos__back_one_16;
            this.bbiArrange6OneBackward.Name = "bbiArrange6OneBackward";
            this.bbiArrange6OneBackward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrange6OneBackward_ItemClick);
            // 
            // bbgStartArrange7
            // 
            this.bbgStartArrange7.Id = 164;
            this.bbgStartArrange7.ItemLinks.Add(this.bbiArrange7AlignToMatrix);
            this.bbgStartArrange7.ItemLinks.Add(this.bbiArrange7AlignToGrid);
            this.bbgStartArrange7.Name = "bbgStartArrange7";
            this.bbgStartArrange7.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiArrange7AlignToMatrix
            // 
            this.bbiArrange7AlignToMatrix.Id = 165;
            this.bbiArrange7AlignToMatrix.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_matrix_16;
            this.bbiArrange7AlignToMatrix.Name = "bbiArrange7AlignToMatrix";
            // 
            // bbiArrange7AlignToGrid
            // 
            resources.ApplyResources(this.bbiArrange7AlignToGrid, "bbiArrange7AlignToGrid");
            this.bbiArrange7AlignToGrid.Id = 169;
            this.bbiArrange7AlignToGrid.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Align_grid_16;
            this.bbiArrange7AlignToGrid.Name = "bbiArrange7AlignToGrid";
            // 
            // bbgStartArrange8
            // 
            this.bbgStartArrange8.Id = 166;
            this.bbgStartArrange8.ItemLinks.Add(this.bbiArrange83DSettings);
            this.bbgStartArrange8.ItemLinks.Add(this.bbiArrange8Rotate);
            this.bbgStartArrange8.Name = "bbgStartArrange8";
            // 
            // bbiArrange83DSettings
            // 
            this.bbiArrange83DSettings.Id = 168;
            this.bbiArrange83DSettings.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources._3D_16;
            this.bbiArrange83DSettings.Name = "bbiArrange83DSettings";
            this.bbiArrange83DSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiArrange8Rotate
            // 
            this.bbiArrange8Rotate.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.bbiArrange8Rotate.DropDownControl = this.pmArrangeRotate;
            this.bbiArrange8Rotate.Id = 167;
            this.bbiArrange8Rotate.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Rotate_left_16;
            this.bbiArrange8Rotate.Name = "bbiArrange8Rotate";
            // 
            // pmArrangeRotate
            // 
            this.pmArrangeRotate.ItemLinks.Add(this.bbiArrangeRotate90Right);
            this.pmArrangeRotate.ItemLinks.Add(this.bbiArrangeRotate90Left);
            this.pmArrangeRotate.ItemLinks.Add(this.bbiArrangeRotateFlipHorizontal);
            this.pmArrangeRotate.ItemLinks.Add(this.bbiArrangeRotateFlipVertical);
            this.pmArrangeRotate.ItemLinks.Add(this.bbiArrangeRotateFurtherRotateSettings, true);
            this.pmArrangeRotate.Name = "pmArrangeRotate";
            this.pmArrangeRotate.Ribbon = this.ribbon;
            // 
            // bbiArrangeRotate90Right
            // 
            resources.ApplyResources(this.bbiArrangeRotate90Right, "bbiArrangeRotate90Right");
            this.bbiArrangeRotate90Right.Id = 171;
            this.bbiArrangeRotate90Right.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Rotate_right_16;
            this.bbiArrangeRotate90Right.Name = "bbiArrangeRotate90Right";
            this.bbiArrangeRotate90Right.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeRotate90Right_ItemClick);
            // 
            // bbiArrangeRotate90Left
            // 
            resources.ApplyResources(this.bbiArrangeRotate90Left, "bbiArrangeRotate90Left");
            this.bbiArrangeRotate90Left.Id = 172;
            this.bbiArrangeRotate90Left.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Rotate_left_16;
            this.bbiArrangeRotate90Left.Name = "bbiArrangeRotate90Left";
            this.bbiArrangeRotate90Left.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeRotate90Left_ItemClick);
            // 
            // bbiArrangeRotateFlipHorizontal
            // 
            resources.ApplyResources(this.bbiArrangeRotateFlipHorizontal, "bbiArrangeRotateFlipHorizontal");
            this.bbiArrangeRotateFlipHorizontal.Id = 175;
            this.bbiArrangeRotateFlipHorizontal.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Flip_horizontal_16;
            this.bbiArrangeRotateFlipHorizontal.Name = "bbiArrangeRotateFlipHorizontal";
            this.bbiArrangeRotateFlipHorizontal.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiArrangeRotateFlipHorizontal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeRotateFlipHorizontal_ItemClick);
            // 
            // bbiArrangeRotateFlipVertical
            // 
            resources.ApplyResources(this.bbiArrangeRotateFlipVertical, "bbiArrangeRotateFlipVertical");
            this.bbiArrangeRotateFlipVertical.Id = 173;
            this.bbiArrangeRotateFlipVertical.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Flip_vertical_16;
            this.bbiArrangeRotateFlipVertical.Name = "bbiArrangeRotateFlipVertical";
            this.bbiArrangeRotateFlipVertical.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiArrangeRotateFlipVertical.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeRotateFlipVertical_ItemClick);
            // 
            // bbiArrangeRotateFurtherRotateSettings
            // 
            resources.ApplyResources(this.bbiArrangeRotateFurtherRotateSettings, "bbiArrangeRotateFurtherRotateSettings");
            this.bbiArrangeRotateFurtherRotateSettings.Id = 174;
            this.bbiArrangeRotateFurtherRotateSettings.Name = "bbiArrangeRotateFurtherRotateSettings";
            this.bbiArrangeRotateFurtherRotateSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiArrangeRotateFurtherRotateSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeRotateFurtherRotateSettings_ItemClick);
            // 
            // bbiFileAddSolution
            // 
            resources.ApplyResources(this.bbiFileAddSolution, "bbiFileAddSolution");
            this.bbiFileAddSolution.Id = 178;
            this.bbiFileAddSolution.Name = "bbiFileAddSolution";
            // 
            // bbiFileAdd
            // 
            resources.ApplyResources(this.bbiFileAdd, "bbiFileAdd");
            this.bbiFileAdd.Id = 180;
            this.bbiFileAdd.Name = "bbiFileAdd";
            // 
            // bbiFileAddNewProject
            // 
            resources.ApplyResources(this.bbiFileAddNewProject, "bbiFileAddNewProject");
            this.bbiFileAddNewProject.Id = 182;
            this.bbiFileAddNewProject.Name = "bbiFileAddNewProject";
            // 
            // bbiHelp
            // 
            resources.ApplyResources(this.bbiHelp, "bbiHelp");
            this.bbiHelp.Id = 184;
            this.bbiHelp.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Question_32;
            this.bbiHelp.Name = "bbiHelp";
            this.bbiHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHelp_ItemClick);
            // 
            // bbiAboutSydefen
            // 
            resources.ApplyResources(this.bbiAboutSydefen, "bbiAboutSydefen");
            this.bbiAboutSydefen.Id = 185;
            this.bbiAboutSydefen.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Info_32;
            this.bbiAboutSydefen.Name = "bbiAboutSydefen";
            this.bbiAboutSydefen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAboutSydefen_ItemClick);
            // 
            // bbiHelpHelpCheckForUpdates
            // 
            resources.ApplyResources(this.bbiHelpHelpCheckForUpdates, "bbiHelpHelpCheckForUpdates");
            this.bbiHelpHelpCheckForUpdates.Id = 186;
            this.bbiHelpHelpCheckForUpdates.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Ok_48;
            this.bbiHelpHelpCheckForUpdates.Name = "bbiHelpHelpCheckForUpdates";
            this.bbiHelpHelpCheckForUpdates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHelpHelpCheckForUpdates_ItemClick);
            // 
            // bbiSelectAll
            // 
            resources.ApplyResources(this.bbiSelectAll, "bbiSelectAll");
            this.bbiSelectAll.Id = 189;
            this.bbiSelectAll.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Select_all_16;
            this.bbiSelectAll.Name = "bbiSelectAll";
            this.bbiSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSelectAll_ItemClick);
            // 
            // bbiDeselectAll
            // 
            resources.ApplyResources(this.bbiDeselectAll, "bbiDeselectAll");
            this.bbiDeselectAll.Id = 190;
            this.bbiDeselectAll.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Selection_Cancel_16;
            this.bbiDeselectAll.Name = "bbiDeselectAll";
            this.bbiDeselectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDeselectAll_ItemClick);
            // 
            // bbiStartRemovePage
            // 
            resources.ApplyResources(this.bbiStartRemovePage, "bbiStartRemovePage");
            this.bbiStartRemovePage.Id = 191;
            this.bbiStartRemovePage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Page_Delete_16;
            this.bbiStartRemovePage.Name = "bbiStartRemovePage";
            this.bbiStartRemovePage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiStartRemovePage_ItemClick);
            // 
            // bbiFastAccessAboutSydefen
            // 
            resources.ApplyResources(this.bbiFastAccessAboutSydefen, "bbiFastAccessAboutSydefen");
            this.bbiFastAccessAboutSydefen.Id = 192;
            this.bbiFastAccessAboutSydefen.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.information1;
            this.bbiFastAccessAboutSydefen.Name = "bbiFastAccessAboutSydefen";
            this.bbiFastAccessAboutSydefen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAboutSydefen_ItemClick);
            // 
            // bbiFastAccesCheckForUpdates
            // 
            resources.ApplyResources(this.bbiFastAccesCheckForUpdates, "bbiFastAccesCheckForUpdates");
            this.bbiFastAccesCheckForUpdates.Id = 193;
            this.bbiFastAccesCheckForUpdates.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Ok_16;
            this.bbiFastAccesCheckForUpdates.Name = "bbiFastAccesCheckForUpdates";
            this.bbiFastAccesCheckForUpdates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFastAccesCheckForUpdates_ItemClick);
            // 
            // bbiProjectStyleStyleDesigner
            // 
            resources.ApplyResources(this.bbiProjectStyleStyleDesigner, "bbiProjectStyleStyleDesigner");
            this.bbiProjectStyleStyleDesigner.Id = 194;
            this.bbiProjectStyleStyleDesigner.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Style_designer_32;
            this.bbiProjectStyleStyleDesigner.Name = "bbiProjectStyleStyleDesigner";
            // 
            // bbProgramSettings
            // 
            resources.ApplyResources(this.bbProgramSettings, "bbProgramSettings");
            this.bbProgramSettings.Id = 195;
            this.bbProgramSettings.Name = "bbProgramSettings";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 197;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // bbiViewSolution
            // 
            this.bbiViewSolution.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewSolution, "bbiViewSolution");
            this.bbiViewSolution.Down = true;
            this.bbiViewSolution.Id = 202;
            this.bbiViewSolution.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Projects_32;
            this.bbiViewSolution.Name = "bbiViewSolution";
            this.bbiViewSolution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewComponentProperties
            // 
            this.bbiViewComponentProperties.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewComponentProperties, "bbiViewComponentProperties");
            this.bbiViewComponentProperties.Down = true;
            this.bbiViewComponentProperties.Id = 203;
            this.bbiViewComponentProperties.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Config_32;
            this.bbiViewComponentProperties.Name = "bbiViewComponentProperties";
            this.bbiViewComponentProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewComponents
            // 
            this.bbiViewComponents.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewComponents, "bbiViewComponents");
            this.bbiViewComponents.Down = true;
            this.bbiViewComponents.Id = 204;
            this.bbiViewComponents.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Components_32;
            this.bbiViewComponents.Name = "bbiViewComponents";
            this.bbiViewComponents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewFiles
            // 
            this.bbiViewFiles.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewFiles, "bbiViewFiles");
            this.bbiViewFiles.Down = true;
            this.bbiViewFiles.Id = 205;
            this.bbiViewFiles.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Library_32;
            this.bbiViewFiles.Name = "bbiViewFiles";
            this.bbiViewFiles.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiViewFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewColors
            // 
            this.bbiViewColors.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewColors, "bbiViewColors");
            this.bbiViewColors.Down = true;
            this.bbiViewColors.Id = 206;
            this.bbiViewColors.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Colors_32;
            this.bbiViewColors.Name = "bbiViewColors";
            this.bbiViewColors.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiViewColors.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewCYTEZADatapointList
            // 
            this.bbiViewCYTEZADatapointList.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewCYTEZADatapointList, "bbiViewCYTEZADatapointList");
            this.bbiViewCYTEZADatapointList.Down = true;
            this.bbiViewCYTEZADatapointList.Id = 207;
            this.bbiViewCYTEZADatapointList.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_DataPointPlayer_32;
            this.bbiViewCYTEZADatapointList.Name = "bbiViewCYTEZADatapointList";
            this.bbiViewCYTEZADatapointList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewHistory
            // 
            this.bbiViewHistory.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewHistory, "bbiViewHistory");
            this.bbiViewHistory.Down = true;
            this.bbiViewHistory.Id = 208;
            this.bbiViewHistory.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.gear;
            this.bbiViewHistory.Name = "bbiViewHistory";
            this.bbiViewHistory.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiViewHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiViewSaveDefaultSettings
            // 
            resources.ApplyResources(this.bbiViewSaveDefaultSettings, "bbiViewSaveDefaultSettings");
            this.bbiViewSaveDefaultSettings.Id = 209;
            this.bbiViewSaveDefaultSettings.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Config_Save_32;
            this.bbiViewSaveDefaultSettings.Name = "bbiViewSaveDefaultSettings";
            this.bbiViewSaveDefaultSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSaveDefaults_ItemClick);
            // 
            // barButtonGroup1
            // 
            resources.ApplyResources(this.barButtonGroup1, "barButtonGroup1");
            this.barButtonGroup1.Id = 210;
            this.barButtonGroup1.Name = "barButtonGroup1";
            // 
            // bbiViewLayers
            // 
            this.bbiViewLayers.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewLayers, "bbiViewLayers");
            this.bbiViewLayers.Down = true;
            this.bbiViewLayers.Id = 217;
            this.bbiViewLayers.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Layer_32;
            this.bbiViewLayers.Name = "bbiViewLayers";
            this.bbiViewLayers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 221;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // bbiClose
            // 
            resources.ApplyResources(this.bbiClose, "bbiClose");
            this.bbiClose.Id = 222;
            this.bbiClose.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Close_32;
            this.bbiClose.Name = "bbiClose";
            this.bbiClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiClose_ItemClick);
            // 
            // bbiViewTranslator
            // 
            this.bbiViewTranslator.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiViewTranslator, "bbiViewTranslator");
            this.bbiViewTranslator.Down = true;
            this.bbiViewTranslator.Id = 223;
            this.bbiViewTranslator.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Window_Translator_32;
            this.bbiViewTranslator.Name = "bbiViewTranslator";
            this.bbiViewTranslator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToggleViewVisibilityClick);
            // 
            // bbiUITranslatorDialog
            // 
            resources.ApplyResources(this.bbiUITranslatorDialog, "bbiUITranslatorDialog");
            this.bbiUITranslatorDialog.Id = 225;
            this.bbiUITranslatorDialog.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.Translator_32;
            this.bbiUITranslatorDialog.Name = "bbiUITranslatorDialog";
            this.bbiUITranslatorDialog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUITranslatorDialog_ItemClick);
            // 
            // bbiConfigureUserManagement
            // 
            resources.ApplyResources(this.bbiConfigureUserManagement, "bbiConfigureUserManagement");
            this.bbiConfigureUserManagement.Id = 230;
            this.bbiConfigureUserManagement.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.User_32;
            this.bbiConfigureUserManagement.Name = "bbiConfigureUserManagement";
            this.bbiConfigureUserManagement.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiConfigureUserManagement_ItemClick);
            // 
            // bbiSoftLicense
            // 
            resources.ApplyResources(this.bbiSoftLicense, "bbiSoftLicense");
            this.bbiSoftLicense.Id = 234;
            this.bbiSoftLicense.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Licence_16;
            this.bbiSoftLicense.Name = "bbiSoftLicense";
            this.bbiSoftLicense.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiSoftLicense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSoftLicense_ItemClick);
            // 
            // bbiLicenseInfo
            // 
            this.bbiLicenseInfo.Id = 239;
            this.bbiLicenseInfo.Name = "bbiLicenseInfo";
            this.bbiLicenseInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiLicenseInfo_ItemClick);
            // 
            // barButtonItem4
            // 
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 241;
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // bbiFastAccesWebSupport
            // 
            resources.ApplyResources(this.bbiFastAccesWebSupport, "bbiFastAccesWebSupport");
            this.bbiFastAccesWebSupport.Id = 243;
            this.bbiFastAccesWebSupport.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.anydesk;
            this.bbiFastAccesWebSupport.ImageOptions.LargeImage = global::Sydefen.Editor.UI.Properties.Resources.anydesk;
            this.bbiFastAccesWebSupport.Name = "bbiFastAccesWebSupport";
            this.bbiFastAccesWebSupport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 245;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barButtonItem5
            // 
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 246;
            this.barButtonItem5.Name = "barButtonItem5";
            // 
            // barButtonItem6
            // 
            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 247;
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // bbgStartArrange10
            // 
            this.bbgStartArrange10.Id = 248;
            this.bbgStartArrange10.ItemLinks.Add(this.bbiArrangeTop);
            this.bbgStartArrange10.ItemLinks.Add(this.bbiArrangeBottom);
            this.bbgStartArrange10.Name = "bbgStartArrange10";
            // 
            // bbiArrangeTop
            // 
            resources.ApplyResources(this.bbiArrangeTop, "bbiArrangeTop");
            this.bbiArrangeTop.Id = 249;
            this.bbiArrangeTop.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_top_24;
            this.bbiArrangeTop.Name = "bbiArrangeTop";
            this.bbiArrangeTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeTop_ItemClick);
            // 
            // bbiArrangeBottom
            // 
            resources.ApplyResources(this.bbiArrangeBottom, "bbiArrangeBottom");
            this.bbiArrangeBottom.Id = 250;
            this.bbiArrangeBottom.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_bottom_24;
            this.bbiArrangeBottom.Name = "bbiArrangeBottom";
            this.bbiArrangeBottom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeBottom_ItemClick);
            // 
            // bbgStartArrange9
            // 
            this.bbgStartArrange9.Id = 251;
            this.bbgStartArrange9.ItemLinks.Add(this.bbiArrangeLeft);
            this.bbgStartArrange9.ItemLinks.Add(this.bbiArrangeRight);
            this.bbgStartArrange9.Name = "bbgStartArrange9";
            // 
            // bbiArrangeLeft
            // 
            resources.ApplyResources(this.bbiArrangeLeft, "bbiArrangeLeft");
            this.bbiArrangeLeft.Id = 252;
            this.bbiArrangeLeft.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_left_24;
            this.bbiArrangeLeft.Name = "bbiArrangeLeft";
            this.bbiArrangeLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeLeft_ItemClick);
            // 
            // bbiArrangeRight
            // 
            resources.ApplyResources(this.bbiArrangeRight, "bbiArrangeRight");
            this.bbiArrangeRight.Id = 254;
            this.bbiArrangeRight.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Arrange_right_24;
            this.bbiArrangeRight.Name = "bbiArrangeRight";
            this.bbiArrangeRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiArrangeRight_ItemClick);
            // 
            // barBtnNetInfo
            // 
            resources.ApplyResources(this.barBtnNetInfo, "barBtnNetInfo");
            this.barBtnNetInfo.Id = 255;
            this.barBtnNetInfo.Name = "barBtnNetInfo";
            // 
            // bbiGetNetInfo
            // 
            resources.ApplyResources(this.bbiGetNetInfo, "bbiGetNetInfo");
            this.bbiGetNetInfo.Id = 256;
            this.bbiGetNetInfo.Name = "bbiGetNetInfo";
            this.bbiGetNetInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiGetNetInfo_ItemClick);
            // 
            // rbStart
            // 
            this.rbStart.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgStartClipboard,
            this.rpgStartProject,
            this.rpgStartArrange,
            this.rpgStartLicence});
            this.rbStart.Name = "rbStart";
            resources.ApplyResources(this.rbStart, "rbStart");
            // 
            // rpgStartClipboard
            // 
            this.rpgStartClipboard.ItemLinks.Add(this.bbEditPaste);
            this.rpgStartClipboard.ItemLinks.Add(this.bbEditCut);
            this.rpgStartClipboard.ItemLinks.Add(this.bbEditCopy);
            this.rpgStartClipboard.Name = "rpgStartClipboard";
            resources.ApplyResources(this.rpgStartClipboard, "rpgStartClipboard");
            // 
            // rpgStartProject
            // 
            this.rpgStartProject.ItemLinks.Add(this.bbiStartTestingLoadInClient);
            this.rpgStartProject.ItemLinks.Add(this.bbiStartSimulation);
            this.rpgStartProject.ItemLinks.Add(this.bbiStartAddPage, true);
            this.rpgStartProject.ItemLinks.Add(this.bbiStartRemovePage);
            this.rpgStartProject.ItemLinks.Add(this.bbiSelectAll, true);
            this.rpgStartProject.ItemLinks.Add(this.bbiDeselectAll);
            this.rpgStartProject.MergeOrder = 5;
            this.rpgStartProject.Name = "rpgStartProject";
            resources.ApplyResources(this.rpgStartProject, "rpgStartProject");
            // 
            // rpgStartArrange
            // 
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange5);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange6);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange2, true);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange1);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange9, true);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange10);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange3, true);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange4);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange7, true);
            this.rpgStartArrange.ItemLinks.Add(this.bbgStartArrange8);
            this.rpgStartArrange.Name = "rpgStartArrange";
            resources.ApplyResources(this.rpgStartArrange, "rpgStartArrange");
            // 
            // rpgStartLicence
            // 
            this.rpgStartLicence.ItemLinks.Add(this.bbiStartProjectInformation);
            this.rpgStartLicence.ItemLinks.Add(this.bbiSoftLicense);
            this.rpgStartLicence.ItemLinks.Add(this.bbiLicenseInfo);
            this.rpgStartLicence.Name = "rpgStartLicence";
            resources.ApplyResources(this.rpgStartLicence, "rpgStartLicence");
            // 
            // rbProject
            // 
            this.rbProject.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgProjectPages,
            this.rpgProjectSelection,
            this.rpgProjectTesting,
            this.rpgProjectStyleDesign,
            this.rpgProjectLicense,
            this.rpgUserManagement,
            this.rpgDownloadUpload});
            this.rbProject.Name = "rbProject";
            resources.ApplyResources(this.rbProject, "rbProject");
            // 
            // rpgProjectPages
            // 
            this.rpgProjectPages.ItemLinks.Add(this.bbiStartAddPage);
            this.rpgProjectPages.ItemLinks.Add(this.bbiStartRemovePage);
            this.rpgProjectPages.ItemLinks.Add(this.bbiExportComponents, true);
            this.rpgProjectPages.ItemLinks.Add(this.bbiImportComponents);
            this.rpgProjectPages.Name = "rpgProjectPages";
            resources.ApplyResources(this.rpgProjectPages, "rpgProjectPages");
            // 
            // rpgProjectSelection
            // 
            this.rpgProjectSelection.ItemLinks.Add(this.bbiSelectAll);
            this.rpgProjectSelection.ItemLinks.Add(this.bbiDeselectAll);
            this.rpgProjectSelection.Name = "rpgProjectSelection";
            resources.ApplyResources(this.rpgProjectSelection, "rpgProjectSelection");
            // 
            // rpgProjectTesting
            // 
            this.rpgProjectTesting.ItemLinks.Add(this.bbiStartTestingLoadInClient);
            this.rpgProjectTesting.ItemLinks.Add(this.bbiStartSimulation);
            this.rpgProjectTesting.Name = "rpgProjectTesting";
            resources.ApplyResources(this.rpgProjectTesting, "rpgProjectTesting");
            // 
            // rpgProjectStyleDesign
            // 
            this.rpgProjectStyleDesign.ItemLinks.Add(this.bbiProjectStyleStyleDesigner);
            this.rpgProjectStyleDesign.Name = "rpgProjectStyleDesign";
            resources.ApplyResources(this.rpgProjectStyleDesign, "rpgProjectStyleDesign");
            this.rpgProjectStyleDesign.Visible = false;
            // 
            // rpgProjectLicense
            // 
            this.rpgProjectLicense.ItemLinks.Add(this.bbiStartProjectInformation);
            this.rpgProjectLicense.ItemLinks.Add(this.bbiSoftLicense);
            this.rpgProjectLicense.Name = "rpgProjectLicense";
            resources.ApplyResources(this.rpgProjectLicense, "rpgProjectLicense");
            // 
            // rpgUserManagement
            // 
            this.rpgUserManagement.AllowTextClipping = false;
            this.rpgUserManagement.ItemLinks.Add(this.bbiConfigureUserManagement);
            this.rpgUserManagement.Name = "rpgUserManagement";
            resources.ApplyResources(this.rpgUserManagement, "rpgUserManagement");
            // 
            // rpgDownloadUpload
            // 
            this.rpgDownloadUpload.ItemLinks.Add(this.bbiDownload);
            this.rpgDownloadUpload.ItemLinks.Add(this.bbiUpload);
            this.rpgDownloadUpload.Name = "rpgDownloadUpload";
            resources.ApplyResources(this.rpgDownloadUpload, "rpgDownloadUpload");
            // 
            // rpTools
            // 
            this.rpTools.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgUITranslator,
            this.ribbonPageGroup1});
            this.rpTools.Name = "rpTools";
            resources.ApplyResources(this.rpTools, "rpTools");
            // 
            // rpgUITranslator
            // 
            this.rpgUITranslator.ItemLinks.Add(this.bbiUITranslatorDialog);
            this.rpgUITranslator.Name = "rpgUITranslator";
            resources.ApplyResources(this.rpgUITranslator, "rpgUITranslator");
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.AllowTextClipping = false;
            this.ribbonPageGroup1.ItemLinks.Add(this.bbiGetNetInfo);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            resources.ApplyResources(this.ribbonPageGroup1, "ribbonPageGroup1");
            // 
            // rpView
            // 
            this.rpView.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgViewWindows,
            this.rpgViewRestoreDefaultSettings});
            this.rpView.Name = "rpView";
            resources.ApplyResources(this.rpView, "rpView");
            // 
            // rpgViewWindows
            // 
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewNetwork);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewCommunication);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewSolution);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewComponentProperties);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewComponents);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewFiles);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewColors);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewCYTEZADatapointList);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewHistory);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewLayers);
            this.rpgViewWindows.ItemLinks.Add(this.bbiViewTranslator);
            this.rpgViewWindows.Name = "rpgViewWindows";
            resources.ApplyResources(this.rpgViewWindows, "rpgViewWindows");
            // 
            // rpgViewRestoreDefaultSettings
            // 
            this.rpgViewRestoreDefaultSettings.ItemLinks.Add(this.bbiViewRestoreDefaultSettings);
            this.rpgViewRestoreDefaultSettings.ItemLinks.Add(this.bbiViewSaveDefaultSettings);
            this.rpgViewRestoreDefaultSettings.Name = "rpgViewRestoreDefaultSettings";
            resources.ApplyResources(this.rpgViewRestoreDefaultSettings, "rpgViewRestoreDefaultSettings");
            // 
            // rpHelp
            // 
            this.rpHelp.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgHelpHelp});
            this.rpHelp.Name = "rpHelp";
            resources.ApplyResources(this.rpHelp, "rpHelp");
            // 
            // rpgHelpHelp
            // 
            this.rpgHelpHelp.ItemLinks.Add(this.bbiFastAccesWebSupport);
            this.rpgHelpHelp.ItemLinks.Add(this.bbiHelp);
            this.rpgHelpHelp.ItemLinks.Add(this.bbiAboutSydefen);
            this.rpgHelpHelp.ItemLinks.Add(this.bbiHelpHelpCheckForUpdates);
            this.rpgHelpHelp.Name = "rpgHelpHelp";
            resources.ApplyResources(this.rpgHelpHelp, "rpgHelpHelp");
            // 
            // repositoryItemLookUpEdit1
            // 
            resources.ApplyResources(this.repositoryItemLookUpEdit1, "repositoryItemLookUpEdit1");
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemLookUpEdit1.Buttons"))))});
            this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
            // 
            // ribbonStatusBar
            // 
            resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            // 
            // ClientPanel
            // 
            this.ClientPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.ClientPanel.Controls.Add(this.standaloneBarDockControl1);
            this.ClientPanel.Controls.Add(this.ClientAreaHost);
            this.ClientPanel.Controls.Add(this.UndoPopUpContainer);
            resources.ApplyResources(this.ClientPanel, "ClientPanel");
            this.ClientPanel.Name = "ClientPanel";
            // 
            // standaloneBarDockControl1
            // 
            resources.ApplyResources(this.standaloneBarDockControl1, "standaloneBarDockControl1");
            this.standaloneBarDockControl1.CausesValidation = false;
            this.standaloneBarDockControl1.Manager = this.barManager1;
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.LocationChanged += new System.EventHandler(this.standaloneBarDockControl1_LocationChanged);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.ClientAreaToolbar});
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.lMousePositionX,
            this.lMousePositionY,
            this.bGridVisible,
            this.bGridOn,
            this.lZoomValue,
            this.bZoomFitToPage,
            this.lblPageName,
            this.lblPageState,
            this.zoomTrackBarControl_1,
            this.barStaticItem1,
            this.cbeGridSpacing,
            this.mpbcAutosave});
            this.barManager1.MaxItemId = 18;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemZoomTrackBar1,
            this.repositoryItemComboBox1,
            this.repositoryItemMarqueeProgressBar1});
            // 
            // ClientAreaToolbar
            // 
            this.ClientAreaToolbar.BarName = "ClientAreaToolbar";
            this.ClientAreaToolbar.DockCol = 0;
            this.ClientAreaToolbar.DockRow = 0;
            this.ClientAreaToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.ClientAreaToolbar.FloatLocation = new System.Drawing.Point(493, 567);
            this.ClientAreaToolbar.FloatSize = new System.Drawing.Size(46, 29);
            this.ClientAreaToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.lMousePositionX),
            new DevExpress.XtraBars.LinkPersistInfo(this.lMousePositionY),
            new DevExpress.XtraBars.LinkPersistInfo(this.mpbcAutosave),
            new DevExpress.XtraBars.LinkPersistInfo(this.lblPageName),
            new DevExpress.XtraBars.LinkPersistInfo(this.lblPageState),
            new DevExpress.XtraBars.LinkPersistInfo(this.bGridVisible),
            new DevExpress.XtraBars.LinkPersistInfo(this.bGridOn),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.cbeGridSpacing),
            new DevExpress.XtraBars.LinkPersistInfo(this.lZoomValue),
            new DevExpress.XtraBars.LinkPersistInfo(this.zoomTrackBarControl_1),
            new DevExpress.XtraBars.LinkPersistInfo(this.bZoomFitToPage)});
            this.ClientAreaToolbar.OptionsBar.AllowQuickCustomization = false;
            this.ClientAreaToolbar.OptionsBar.DisableClose = true;
            this.ClientAreaToolbar.OptionsBar.DisableCustomization = true;
            this.ClientAreaToolbar.OptionsBar.DrawDragBorder = false;
            this.ClientAreaToolbar.OptionsBar.RotateWhenVertical = false;
            this.ClientAreaToolbar.OptionsBar.UseWholeRow = true;
            this.ClientAreaToolbar.StandaloneBarDockControl = this.standaloneBarDockControl1;
            resources.ApplyResources(this.ClientAreaToolbar, "ClientAreaToolbar");
            // 
            // lMousePositionX
            // 
            this.lMousePositionX.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lMousePositionX.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.lMousePositionX, "lMousePositionX");
            this.lMousePositionX.Id = 0;
            this.lMousePositionX.Name = "lMousePositionX";
            // 
            // lMousePositionY
            // 
            this.lMousePositionY.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lMousePositionY.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.lMousePositionY, "lMousePositionY");
            this.lMousePositionY.Id = 1;
            this.lMousePositionY.Name = "lMousePositionY";
            // 
            // mpbcAutosave
            // 
            resources.ApplyResources(this.mpbcAutosave, "mpbcAutosave");
            this.mpbcAutosave.Edit = this.repositoryItemMarqueeProgressBar1;
            this.mpbcAutosave.Id = 16;
            this.mpbcAutosave.Name = "mpbcAutosave";
            // 
            // repositoryItemMarqueeProgressBar1
            // 
            this.repositoryItemMarqueeProgressBar1.Name = "repositoryItemMarqueeProgressBar1";
            this.repositoryItemMarqueeProgressBar1.ShowTitle = true;
            // 
            // lblPageName
            // 
            this.lblPageName.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.lblPageName.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblPageName.Id = 8;
            this.lblPageName.Name = "lblPageName";
            // 
            // lblPageState
            // 
            this.lblPageState.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.lblPageState.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblPageState.Id = 9;
            this.lblPageState.Name = "lblPageState";
            // 
            // bGridVisible
            // 
            this.bGridVisible.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.bGridVisible.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bGridVisible, "bGridVisible");
            this.bGridVisible.Id = 2;
            this.bGridVisible.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Show_Grid_16_h_p;
            this.bGridVisible.Name = "bGridVisible";
            this.bGridVisible.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bGridVisible_ItemClick);
            // 
            // bGridOn
            // 
            this.bGridOn.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.bGridOn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bGridOn.Down = true;
            resources.ApplyResources(this.bGridOn, "bGridOn");
            this.bGridOn.Id = 3;
            this.bGridOn.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Show_Grid_and_Points_16_h_p;
            this.bGridOn.Name = "bGridOn";
            this.bGridOn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bGridOn_ItemClick);
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
            this.barStaticItem1.Id = 14;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // cbeGridSpacing
            // 
            this.cbeGridSpacing.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            resources.ApplyResources(this.cbeGridSpacing, "cbeGridSpacing");
            this.cbeGridSpacing.Edit = this.repositoryItemComboBox1;
            this.cbeGridSpacing.Id = 15;
            this.cbeGridSpacing.Name = "cbeGridSpacing";
            this.cbeGridSpacing.EditValueChanged += new System.EventHandler(this.cbeGridSpacing_EditValueChanged);
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox1.Items"),
            resources.GetString("repositoryItemComboBox1.Items1"),
            resources.GetString("repositoryItemComboBox1.Items2"),
            resources.GetString("repositoryItemComboBox1.Items3")});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // lZoomValue
            // 
            this.lZoomValue.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.lZoomValue.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.lZoomValue, "lZoomValue");
            this.lZoomValue.Id = 4;
            this.lZoomValue.Name = "lZoomValue";
            // 
            // zoomTrackBarControl_1
            // 
            this.zoomTrackBarControl_1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.zoomTrackBarControl_1.Edit = this.repositoryItemZoomTrackBar1;
            this.zoomTrackBarControl_1.EditValue = "0";
            resources.ApplyResources(this.zoomTrackBarControl_1, "zoomTrackBarControl_1");
            this.zoomTrackBarControl_1.Id = 12;
            this.zoomTrackBarControl_1.Name = "zoomTrackBarControl_1";
            this.zoomTrackBarControl_1.EditValueChanged += new System.EventHandler(this.zoomTrackBarControl_1_EditValueChanged);
            // 
            // repositoryItemZoomTrackBar1
            // 
            this.repositoryItemZoomTrackBar1.LargeChange = 10;
            this.repositoryItemZoomTrackBar1.Maximum = 200;
            this.repositoryItemZoomTrackBar1.Minimum = 10;
            this.repositoryItemZoomTrackBar1.Name = "repositoryItemZoomTrackBar1";
            this.repositoryItemZoomTrackBar1.SmallChange = 10;
            this.repositoryItemZoomTrackBar1.EditValueChanged += new System.EventHandler(this.repositoryItemZoomTrackBar1_EditValueChanged);
            // 
            // bZoomFitToPage
            // 
            this.bZoomFitToPage.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            resources.ApplyResources(this.bZoomFitToPage, "bZoomFitToPage");
            this.bZoomFitToPage.Id = 7;
            this.bZoomFitToPage.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.bFitToPage;
            this.bZoomFitToPage.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
            this.bZoomFitToPage.Name = "bZoomFitToPage";
            this.bZoomFitToPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bZoomFitToPage_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // ClientAreaHost
            // 
            this.ClientAreaHost.AllowDrop = true;
            this.ClientAreaHost.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ClientAreaHost, "ClientAreaHost");
            this.ClientAreaHost.Name = "ClientAreaHost";
            this.ClientAreaHost.ChildChanged += new System.EventHandler<System.Windows.Forms.Integration.ChildChangedEventArgs>(this.ClientAreaHost_ChildChanged);
            this.ClientAreaHost.Child = this.editorPageContainerControl1;
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // alertControl1
            // 
            this.alertControl1.AutoFormDelay = 5000;
            abYes.Hint = "Speichern";
            abYes.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Disk_48;
            abYes.Name = "abYes";
            abNo.Hint = "Nicht Speichern";
            abNo.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Autosave_Off_48;
            abNo.Name = "abNo";
            abNever.Down = true;
            abNever.Hint = "Erneut Fragen";
            abNever.ImageOptions.Image = global::Sydefen.Editor.UI.Properties.Resources.Autosave_On_Gray_48;
            abNever.ImageOptions.ImageDown = global::Sydefen.Editor.UI.Properties.Resources.Autosave_On_48;
            abNever.Name = "abNever";
            abNever.Style = DevExpress.XtraBars.Alerter.AlertButtonStyle.CheckButton;
            this.alertControl1.Buttons.Add(abYes);
            this.alertControl1.Buttons.Add(abNo);
            this.alertControl1.Buttons.Add(abNever);
            this.alertControl1.ButtonClick += new DevExpress.XtraBars.Alerter.AlertButtonClickEventHandler(this.alertControl1_ButtonClick);
            this.alertControl1.ButtonDownChanged += new DevExpress.XtraBars.Alerter.AlertButtonDownChangedEventHandler(this.alertControl1_ButtonDownChanged);
            this.alertControl1.BeforeFormShow += new DevExpress.XtraBars.Alerter.AlertFormEventHandler(this.alertControl1_BeforeFormShow);
            this.alertControl1.FormClosing += new DevExpress.XtraBars.Alerter.AlertFormClosingEventHandler(this.alertControl1_FormClosing);
            // 
            // MainFormRibbon
            // 
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ClientPanel);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.HelpButton = true;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("MainFormRibbon.IconOptions.Icon")));
            this.KeyPreview = true;
            this.Name = "MainFormRibbon";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormRibbon_FormClosing);
            this.Load += new System.EventHandler(this.MainFormRibbon_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainFormRibbon_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UndoPopUpContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RedoPopUpContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmAddNewPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmArrangeRotate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            this.ClientPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
