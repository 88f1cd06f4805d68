/*
 * Supplies a vertical-grid cell editor for scanner lists: a read-only button edit whose ellipsis
 * button opens a modal scanner editor form. A confirmed result goes back into the grid, either
 * through the active in-place editor or by setting the focused cell. Each change is posted to the
 * container at once. InvokeEditorForm opens the same form outside the grid, and Dispose unhooks
 * the two handlers attached in Initialize.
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
  /// <summary>
  /// Summary description for EditorDescriptorScanner.
  /// </summary>
  public class EditorDescriptorScanner : Sydefen.Definitions.EditorDescriptor
  {
		public EditorDescriptorScanner()
		{
		}

    /// <summary>
    /// The base class is initialized first, so the flags and editor set here come after its own
    /// setup.
    /// </summary>
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;

      RepositoryItemButtonEdit fEditor = new RepositoryItemButtonEdit();
      EditorButton Button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

      // Typing is disabled, so the value can change only through the dialog.
      fEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

      fEditor.Buttons.Clear();
      fEditor.Buttons.Add(Button);
      fEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

      Editor = fEditor;

      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }


    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
			EVISScannerList editValue = ((BaseEdit)sender).EditValue as EVISScannerList;

      EVISScannerEditorForm frm = new EVISScannerEditorForm();
      // The form position is read before the dialog is shown and written after it closes, whether
      // or not the user confirmed.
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
		/// Unlike the button path, this skips the position calls and stores the result with
		/// SetEditValue instead of writing into the grid.
		/// </summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			EVISScannerList editValue = PropertyValue as EVISScannerList;

			EVISScannerEditorForm frm = new EVISScannerEditorForm();
			frm.EditValue = editValue;
			if (frm.ShowDialog() == DialogResult.OK)
			{
				this.SetEditValue(frm.EditValue);
			}
			frm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

    /// <summary>
    /// While an in-place editor is open, the value goes into that editor. Otherwise it is written
    /// straight to the focused row and record. Any exception is traced, not rethrown.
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
        // Posting at once commits the new value to the grid without the user having to leave the
        // cell.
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
