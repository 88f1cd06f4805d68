/*
 * Declares the main form presenter of the editor, which receives the menu and ribbon actions.
 * These cover solution, project and page files, printing, editing, stacking and alignment of
 * components, help, licensing, server upload and download, and import or export. It pushes UI
 * state changes out through OnUpdateUI and UpdateUI with a UIUpdateCommand and a value. Its
 * collaborators arrive through write-only properties for the UI facade, program settings,
 * application controller and file manager.
 */
using System;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Forms;
using Sydefen.ComponentModel.ComponentModelDef;
using Sydefen.Definitions;
using Sydefen.Editor.UI.ApplicationController;
using Sydefen.Editor.WpfControls;
using Sydefen.UI.ProgramSettings;
using Sydefen.Utils.MediaManager;
using Sydefen.Editor.Tools.EditorFileManager;

namespace Sydefen.Editor.UI.Mainform
{
   /// <summary>
   /// Carries a page name together with a flag telling whether that page counts as changed.
   /// </summary>
   public delegate void NotifyPageNameAndStateDelegate( string sPageName, bool bChanged );
   
   public interface IMainformPresenterEditor : IDisposable
   {
      #region events

      event UICommandDelegate OnUpdateUI;

      #endregion

      #region methods

      /// <summary>
      /// Takes a UIUpdateCommand with an untyped value, so the type the value must have depends on
      /// the command.
      /// </summary>
      void UpdateUI(UIUpdateCommand uuc, object Value);

      void Initialize();

      void SaveSnapToGridState( bool bSnapToGrid);

      void SaveUseGridState( bool bUseGrid);

      GlobalMediaManager GetGlobalMediaManager();

      #endregion

      #region Gui tasks

      void OnNewSolution();

      void OnOpenSolution();

      void OnClickToRecentSolutionFile( string sSolutionFile );

      void OnSaveSolution();

      void OnSaveSolutionAs();

      void OnCloseSolution();

      void OnNewProject();

      void OnOpenProject();

      void OnSaveProject();

      void OnSaveProjectAs();

      void OnCloseProject();
        
      void OnNewPage();

      void OnNewMasterPage();

      void OnSavePage();

      void OnSavePageAs();

      void OnClosePage();

      void OnAddExistingPage();

      void OnDeleteActivePage();

      void OnLicenseProject();

      void OnProjectInfo();
      
      /// <summary>
      /// Takes PrintPageEventArgs, the argument type of the PrintDocument PrintPage event.
      /// </summary>
      void OnPrintPage(PrintPageEventArgs e);

      void OnPrintPreview();

      void OnPrint();

      void OnPageSetup();

      void OnProjectSettings();

      void OnProgramSettings();

      void OnStartRuntime();

      void OnLoadMainForm();

      bool OnCloseMainForm();

      void OnRestoreMainFormDefaultSettings();

      void OnEditCopy();

      void OnEditCut();

      void OnEditPaste();

      void OnEditRedo();
      
      void OnEditUndo();

      void OnDeselectAll();

      void OnSelectAll();

      void OnManageUserRoles();

      void OnManageUsers();

      void OnActivate( bool bActivate );
      
      //Form operations
      void OnBringToFront();

      void OnSendToBack();

      void OnOneBackward();

      void OnOneForward();

      void OnRotate90Left();

      void OnRotate90Right();

      void OnFlipHorizontal();

      void OnFlipVertical();

      //Aligning
      void OnAlignLeft();
      
      void OnAlignHorizontalCenter();
      
      void OnAlignTop();
      
      void OnAlignBottom();
      
      void OnAlignRight();
      
      void OnAlignVerticalCenter();
      
      void OnAlignLeftMost();
      
      void OnAlignTopMost();
      
      void OnAlignRightMost();
      
      void OnAlignBottomMost();
      
      void OnIncreaseVerticalSpacing();
      
      void OnReduceVerticalSpacing();
      
      void OnSetEvenVerticalSpacing();
      
      void OnIncreaseHorizontalSpacing();
      
      void OnReduceHorizontalSpacing();
      
      void OnSetEvenHorizontalSpacing();

      void OnETSExport();

      void OnExportSelectedComponents();

      void OnRescaleImages();

      #region help
      /// <summary>
      /// Takes a WinForms Control as the context of the help request.
      /// </summary>
      void OnHelp(Control ctrl);

      void OnAbout();

      void OnUpdate();

      #endregion

      #endregion

      #region public methods

      /// <summary>
      /// Returns a config file path as a string; compare SaveEditorWindowSettings and
      /// RestoreFromXml on ISydefenEditorMainApplicationUI, which take a file name.
      /// </summary>
      string GetWindowSettingsConfigFile();
      
      #region ApplicationControler

      void Zoom(int nValue);

      /// <summary>
      /// Size resolves to System.Windows.Size, the WPF type with double width and height, because
      /// System.Drawing itself is not imported here.
      /// </summary>
      int FitPageToView(Size ViewSize);

      #endregion

      #region EditorProgramLayoutControler

      /// <summary>
      /// Takes a dock panel's Guid and its new visibility;
      /// UpdateSingleButtonStateForTogglingVisibility on ISydefenEditorMainApplicationUI takes the
      /// same pair.
      /// </summary>
      void ToggleDockPanelVisibility(Guid ID, bool Visible);
      
      #endregion

      #region EditorCanvasControler

      void ActivateSnapToGrid(bool ActivateSnapToGrid);

      #endregion

      #region mouse client space event
      /// <summary>
      /// Uses the WPF MouseEventHandler from System.Windows.Input rather than the WinForms one, so
      /// handlers receive WPF mouse event arguments.
      /// </summary>
      event System.Windows.Input.MouseEventHandler OnNotifyPageMouseMove;
      #endregion

      #region ForDebugings

      /// <summary>
      /// The four members in this region are grouped as debugging helpers.
      /// </summary>
      void OnCreateAllComponents();
      void OnCreateContainerComponents();
      void OnCopynPasteTest();
      void ShowTranslatorDialog();

      #endregion

      void MeasureControlCreation();

      void SetGridX(int GridSize);

      /// <summary>
      /// Write-only, like the later properties for program settings, application controller and
      /// file manager, so callers can hand these objects in but not read them back.
      /// </summary>
      IUIFacade UIFacade { set; }

      void ConfigureUserManagement();

      void ObtainLicense();

      void SaveGridSize(int GridSize);
      
      string GetLicenseType();

      string GetNeededLicenseType();

      void OutputProjectImages();

      void CreateComponentList();

      void CheckSolutionSemantics();

      /// <summary>
      /// Takes the autosave action and a flag that tells whether to stop asking the user again.
      /// </summary>
      void TriggerAutosave( AutosaveAction aa, bool DontAskAgain );
      #region ETS2055 - Import component exchange file
      void ExportComponents();

      void ImportComponents();

      #endregion

      void CleanSolution();

      IProgramSettingsEditor ProgramSettingsEditor { set; }

      IEditorApplicationController AppController { set; }

      void UploadToServer();

      void DownloadFromServer();

      IEditorFileManager EditorFileManager { set; }

      void StartSydefenWebSupport();

      void OnImagesImport();

      void OnGetNetInfo( uint NetId );

      void OnCheckSPsInSameNet();

      #endregion
   }
}
