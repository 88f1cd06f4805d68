/*
 * Edits a ZWaveRoomList through an ellipsis button that opens a modal ZWaveRoomListEditorForm. The
 * button handler passes the cell's current list to the dialog and restores and saves the dialog's
 * position. On OK it writes the result either to the open in-place editor or straight into the
 * focused grid cell. EditValueChanged then posts changes to the container. InvokeEditorForm shows
 * the same dialog without a grid editor, and Dispose detaches both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using Sydefen.Definitions.ZWave;

namespace Sydefen.Editors.ZWave
{
  public class ZWaveRoomListEditorDescriptor : Definitions.EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, Object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      CreateMultipleTimes = true;

      var buttonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      var button = new EditorButton(ButtonPredefines.Ellipsis);

      // With the text box hidden, the value cannot be typed and changes only through the dialog.
      buttonEdit.TextEditStyle = TextEditStyles.HideTextEditor;
      // The default buttons are cleared so that only the ellipsis button remains.
      buttonEdit.Buttons.Clear();
      buttonEdit.Buttons.Add(button);
      buttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
      Editor = buttonEdit;
      Editor.EditValueChanged += EditValueChanged;
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // The as-cast gives null when the cell holds no ZWaveRoomList, and the dialog then starts
      // from null.
      ZWaveRoomList roomList = ((BaseEdit)sender).EditValue as ZWaveRoomList;

      using (ZWaveRoomListEditorForm dlg = new ZWaveRoomListEditorForm())
      {
        // The position is read before showing and written back before disposal, so the next dialog
        // opens where this one was left.
        ReadUcPosition(dlg);
        dlg.EditValue = roomList;
        // Any result other than OK leaves the cell value unchanged.
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          GetEditValue(((BaseEdit)sender), dlg.EditValue);
        }
        WriteUcPosition(dlg);
      }
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        // If an in-place editor is open, setting its EditValue commits through the normal edit
        // flow. Otherwise the value is written directly to the focused row and record. Any
        // exception is logged as an error.
        DevExpress.XtraVerticalGrid.VGridControl posteditve = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
        if (posteditve.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          posteditve.SetCellValue(posteditve.FocusedRow, posteditve.FocusedRecord, value);
        }
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
      }

    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Posting happens only while a container is attached; failures are traced as warnings.
        if (EditorContainer != null && ImmediateChange)
          PostEditor(EditorContainer);
      }
      catch (Exception ex) { Sydefen.Definitions.SimpleTrace.Warning(ex.ToString()); }
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      // Here there is no grid edit and no position handling; an accepted result is stored through
      // SetEditValue.
      ZWaveRoomList roomList = PropertyValue as ZWaveRoomList;

      using (ZWaveRoomListEditorForm dlg = new ZWaveRoomListEditorForm())
      {
        dlg.EditValue = roomList;
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          this.SetEditValue(dlg.EditValue);
        }
      }
      GC.Collect(GC.MaxGeneration);

    }
    public override void Dispose()
    {
      // A freshly created delegate removes the earlier subscription because removal matches by
      // method and target.
      if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
      {
        (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
        (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }

  }
}
