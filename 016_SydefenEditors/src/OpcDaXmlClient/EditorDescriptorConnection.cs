/*
 * Edits an OPC DA XML server connection in a property grid cell through a read-only button editor
 * whose ellipsis button opens a server dialog. The dialog's result is written back to the cell,
 * and value changes are posted to the grid at once since ImmediateChange is set.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.Definitions;
using Sydefen.Definitions.OpcDaXmlClient;
using Sydefen.Resources;

namespace Sydefen.Editors.OpcDaXmlClient
{
  public class EditorDescriptorConnection : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;

      var editor = new RepositoryItemButtonEdit();
      var btn = new EditorButton(ButtonPredefines.Ellipsis);
      // Text entry is disabled and default buttons cleared, so the value changes only through the
      // single ellipsis button's dialog.
      editor.TextEditStyle = TextEditStyles.DisableTextEditor;
      editor.Buttons.Clear();
      editor.Buttons.Add(btn);
      editor.ButtonClick += ButtonPressed;
      Editor = editor;
      Editor.EditValueChanged += EditValueChanged;
    }

    void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // A value that is not a connection becomes null, so the dialog opens empty.
      var con = ((BaseEdit)sender).EditValue as OpcDaXmlServerConnection;
      var frm = new ServerEditorForm();
      ReadUcPosition(frm);
      frm.EditValue = con;
      if (frm.ShowDialog() == DialogResult.OK)
      {
        // Cancelling the dialog leaves the cell value unchanged.
        SetEditValue((BaseEdit)sender, frm.EditValue);
      }
      WriteUcPosition(frm);
      frm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    void SetEditValue(BaseEdit sender, object value)
    {
      try
      {
        var vgc = (EditorContainer as VGridControl);
        // With an open in-place editor the value goes to it; otherwise it is written straight into
        // the grid's focused row and record.
        if (vgc.ActiveEditor != null) sender.EditValue = value;
        else vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null) if (ImmediateChange) EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    /// <summary>
    /// Release used resource
    /// </summary>
    public override void Dispose()
    {
      // Detaches both handlers attached in Initialize.
      if (Editor as RepositoryItemButtonEdit != null)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }

  }
}
