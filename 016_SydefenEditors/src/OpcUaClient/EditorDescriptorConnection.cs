/*
 * Supplies a grid cell editor for a ServerConnection value that hides the text box and shows only
 * a combo-style button. Pressing the button opens a ServerEditorForm on the current value and, on
 * OK, writes the result back through SetEditValue. Because ImmediateChange is set, each change of
 * the edit value is posted to the container at once. Dispose detaches both handlers before base
 * disposal.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.OpcUaClient;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OpcUaClient
{
  public class EditorDescriptorConnection : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
      EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Combo);
      ed.TextEditStyle = TextEditStyles.HideTextEditor;
      ed.Buttons.Clear();
      ed.Buttons.Add(button);
      ed.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      this.Editor = ed;
      this.Editor.EditValueChanged += EditValueChanged;
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // The sender must be a ButtonEdit; con is null when the cell holds no ServerConnection.
      ServerConnection con = (sender as DevExpress.XtraEditors.ButtonEdit).EditValue as ServerConnection;
      ServerEditorForm f = new ServerEditorForm();
      ReadUcPosition(f);
      f.EditValue = con;
      // Cancel leaves the cell untouched, while the form position is saved either way.
      if (f.ShowDialog() == DialogResult.OK)
        SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, f.EditValue);
      WriteUcPosition(f);
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        VGridControl edit = EditorContainer as VGridControl;
        // With an editor open, setting its EditValue raises EditValueChanged, which posts it.
        // Otherwise the value goes straight into the focused row and record.
        if(edit.ActiveEditor != null)
        {
          sender.EditValue = value;
          return;
        }
        edit.SetCellValue(edit.FocusedRow, edit.FocusedRecord, value);
      }
      catch(Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Posting commits the editor value to the grid without waiting for focus to leave the
        // cell.
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch(Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
      // Handlers are removed only when Editor is a RepositoryItemButtonEdit.
      if (this.Editor is RepositoryItemButtonEdit)
      {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }


  }
}
