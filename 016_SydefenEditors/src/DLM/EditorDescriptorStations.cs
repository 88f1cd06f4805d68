/*
 * Shows a DLM station list in a property grid cell as a bare ellipsis button that opens a modal
 * station editor form. A button click, or an external InvokeEditorForm call, passes the current
 * list to the form and writes the result back only when the dialog returns OK. Written values
 * reach the grid either through the in-place editor, whose change event posts immediately, or
 * straight into the focused cell.
 */
using System;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.DLM;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using System.Windows.Forms;

namespace Sydefen.Editors.DLM
{
	public class EditorDescriptorStations : EditorDescriptor
	{
    public EditorDescriptorStations()
      : base()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;				// allow post editor without leave editor

			CreateMultipleTimes = true;
			RepositoryItemButtonEdit Button = new RepositoryItemButtonEdit();
			EditorButton eButton = new EditorButton(ButtonPredefines.Ellipsis);
			Button.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// Clearing first leaves the ellipsis as the only button, and with the text box hidden
			// the cell is just that button.
			Button.Buttons.Clear();
			Button.Buttons.Add(eButton);
			Button.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
			Editor = Button;
			Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

 
    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // The sender is the live in-place editor, so its EditValue holds the list currently in the
      // cell; a value that is not a list becomes null.
      DLMStationList list = ((DevExpress.XtraEditors.BaseEdit)(sender)).EditValue as DLMStationList;

      DLMStationsEditorForm editorForm = new DLMStationsEditorForm();
      // Form position is restored before showing and saved after closing, whatever the dialog
      // result.
      ReadUcPosition(editorForm);
      editorForm.EditValue = list;
      if (editorForm.ShowDialog() == DialogResult.OK)
      {
        GetEditValue((DevExpress.XtraEditors.BaseEdit)(sender), editorForm.EditValue);
      }
      WriteUcPosition(editorForm);
      editorForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      DLMStationList list = PropertyValue as DLMStationList;
      DLMStationsEditorForm editorForm = new DLMStationsEditorForm();
      editorForm.EditValue = list;
      if (editorForm.ShowDialog() == DialogResult.OK)
      {
        SetEditValue(editorForm.EditValue);
      }
      editorForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        VGridControl Grid = EditorContainer as VGridControl;
        // With an active in-place editor, setting its value raises EditValueChanged, which posts
        // it; otherwise the focused cell is written directly.
        if (Grid.ActiveEditor != null)
        {
					sender.EditValue = value;
        }
        else
        {
          Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
        }
      }
      catch (Exception e)
      {
        Sydefen.Definitions.SimpleTrace.Error(e.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          if (ImmediateChange)
          {
            EditorContainer.PostEditor();
          }
        }
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
	}
}
