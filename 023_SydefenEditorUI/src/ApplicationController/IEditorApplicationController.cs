/*
 * Declares the contract between the editor's main form and its application controller.
 * Collaborators are handed in through set-only properties: presenters, the UI facade, the settings
 * manager, server discovery and the main form. PresenterList is the only property that can be
 * read. The methods cover page, project and solution lifecycle, editing, zoom, alignment and
 * spacing commands, and command and action dispatch. Events let the controller report UI updates,
 * mouse moves and dock panel changes back.
 */
using System;
using Sydefen.ComponentModel;
using Sydefen.Configuration;
using Sydefen.Component.Definitions.Component;
using Sydefen.Definitions;
using Sydefen.Definitions.Editor;
using Sydefen.Definitions.Helper;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Info.Language;
using Sydefen.Definitions.Info.Web;
using Sydefen.Definitions.Info.WebMask;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Serializables;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Actions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.UI;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.ComponentWindow;
using Sydefen.Editor.UI.CommunicationWindow;
using Sydefen.Editor.UI.DatapointListWindow;
using Sydefen.Editor.UI.Export;
using Sydefen.Editor.UI.FilesWindow;
using Sydefen.Editor.UI.ColorsWindow;
using Sydefen.Editor.UI.LayerControlWindow;
using Sydefen.Editor.UI.TranslatorDictionaryControl;
using Sydefen.Editor.UI.NetWindow;
using Sydefen.Editor.UI.Operations;
using Sydefen.Editor.UI.PopUpWindow;
using Sydefen.Editor.UI.ProjectWindow;
using Sydefen.Editor.UI.ServerDiscovery;
using Sydefen.Editor.UI.UndoRedo;
using Sydefen.Editor.Tools.EditorFileManager;
using Sydefen.Editor.Tools.MostRecentFiles;
using Sydefen.Editor.WpfControls;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Task;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Component.Features;
using Sydefen.ComponentModel.Container;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.IDs.VisualChildControl;
using Sydefen.CYTEZA.Datapoints;
using Sydefen.Utils.Settings;
using Image = System.Drawing.Image;
using Size = System.Windows.Size;
using Timer = System.Timers.Timer;

namespace Sydefen.Editor.UI.ApplicationController
{
    /// <summary>
    /// Interface IEditorApplicationController
    /// </summary>
    public interface IEditorApplicationController
	{
		#region Properties

		/// <summary>
		/// Set-only, so an implementation can store the manager, but callers cannot read it back
		/// through this interface.
		/// </summary>
		IEditorFileManager EditorFileManager { set; }

		ISolutionViewPresenter SolutionPresenter { set; }
		IComponentPropertiesPresenter CompPropsPresenter { set; }
		IComponentsPresenter CompsPresenter { set; }
		IFilesPresenter FilesPresenter { set; }
		IColorsPresenter ColorsPresenter { set; }
		INetPresenter NetPresenter { set; }
		IConnectionComponentDatapointListPresenter CYTEZADatapointListPresenter { set; }
		ICommunicationPresenter CommunicationPresenter { set; }
		ILayerControlPresenter LayerControlPresenter { set; }
        ITranslatorDictionaryControlPresenter TranslatorDictionaryControlPresenter { set; }

		IUIFacade UIFacade { set; }

		IEditorSettingsManager GlobalSettingsManager { set; }
		IUndoRedoPresenter UndoRedoPresenter { set; }
        IServerDiscovery Discovery { set; }
        System.Windows.Forms.Form MainForm { set; }

		/// <summary>
		/// The only readable property here; it returns the list of docking window presenters.
		/// </summary>
		IDockingWindowPresenterList PresenterList { get; }

		/// <summary>
		/// Set-only as well; the two InitMRFManager overloads below take either a bar list item, or
		/// a sub item together with its bar manager.
		/// </summary>
		MostRecentFileManagerUsingBarManager MRFManager { set; }

        #endregion Properties

		#region Methods

		/// <summary>
		/// Takes the page container the controller will work with; Uninitialize below is its
		/// counterpart.
		/// </summary>
		void Initialize( IEditorPageContainerControl PageContainer );
		void Uninitialize();

		/// <summary>
		/// WithLogin and RespectVisibleRight decide whether access rights are checked when the page
		/// is switched; ID is optional and defaults to the empty id.
		/// </summary>
		bool SwitchPageTo(PPCID PageID, bool WithLogin = true, PPCID ID = new PPCID(), bool RespectVisibleRight = false);

		void OnEditCopy();
		void OnEditCut();
		void OnEditPaste();
		void OnEditRedo();
		void OnEditUndo();
		void OnDeselectAll();
		void OnSelectAll(bool IsPageCopy = false);
		void OnZoom(int nValue);
		int OnFitPageToView(Size ViewSize);
		void OnActivateSimulationMode(bool bActivate);
		void OnBringToFront();
		void OnSendToBack();
		void OnOneBackward();
		void OnOneForward();
		void OnRotate90Left();
		void OnRotate90Right();
		void OnFlipHorizontal();
		void OnFlipVertical();
        void OnCreateAllComponents();
        void OnCreateContainerComponents();
        void OnCopynPasteTest();

        void OnAlignLeft();
        void OnAlignHorizontalCenter();
        void OnAlignTop();
        void OnAlignVerticalCenter();
        void OnAlignBottom();
        void OnAlignRight();

