/*
 * Edits a ConnectionConfig value in a dropdown popup. Initialize builds a popup container
 * repository item and hooks its open and close events. Opening the popup builds one ConnectionUC
 * the first time and loads it with the editor's current value. Closing the popup reads the value
 * back from that control, marks the editor modified and, when immediate change is on, posts it to
 * the container.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Utils.Settings;

using Sydefen.Definitions.Salto;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.Salto
{
  public class ConnectionEditorDescriptor
     : EditorDescriptor
  {
    private PopupContainerControl popupControl;
    private RepositoryItemPopupContainerEdit ne;
    /// <summary>
    /// Created on the first popup opening and kept until Dispose, so every later opening shows the
    /// same control instance.
    /// </summary>
    private ConnectionUC WinFormsControl;

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      ne = new RepositoryItemPopupContainerEdit();
      ((DevExpress.XtraEditors.Repository.RepositoryItemPopupBase)(ne)).QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
      ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
      popupControl = new PopupContainerControl();
      ne.CloseOnLostFocus = true;
      ne.CloseOnOuterMouseClick = true;
      ne.PopupControl = popupControl;
      Editor = ne;
    }

    private void valueEditorControl_OnDataChanged(ConnectionConfig data)
    {
      try
      {
        popupControl.OwnerEdit.EditValue = data;
        popupControl.OwnerEdit.IsModified = true;

        if (EditorContainer != null && ImmediateChange)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
    {
      // On close the popup control's value replaces the editor's, and IsModified is set even if
      // the value did not change.
      var newValue = WinFormsControl.EditValue;
      e.Value = newValue;
      ((BaseEdit)sender).EditValue = newValue;
      ((BaseEdit)sender).IsModified = true;

      try
      {
        // Posting is guarded, so a missing container or a failed post only writes a trace warning
        // and does not break the popup close.
        if (EditorContainer != null && ImmediateChange)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    private void ne_QueryPopUp(object sender, CancelEventArgs e)
    {
      if (WinFormsControl == null)
      {
        WinFormsControl = new ConnectionUC();

        WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        // Popup size is the control's own size plus configured margins; for example, a
        // 400-pixel-wide control with a right margin of 10 gives a 410-pixel-wide popup.
        popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
        popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
        popupControl.Controls.Add(WinFormsControl);
      }
      WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
      // The value is reloaded on every opening; a null value passes the cast, while a value of
      // another type throws here.
      WinFormsControl.EditValue = (ConnectionConfig)((BaseEdit)sender).EditValue;
      e.Cancel = false;
    }

    public override void Dispose()
    {
      if (WinFormsControl != null)
      {
        WinFormsControl.Dispose();
        // Clearing the field after disposal makes a later popup opening build a new control
        // instead of reusing the disposed one.
        WinFormsControl = null;
      }
      base.Dispose();
    }
  }
}
