/*
 * Sets up a grid cell editor for a connection config as a popup container edit that hosts a
 * ConnectionUserControl. The control is created on the first popup and reused afterwards, and each
 * popup hands it the opening edit and that edit's current value. When the popup yields a result,
 * QueryResultValue takes the control's EditValue as the new cell value, marks it modified and
 * posts it immediately. Dispose disposes the shared control.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using Sydefen.Utils.Settings;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.AzureIotHubService
{
  public class EditorDescriptorConnection : EditorDescriptor
  {
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;

      ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
      ne.QueryPopUp += ne_QueryPopUp;
      ne.QueryResultValue += ne_QueryResultValue;

      popupControl = new DevExpress.XtraEditors.PopupContainerControl();

      ne.CloseOnLostFocus = true;
      ne.CloseOnOuterMouseClick = true;
      // The user control is not created here; ne_QueryPopUp adds it to this container on first
      // use.
      ne.PopupControl = popupControl;

      Editor = ne;
    }

    private void valueEditorControl_OnDataChanged(AzureIotHubServiceConnectionConfig data)
    {
      try
      {
        popupControl.OwnerEdit.EditValue = data;
        popupControl.OwnerEdit.IsModified = true;

        if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
      // This is the control's private cloned config, including whatever the OK button copied into
      // it.
      object result = WinFormsControl.EditValue;
      e.Value = result;
      ((PopupContainerEdit)sender).EditValue = result;
      ((PopupContainerEdit)sender).IsModified = true;

      try
      {
        if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The size is computed only once, as control size plus the configured margins; for example,
      // a 300-pixel-wide control with a right margin of 8 gives a 308-pixel-wide popup.
      if (WinFormsControl == null)
      {
        WinFormsControl = new ConnectionUserControl();
        WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
        popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
        popupControl.Controls.Add(WinFormsControl);
      }

      // This is set on every popup because the OK and Cancel buttons close whichever edit opened
      // the popup.
      WinFormsControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
      // A null value passes the cast, and the setter turns it into an empty config; any other type
      // throws an InvalidCastException.
      WinFormsControl.EditValue = ((AzureIotHubServiceConnectionConfig)((PopupContainerEdit)sender).EditValue);

      e.Cancel = false;
    }
    public override void Dispose()
    {
      if (WinFormsControl != null)
      {
        WinFormsControl.Dispose();
        // The field is cleared so a later popup would build a new control instead of touching the
        // disposed one.
        WinFormsControl = null;
      }

      base.Dispose();
    }

    private DevExpress.XtraEditors.PopupContainerControl popupControl;
    private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
    private ConnectionUserControl WinFormsControl;
  }
}
