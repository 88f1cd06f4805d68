/*
 * Supplies a grid editor for a DenonHeosPlayerList: a button edit with its text box hidden, whose
 * one button opens a modal list editor form. Initialize builds that repository item and hooks the
 * click and value-change handlers, which Dispose unhooks again. After an OK dialog the new list
 * goes into the active editor or straight into the focused grid cell. InvokeEditorForm shows the
 * same dialog outside the grid and hands the result to SetEditValue.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.DenonHeos;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Resources;


namespace Sydefen.Editors.DenonHeos
{
  public class DenonHeosPlayerListEditorDescriptor : EditorDescriptor
  {
    public DenonHeosPlayerListEditorDescriptor()
    {
    }

    protected override void Initialize(System.Type AType, Object value, Object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;
      CreateMultipleTimes = true;
      RepositoryItemButtonEdit Editor = new RepositoryItemButtonEdit();
      EditorButton but = new EditorButton(ButtonPredefines.Close);
      Editor.TextEditStyle = TextEditStyles.HideTextEditor;
      // Clearing first leaves the Close-styled button as the only one.
      Editor.Buttons.Clear();
      Editor.Buttons.Add(but);
      Editor.ButtonClick += ButtonPressed;
      this.Editor = Editor;
      this.Editor.EditValueChanged += EditValueChanged;
    }
    
    //##########################################
    #region EditorFunctions
    private void ButtonPressed(Object sender, ButtonPressedEventArgs edea)
    {
      // The list comes from the editor that raised the click and is null when its value is not a
      // DenonHeosPlayerList.
      DenonHeosPlayerList lr = (sender as BaseEdit).EditValue as DenonHeosPlayerList;
      DenonHeosPlayersListEditorForm frmDenonHeosPlayers = new DenonHeosPlayersListEditorForm();
      // The position is read before the dialog opens and written after it closes, whether the user
      // confirms or cancels.
      ReadUcPosition(frmDenonHeosPlayers);
      frmDenonHeosPlayers.EditValue = lr;
      if (frmDenonHeosPlayers.ShowDialog() == DialogResult.OK)
      {
        // On cancel the edit value stays untouched.
        GetEditValue((BaseEdit)sender, frmDenonHeosPlayers.EditValue);
      }
      WriteUcPosition(frmDenonHeosPlayers);
      frmDenonHeosPlayers.Dispose();
      GC.Collect(GC.MaxGeneration);
    } // ButtonPressed


    private void GetEditValue(BaseEdit sender, Object value)
    {
      try {
        // If the container is not a VGridControl, grid is null, and the exception is caught and
        // traced, so the value is dropped.
        VGridControl grid = (EditorContainer as VGridControl);
        // An open in-place editor takes the value, and EditValueChanged then posts it; with none
        // open, the value is written to the focused row and record directly.
        if (grid.ActiveEditor != null) {
          sender.EditValue = value;
        } else {
          grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
        }
      } catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
      }
    } // GetEditValue


    private void EditValueChanged(Object sender, EventArgs e)
    {
      try {
        // The dynamic call works for any container that exposes PostEditor; failures are only
        // traced as warnings.
        if (EditorContainer != null && ImmediateChange) {
          (EditorContainer as dynamic).PostEditor();
        }
      } catch (Exception ex) {
        SimpleTrace.Warning(ex.ToString());
      }
    } // EditValueChanged
    #endregion EditorFunctions


    //##########################################
    #region Editor
    public override void InvokeEditorForm(Object PropertyValue)
    {
      DenonHeosPlayerList lr = PropertyValue as DenonHeosPlayerList;

      // Unlike ButtonPressed, this path neither reads nor writes the form position.
      DenonHeosPlayersListEditorForm frmDenonHeosPlayers = new DenonHeosPlayersListEditorForm();
      frmDenonHeosPlayers.EditValue = lr;
      if (frmDenonHeosPlayers.ShowDialog() == DialogResult.OK)
      {
        SetEditValue(frmDenonHeosPlayers.EditValue);
      }
      frmDenonHeosPlayers.Dispose();
      GC.Collect(GC.MaxGeneration);
    } // InvokeEditorForm
    #endregion Editor


    //##########################################
    #region Finish
    public override void Dispose()
    {
      // Removing both handlers keeps the repository item's events from holding a reference to this
      // descriptor.
      if (Editor is RepositoryItemButtonEdit) {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    } // Dispose
    #endregion Finish
  } // DenonHeosPlayerListEditorDescriptor
} // namespace    
