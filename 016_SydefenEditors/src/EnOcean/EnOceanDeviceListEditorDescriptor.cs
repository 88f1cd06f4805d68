/*
 * Edits an EnOceanDeviceList property through a modal EnOceanDeviceListEditorForm. The form opens
 * either from the ellipsis button of a read-only button edit or through InvokeEditorForm. The
 * button path reads the list from the clicked editor and, on OK, writes the result through the
 * active editor or straight into the focused cell of the VGridControl container. The
 * EditValueChanged handler then posts the editor when ImmediateChange is on. InvokeEditorForm
 * instead hands its result to SetEditValue. Dispose detaches the two handlers added in Initialize.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.EnOcean;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Utils.Settings;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.EnOcean
{
  public class EnOceanDeviceListEditorDescriptor : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      CreateMultipleTimes = true;

      RepositoryItemButtonEdit RIBE = new RepositoryItemButtonEdit();
      EditorButton editorButton = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
      // Typing is disabled, so the value changes only through the dialog.
      RIBE.TextEditStyle = TextEditStyles.DisableTextEditor;
      // Clearing the default buttons leaves the ellipsis as the only button.
      RIBE.Buttons.Clear();
      RIBE.Buttons.Add(editorButton);
      RIBE.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
      Editor = RIBE;
      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }



    void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // The "as" cast yields null when the value is not an EnOceanDeviceList, and the form then
      // opens with a null list.
      EnOceanDeviceList deviceList = ((BaseEdit)sender).EditValue as EnOceanDeviceList;

      EnOceanDeviceListEditorForm form = new EnOceanDeviceListEditorForm();
      form.EditValue = deviceList;
      if (form.ShowDialog() == DialogResult.OK)
      {
        // On any result other than OK the editor's value is left unchanged.
        GetEditValue((BaseEdit)sender, form.EditValue);
      }
      form.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl control = this.EditorContainer as VGridControl;
        // With an in-place editor active, setting its value raises EditValueChanged, which posts
        // it; with none, the value is written directly into the grid's focused row and record.
        if (control.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          control.SetCellValue(control.FocusedRow, control.FocusedRecord, value);
        }
      }
      catch (Exception m)
      {
        SimpleTrace.Error(m.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (this.EditorContainer != null && this.ImmediateChange)
          this.EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      EnOceanDeviceList deviceList = PropertyValue as EnOceanDeviceList;
      EnOceanDeviceListEditorForm form = new EnOceanDeviceListEditorForm();
      form.EditValue = deviceList;
      if (form.ShowDialog() == DialogResult.OK)
      {
        SetEditValue(form.EditValue);
      }
      form.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    /// <summary>
    /// Free occupied resources.
    /// </summary>
    public override void Dispose()
    {
      // Removing with newly created delegates works because delegates compare equal by target and
      // method, so these detach the handlers attached in Initialize.
      if (this.Editor is RepositoryItemButtonEdit)
      {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
        (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
