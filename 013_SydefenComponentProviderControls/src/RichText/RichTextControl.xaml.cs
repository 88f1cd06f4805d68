/*
 * Shows formatted text. A double-click by a user whose rights allow editing opens a modal edit
 * window, seeded with the current RTF and sized to the displayed area. When that window closes
 * with OK, its RTF replaces the displayed text; otherwise the text is kept. The open window is
 * kept in a field so PrepareSwitchPage can cancel it before a page change.
 */
using System;
using System.Windows.Input;
using Sydefen.ComponentProvider.ViewModelVisible.RichText;
using Sydefen.ComponentModel;
using System.Windows;
using Sydefen.Definitions;
using System.ComponentModel;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.RichText
{
  /// <summary>
  /// SydefenControl fuer das Darstellen eines formatierten Textes
  /// </summary>
  public partial class RichTextControl : SydefenControl
  {
    /// <summary>
    /// This holds a value only while an edit dialog is shown, and is null otherwise, which
    /// PrepareSwitchPage checks.
    /// </summary>
    private RichTextEditWindow richTextEditWindow;

    /// <summary>
    /// Konstruktor im WPF Designer
    /// </summary>
    public RichTextControl()
    {
    }

    /// <summary>
    /// Konstruktor fuer das Allgemeine User-Control
    /// </summary>
    /// <param name="ecvm">Das Viewmodel fuer das User-Control</param>
    public RichTextControl(SydefenComponentViewModel ecvm)
    {
      this.DataContext = ecvm;
      InitializeComponent();
    }

    public override void PrepareSwitchPage(PPCID PageID)
    {
      base.PrepareSwitchPage(PageID);

      try
      {
        if (richTextEditWindow != null)
        {
          // ShowDialog is still blocking in the double-click handler. Cancelling here closes the
          // dialog, that handler then sees a false result, and the displayed text stays unchanged.
          this.richTextEditWindow.CloseWithCancel();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Code muss ausgeführt werden, wenn das Control nicht mehr gebraucht wird
    /// </summary>
    public override void Dispose()
    {
      // Basis Funktionalität ausführen
      base.Dispose();
      this.SydefenComponentControlTemplate.Dispose();
      this.SydefenComponentControlTemplate = null;

      this.Content = null;
      this.DataContext = null;
    }

    #region Helpers
    /// <summary>
    /// Die Methode prüft, ob das Steuerelement im Editier(Modifiable)-Berechtigungs-Modus bearbeitbar(Editierbar) ist
    /// </summary>
    private bool IsModifiyable(RichTextViewModel dataContext)
    {
      bool isEditable = false;
      try
      {
        if (dataContext != null)
        {
          // Editability comes from the view model's modifiable-authorization check against its
          // Rights. A null view model or any exception yields false.
          isEditable = dataContext.ModifiableAuthorizationWithLogin(dataContext.Rights);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      return isEditable; ;
    }
    #endregion Helpers

    #region Events
    private void RichtextUc_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (IsModifiyable((RichTextViewModel)this.DataContext))
      {
        this.richTextEditWindow = new RichTextEditWindow();
        this.richTextEditWindow.DataContext = this.DataContext;
        this.richTextEditWindow.richEdit.RtfText = this.richEditControl2.Text;
        // The window ends up larger than the shown area. For example, a 300 high by 400 wide area
        // gives a 415 by 425 window.
        this.richTextEditWindow.SetWindowSize(this.richEditControl2.ActualHeight, this.richEditControl2.ActualWidth);
        this.richTextEditWindow.ShowDialog();
        // DialogResult is a nullable bool, and only an explicit true, set by OK, replaces the
        // displayed text.
        if (this.richTextEditWindow.DialogResult != null)
        {
          if ((bool)this.richTextEditWindow.DialogResult)
          {
            this.richEditControl2.Text = this.richTextEditWindow.RtfText;
          }
        }
        // Clearing the field after the dialog closes keeps PrepareSwitchPage from targeting a
        // closed window.
        this.richTextEditWindow = null;
      }

      if (e != null)
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// This runs in the tunnelling phase, before the inner editor gets the double-click. Unlike the
    /// handler above, it passes the view model through vm, which the edit window's OK handler uses
    /// to run RtfTextChangedCommand.
    /// </summary>
    private void RichEditControl2_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (IsModifiyable((RichTextViewModel)this.DataContext))
      {
        this.richTextEditWindow = new RichTextEditWindow();
        this.richTextEditWindow.vm = this.DataContext as RichTextViewModel;
        this.richTextEditWindow.richEdit.RtfText = this.richEditControl2.Text;
        this.richTextEditWindow.SetWindowSize(this.richEditControl2.ActualHeight, this.richEditControl2.ActualWidth);
        this.richTextEditWindow.ShowDialog();
        if (this.richTextEditWindow.DialogResult != null)
        {
          if ((bool)this.richTextEditWindow.DialogResult)
          {
            this.richEditControl2.Text = this.richTextEditWindow.RtfText;
          }
        }
        this.richTextEditWindow = null;
      }

      if (e != null)
      {
        e.Handled = true;
      }
    }
    #endregion Events
  }
}
