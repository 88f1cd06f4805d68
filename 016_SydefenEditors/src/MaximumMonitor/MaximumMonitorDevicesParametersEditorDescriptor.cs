/*
 * Supplies a grid editor for device parameter data that can only be changed through a dialog. The
 * cell shows an ellipsis button with typing disabled, and pressing it opens
 * MaximumMonitorDevicesParametersForm loaded with the cell's value. On OK the result is written
 * back and posted to the editor container at once. The form goes to ReadUcPosition before it is
 * shown and to WriteUcPosition after it closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.MaximumMonitor;

namespace Sydefen.Editors.MaximumMonitor
{
  public class MaximumMonitorDevicesParametersEditorDescriptor : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      // preparing for a synchronous change to avoid crash
      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;

      RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
      EditorButton but = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
      editor.TextEditStyle = TextEditStyles.DisableTextEditor;
      // Clearing the default buttons leaves the ellipsis as the only button, and with the text
      // editor disabled it is the only way to change the value.
      editor.Buttons.Clear();
      editor.Buttons.Add(but);

      editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

      this.Editor = editor;

      // Speical reaction on value change, necessary because in case of "Undefined" no value change will be performed
      this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
    }

    private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // A value of any other type becomes null, so the form receives null.
      GeraeteparameterEditorDaten value = ((BaseEdit)sender).EditValue as GeraeteparameterEditorDaten;      

      MaximumMonitorDevicesParametersForm editorForm = new MaximumMonitorDevicesParametersForm();
      this.ReadUcPosition(editorForm);
      editorForm.EditValue = value;

      if (editorForm.ShowDialog() == DialogResult.OK)
      {
        // The actual value needs to be set to the Baseedit
        SetEditValue(((BaseEdit)sender), editorForm.EditValue);
      }

      this.WriteUcPosition(editorForm);

      // ShowDialog leaves the form undisposed, so it is disposed here once its position has been
      // written.
      editorForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }    

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.EditorContainer != null && this.ImmediateChange)
        {
          this.EditorContainer.PostEditor();
        }
      }
      catch (Exception AException)
      {
        SimpleTrace.Warning(AException.ToString());
      }
    }

    private void SetEditValue(BaseEdit sender, object value)
    {
      try
      {
        // If the container is not a VGridControl, Grid is null and the resulting exception is only
        // logged. With an active editor the value goes into that editor; otherwise it goes
        // straight into the focused row and record.
        VGridControl Grid = this.EditorContainer as VGridControl;
        if (Grid.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          //A Checkbox will not work with a direct set of the EditValueChange as a repItem !??
          Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
        }
      }
      catch (Exception eX)
      {
        SimpleTrace.Error(eX.ToString());
      }
    }
  }
}
