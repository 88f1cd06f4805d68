/*
 * Edits a Modbus Connection value in a popup drop-down that hosts a ConnectionUserControl.
 * Initialize builds the popup repository item and wires its events. Each opening loads the edited
 * value into the hosted control, which is created on first use. Closing with a result reads the
 * value back, marks the editor modified and posts it when a container is attached. Dispose
 * releases the hosted control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions.Modbus;
using Connection = Sydefen.Definitions.Modbus.Connection;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorConnection : Sydefen.Definitions.EditorDescriptor
  {
    RepositoryItemPopupContainerEdit ne;
    PopupContainerControl popupControl;
    /// <summary>
    /// Null until the first popup opens, then reused by every later opening.
    /// </summary>
    ConnectionUserControl WinFormsControl;

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      // Both value handlers post the editor to its container only while this flag is set.
      this.ImmediateChange = true;

      ne = new RepositoryItemPopupContainerEdit();
      ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
      ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);

      popupControl = new PopupContainerControl();
      ne.CloseOnLostFocus = true;
      ne.CloseOnOuterMouseClick = true;
      ne.PopupControl = popupControl;

      this.Editor = ne;
    }

    #region UserControl Callback
    private void valueEditorControl_OnDataChanged(Connection data)
    {
      try
      {
        popupControl.OwnerEdit.EditValue = data;
        popupControl.OwnerEdit.IsModified = true;
        if (this.EditorContainer != null && this.ImmediateChange)
          this.EditorContainer.PostEditor();
      }
      catch (Exception e)
      {
        Sydefen.Definitions.SimpleTrace.Warning(e.ToString());
      }
    }
    #endregion

    #region Editor über Hilfsfenster
    /// <summary>
    /// Takes the result from the hosted control and also writes it to the editor, flagged as
    /// modified, before posting.
    /// </summary>
    private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
      //hole den wert zu edit vom der im Hilfsfenster steckenden XtraUserControl
      object o = WinFormsControl.EditValue;
      e.Value = o;
      ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = o;
      ((DevExpress.XtraEditors.BaseEdit)sender).IsModified = true;
      // A failed post is only traced as a warning.
      try
      {
        //posteditor bewirkt, das der ValueEditor sofort den Wert im Datenbaum update
        if (this.EditorContainer != null && this.ImmediateChange)
          this.EditorContainer.PostEditor();
      }
      catch (Exception ee)
      {
        Sydefen.Definitions.SimpleTrace.Warning(ee.ToString());
      }
    }

    private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The popup size is fixed here from the control's own size plus the configured right and
      // bottom margins.
      if (WinFormsControl == null)
      {
        WinFormsControl = new ConnectionUserControl();
        WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
        popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
        popupControl.Controls.Add(WinFormsControl);
      }
      //setze EinstellungsParams des Hilfsfenster initial
      WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
      WinFormsControl.EditValue = (Connection)((BaseEdit)sender).EditValue;

      e.Cancel = false;
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Disposes the hosted control only if one was ever created.
    /// </summary>
    public override void Dispose()
    {
      if (WinFormsControl != null)
      {
        WinFormsControl.Dispose();
        WinFormsControl = null;
      }
      base.Dispose();
    }
    #endregion
  }
}
