/*
 * Edits a Hue channel list in a vertical grid cell through a modal form. Initialize builds an
 * editor that shows only an ellipsis button. ButtonPressed opens the form, and on OK GetEditValue
 * writes the result back to the live in-place editor or to the focused cell. EditValueChanged then
 * posts the value at once. InvokeEditorForm opens the same form outside the grid, and Dispose
 * removes the handlers that Initialize added.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Utils.UI; 
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.PhillipsHue
{
  public class PhillipsHueLampListEditorDescriptor : EditorDescriptor
  {
    public PhillipsHueLampListEditorDescriptor() : base()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;
      CreateMultipleTimes = true;
      
      RepositoryItemButtonEdit rie_edit = new RepositoryItemButtonEdit();
      EditorButton btn = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

      // Hiding the text box leaves the button as the only way to change the value.
      rie_edit.TextEditStyle = TextEditStyles.HideTextEditor;
      // Removing the default buttons leaves just the ellipsis.
      rie_edit.Buttons.Clear();
      rie_edit.Buttons.Add(btn);
      rie_edit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

      Editor = rie_edit;
      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // pp is null when the cell value is not a PhillipsHueChannelList.
      var pp = (sender as BaseEdit).EditValue as PhillipsHueChannelList;
      PhillipsHueLampListEditorForm f = new PhillipsHueLampListEditorForm();
      ReadUcPosition(f);
      f.EditValue = pp;
      if (f.ShowDialog() == DialogResult.OK)
        GetEditValue((BaseEdit)sender, f.EditValue);
      // This runs whether the dialog returns OK or not.
      WriteUcPosition(f);
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl vGrid = EditorContainer as VGridControl;
        // If an in-place editor is open, setting its value raises EditValueChanged, which posts
        // it. Otherwise the value goes straight into the focused row and record.
        if (vGrid.ActiveEditor != null)
          sender.EditValue = value;
        else
          vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
      }
      catch (Exception e)
      {
        // Any exception here is logged and the value is not written.
        SimpleTrace.Error(e.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // PostEditor is resolved at run time, so a container without it throws, and that is logged
        // as a warning.
        dynamic d = EditorContainer;
        if (d != null && ImmediateChange)
          d.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      var pp = PropertyValue as PhillipsHueChannelList;
      PhillipsHueLampListEditorForm f = new PhillipsHueLampListEditorForm();
      f.EditValue = pp;
      if (f.ShowDialog() == DialogResult.OK)
        SetEditValue(f.EditValue);
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    public override void Dispose()
    {
      // Editor is the button edit made in Initialize, so these calls detach the same handlers that
      // were attached there.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }
  }
}
