/*
 * Sets up a grid cell editor for a channel list as a button edit whose only button opens a modal
 * channel dialog. When the user confirms the dialog, the result is written either to the open
 * in-place editor or straight into the focused grid cell. Each value change is then posted to the
 * container at once. InvokeEditorForm opens the same dialog from code and hands the result to
 * SetEditValue, and Dispose detaches the handlers attached in Initialize.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.AzureIotHubService
{
  public class AzureIotHubServiceChannelsEditorDescriptor : EditorDescriptor
  {
    public AzureIotHubServiceChannelsEditorDescriptor()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      // EditValueChanged reads this flag, and with it set every change is posted to the container
      // without waiting for the user to leave the cell.
      ImmediateChange = true;
      CreateMultipleTimes = true;
      RepositoryItemButtonEdit RIB = new RepositoryItemButtonEdit();
      EditorButton but = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);


      RIB.TextEditStyle = TextEditStyles.HideTextEditor;  /* macht den EditButton editierbar */
      // The default buttons are removed so the ellipsis button is the only way into the dialog.
      RIB.Buttons.Clear();
      RIB.Buttons.Add(but);
      RIB.ButtonClick += ButtonPressed;

      Editor = RIB;

      Editor.EditValueChanged += EditValueChanged;

    }


    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // If the editor holds something other than a channel list, channelList is null and the
      // dialog receives null.
      AzureIotHubServiceChannelList channelList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as AzureIotHubServiceChannelList;
      AzureIotHubServiceChannelsEditorForm f = new AzureIotHubServiceChannelsEditorForm();
      ReadUcPosition(f);
      f.EditValue = channelList;
      if (f.ShowDialog() == DialogResult.OK)
      {
        // Only an OK result is applied, so Cancel leaves the cell value untouched.
        GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, f.EditValue);
      }
      WriteUcPosition(f);
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    /// <summary>
    /// Diese Methode dient dazu, um per Code die Variablenliste zu editieren
    /// </summary>
    public override void InvokeEditorForm(object PropertyValue)
    {
      AzureIotHubServiceChannelList channelList = PropertyValue as AzureIotHubServiceChannelList;
      AzureIotHubServiceChannelsEditorForm f = new AzureIotHubServiceChannelsEditorForm();
      f.EditValue = channelList;
      if (f.ShowDialog() == DialogResult.OK)
      {
        // There is no grid editor as sender here, so the result goes through SetEditValue instead
        // of GetEditValue.
        SetEditValue(f.EditValue);
      }
      f.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        // If the container is not a VGridControl, VGC is null and the resulting exception is
        // caught and traced below.
        VGridControl VGC = EditorContainer as VGridControl;

        // While an in-place editor is open, setting its EditValue fires EditValueChanged, which
        // posts the value; without one, the value is written directly into the focused row and
        // record.
        if (VGC.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          VGC.SetCellValue(VGC.FocusedRow, VGC.FocusedRecord, value);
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
        // A failed post is only traced as a warning, so the edit is not rolled back.
        if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
      if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }
  }
}