        /// <summary>
        /// In the shown implementation these four pass straight to the page designer and write any
        /// exception to the trace instead of throwing.
        /// </summary>
        void OnAlignTopMost();
        void OnAlignLeftMost();
        void OnAlignRightMost();
        void OnAlignBottomMost();

        void OnIncreaseVerticalSpacing();
        void OnReduceVerticalSpacing();
        void OnSetEvenVerticalSpacing();
        void OnIncreaseHorizontalSpacing();
        void OnReduceHorizontalSpacing();
        void OnSetEvenHorizontalSpacing();

		void TriggerProgramSettingsValue(string sKey, Object Value);
		bool CloseActivePage();
		void ExecuteCommand(EditorCommandSender sender, IEditorCommand cmd, bool Undo);
		void ExecuteAfterCommand(EditorCommandSender sender, IEditorCommand cmd, bool Undo);
		int GetPageCount();
        void TriggerAction(string sActionName, IEditorActionParameter aparam);
		void TiggerDeselectPageOrComponent(PPCID ComponentID);
		void TriggerSelectComponents(PPCIDList ComponentIDs);

		void NotifiedBySolutionWindowSelectProject(PPCID PageID);
		void NotifiedBySolutionWindowSelectSolution(SolutionID solID);
		void NotifiedBySolutionWindowShowProperties();
		void NotifiedBySolutionWindowSetActiveProject(PPCID ProjID);


		/// <summary>
		/// Page and project operations report their success as a bool.
		/// </summary>
		bool OnNewProject();
		bool OnNewPage(PPCID idParent);
        bool OnCopyPage(PPCID idParent, PPCID idPage);
		bool OnNewMasterPage(PPCID idParent);
		bool OnOpenPage();
		bool OnSaveActivePage();
		bool OnSavePageAs();

		// Operations on solution
		bool CreateNewSolutionOnNoSolution();
		bool CreateNewSolutionOnExistingSolution();
		/// <summary>
		/// The solution-opening variants are named after the current state: no solution, a new
		/// solution, or a loaded one. The overloads with sSolutionFile take the file to open as a
		/// parameter.
		/// </summary>
		bool OpenSolutionOnNoSolution();
		bool OpenSolutionOnNewSolution();
		bool OpenSolutionOnLoadedSolution();
		/// <summary>
		/// DownloadSolution calls this overload after its own close step, passing the first
		/// solution file found in the download folder.
		/// </summary>
		bool OpenSolutionOnNoSolution(string sSolutionFile);
		bool OpenSolutionOnNewSolution(string sSolutionFile);
		bool OpenSolutionOnLoadedSolution(string sSolutionFile);
		/// <summary>
		/// When this returns false, DownloadSolution treats the close as refused and aborts.
		/// </summary>
		bool CloseSolution();
		bool SaveSolution(bool bOverwriteAll);
		bool SaveSolutionAs();

		void OnNodeNameChanged(string newName, Object Id);

		/// <summary>
		/// Occures when the visibility state of a panel of the dataminig window has changed
		/// </summary>
		event DockPanelVisibilityChangedDelegate OnDockPanelVisibilityChanged;
		/// <summary>
		/// Uses the WPF MouseEventHandler from System.Windows.Input, not the Windows Forms one.
		/// </summary>
		event System.Windows.Input.MouseEventHandler OnNotifyPageMouseMove;
		void OnNotifyPropertyValueChange(string sPropertyName, Object Value);
		event UICommandDelegate OnUpdateUI;
		event RecentBarLinkItemClickedDelegate OnBarLinkItemClicked;

		void ActivateSnapToGrid(bool ActivateSnapToGrid);

		bool OnDeleteActivePage();

		bool TriggerCommand(EditorCommandSender ecs, IEditorCommand cmd);
		bool TriggerNonUndoableCommand(EditorCommandSender ecs, IEditorCommand cmd);
		void UpdateLCIDList(IntegerList LCIDs);
		void ReconnectWindowsToPanels(DockManager dm);

		/// <summary>
		/// Event handler that is used if the visibility of a datamining panel changes - not from programm, but by the user,
		/// referring to the _Presenters.Presenters entries in "PresenterList"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DockPanels_VisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e);
		void SetGridX(int GridSize);
		void InitMRFManager(BarListItem bli);
		void InitMRFManager(BarSubItem bsi, BarManager bm);
		void RemoveUnavailableSolutionFromMRFManager(string sSolutionFile);

		void MeasureControlCreation();
		void ConfigureUserManagement();
		void AutosaveStarted(bool bStarted);
		void AskForAutosave();
		void ImportComponents(string sFile);
		void ExportComponents(string sFile);
		void UploadSolution();
		/// <summary>
		/// The shown implementation closes the current solution, asks for a folder, discovers a
		/// server, downloads and then opens the result. It returns nothing, so callers learn the
		/// outcome only from the dialogs it shows.
		/// </summary>
		void DownloadSolution();
        void StartSydefenWebSupport();
        void ImagesImport();

		void GetNetInfo(UInt32 NetId);
        void OnDeletePage(PPCID PageId);
        void CheckSPsInSameNet();
        void OnAddPasswordProtection();
        void OnRemovePasswordProtection();
        #endregion

    }

    /// <summary>
    /// Matches any void method without parameters.
    /// </summary>
    public delegate void NoParamDelegate();
}
