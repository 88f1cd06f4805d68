/*
 * Edits an MqttClientConnectionConfig value through a drop-down popup in a DevExpress editor.
 * Initialize builds the popup repository item and wires its events. The embedded
 * BridgeClientConnectionUserControl is created on the first popup and then reused. Opening the
 * popup loads the current value into that control. Closing it reads the value back, marks the edit
 * modified and, when ImmediateChange is set, posts it through EditorContainer.
 */
using System;
using System.ComponentModel;
using Sydefen.Definitions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils.Settings;
using DevExpress.XtraEditors.Controls;
using Sydefen.Utils;
using Sydefen.Definitions.MqttClient;

namespace Sydefen.Editors.MqttBroker
{
  public class EditorDescriptorClientConnection : EditorDescriptor
  {
    private PopupContainerControl popupControl;
    private RepositoryItemPopupContainerEdit ne;
    private BridgeClientConnectionUserControl WinFormsControl;

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      // With ImmediateChange set here, the handlers below post each result to the EditorContainer
      // as soon as it is produced.
      ImmediateChange = true;
      ne = new RepositoryItemPopupContainerEdit();
      ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
      ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
      popupControl = new PopupContainerControl();
      ne.CloseOnLostFocus = true;
      ne.CloseOnOuterMouseClick = true;
      ne.PopupControl = popupControl;
      Editor = ne;
    }

    private void valueEditorControl_OnDataChanged(MqttClientConnectionConfig data)
    {
      try
      {
        popupControl.OwnerEdit.EditValue = data;
        popupControl.OwnerEdit.IsModified = true;
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
    {
      // The result comes from the embedded control. It is also written to the sender with
      // IsModified set, so the owning edit holds the new config before the container posts it.
      object value = WinFormsControl.EditValue;
      e.Value = value;
      (sender as BaseEdit).EditValue = value;
      (sender as BaseEdit).IsModified = true;
      // A failure while posting is logged as a warning instead of being thrown out of the
      // popup-close event.
      try
      {
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    void ne_QueryPopUp(object sender, CancelEventArgs e)
    {
      // The popup is sized to the control plus the margins from settings. For example, a 400x300
      // control with margins of 10 and 20 gives a 410x320 popup.
      if (WinFormsControl == null)
      {
        WinFormsControl = new BridgeClientConnectionUserControl();
        WinFormsControl.Dock = DockStyle.Fill;
        popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
        popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
        popupControl.Controls.Add(WinFormsControl);
      }

      // Each opening rebinds the one shared control to the edit that raised it and reloads that
      // edit's value.
      WinFormsControl.OwnerEdit = (sender as BaseEdit) as PopupContainerEdit;
      WinFormsControl.EditValue = (MqttClientConnectionConfig)(sender as BaseEdit).EditValue;

      e.Cancel = false;
    }

    public override void Dispose()
    {
      // The control exists only if the popup was opened at least once.
      if (WinFormsControl != null)
      {
        WinFormsControl.Dispose();
        WinFormsControl = null;
      }
      base.Dispose();
    }
  }
}
