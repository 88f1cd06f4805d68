/*
 * Declares the main window side of the editor. It hands its DevExpress and WinForms building
 * blocks to callers: the form, dock manager, ribbon, bar manager, print dialogs and undo/redo
 * popups. It also carries out UI updates, saves and restores the window layout, and shows wait
 * screens. Initialize takes the IMainformPresenterEditor it works with.
 */
using System;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editor.UI.ApplicationController;
using Sydefen.Editor.UI.UndoRedo;
using Sydefen.Editor.WpfControls;
using Sydefen.UI.ProgramSettings;
using Sydefen.Editor.Tools.EditorFileManager;

namespace Sydefen.Editor.UI.Mainform
{
   public interface ISydefenEditorMainApplicationUI
   {
      #region public methods
      
      void Initialize(IMainformPresenterEditor mpe);

      XtraForm GetMainForm();

      DockManager GetDockManager();

      RibbonControl GetRibbon();

      EditorPageContainerControl GetPageContainer();

      ToolTipController GetToolTipController();
      
      Bar GetMainMenuBar();

      PrintDocument GetPrintDocument();

      PrintDialog GetPrintDialog();

      PrintPreviewDialog GetPrintPreviewDialog();

      PageSetupDialog GetPageSetupDialog();

      UndoRedoPopUpContainer GetUndoControl();

      UndoRedoPopUpContainer GetRedoControl();

      BarSubItem GetParentItemOfRecentUsedProjects();

      BarManager GetBarManager();
      
      /// <summary>
      /// Same signature as IMainformPresenterEditor.UpdateUI, so a command and its value can be
      /// passed through unchanged.
      /// </summary>
      void UpdateUI(UIUpdateCommand uuc, object Value);

      void SaveEditorWindowSettings(string sFile);

      void RestoreEditorWindowSettings();

      void RestoreFromXml(string sFile);

      void UpdateSingleButtonStateForTogglingVisibility(Guid ID, bool Visible);

      void CreateSpecialMenus();

      /// <summary>
      /// Takes a caption and a description for the wait screen, and CloseWaitScreen is its
      /// counterpart.
      /// </summary>
      void ShowWaitScreen(string sCaption, string sDescription);

      void CloseWaitScreen();

      void SetUpdateAvailable( bool UpdateAvailableState );

      Size GetActualWindowSize();

      #endregion
   }
}
