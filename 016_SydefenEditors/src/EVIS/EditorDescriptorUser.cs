/*
 * Supplies a vertical-grid cell editor for user lists: a read-only button edit whose ellipsis
 * button opens a modal user editor form. When the dialog is confirmed, its value is written back
 * through the active in-place editor or into the focused cell. Every value change is posted to the
 * container straight away, and Dispose detaches the handlers hooked in Initialize.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;
using Sydefen.Definitions.EVIS;

namespace Sydefen.Editors.EVIS
{
  public class EditorDescriptorUser : Sydefen.Definitions.EditorDescriptor
  {
    public EditorDescriptorUser()
    {
    }

    /// <summary>
    /// The base descriptor is set up first. The immediate-change and multiple-creation flags and
    /// the editor are set afterwards.
    /// </summary>
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;

      RepositoryItemButtonEdit fEditor = new RepositoryItemButtonEdit();
      EditorButton Button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

      // With the text editor disabled, the user can change the value only through the dialog.
      fEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

      fEditor.Buttons.Clear();
      fEditor.Buttons.Add(Button);
      fEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

      Editor = fEditor;

      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }


    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
			EVISUserList editValue = ((BaseEdit)sender).EditValue as EVISUserList;

      EVISUserEditorForm frm = new EVISUserEditorForm();
      // The position is read before the form is shown and written after it closes, on both OK and
      // cancel. The form is then disposed and a full collection is forced.
      ReadUcPosition(frm);
      frm.EditValue = editValue;
			if (frm.ShowDialog() == DialogResult.OK)
			{
        this.GetEditValue((BaseEdit)sender, frm.EditValue);
			}
      WriteUcPosition(frm);
      frm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }


    /// <summary>
    /// If the grid has an active editor, the value is set on that editor. Otherwise it goes
    /// directly into the focused row and record. Errors are only traced.
    /// </summary>
    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl EditorContainerAsVGrid = this.EditorContainer as VGridControl;
        if (EditorContainerAsVGrid.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          EditorContainerAsVGrid.SetCellValue(EditorContainerAsVGrid.FocusedRow, EditorContainerAsVGrid.FocusedRecord, value);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Posting here commits each change to the grid at once, without waiting for the cell to
        // lose focus.
        if (this.EditorContainer != null && this.ImmediateChange)
        {
          this.EditorContainer.PostEditor();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
      if (this.Editor is RepositoryItemButtonEdit)
      {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
