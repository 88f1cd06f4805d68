/*
 * Edits ConnectionConfig values through a DevExpress popup container edit. Initialize builds the
 * repository item with an empty popup container and hooks its popup and result events. The
 * ConnectionUserControl shown in the popup is created on the first popup request and reused
 * afterwards. Each time the popup opens, the control receives the owning editor and the current
 * value. When a result is queried, the control's value is written back and, if ImmediateChange is
 * set and a container exists, posted. Dispose releases the control.
 */
using System;
using Sydefen.Definitions;
using System.ComponentModel;
using Sydefen.Definitions.EnOcean;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils.Settings;


namespace Sydefen.Editors.EnOcean
{
  public class EditorDescriptorConnection : EditorDescriptor
  {
    private PopupContainerControl popupControl;
    private RepositoryItemPopupContainerEdit ne;
    private ConnectionUserControl WinFormsControl;

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      // ImmediateChange makes the change handlers below post the editor to its container as soon
      // as a value arrives, instead of waiting for the grid to commit it.
      this.ImmediateChange = true;

      this.ne = new RepositoryItemPopupContainerEdit();
      this.ne.QueryPopUp += new CancelEventHandler(this.ne_QueryPopUp);
      this.ne.QueryResultValue += new QueryResultValueEventHandler(this.ne_QueryResultValue);
      this.popupControl = new PopupContainerControl();
      // The popup closes when focus leaves it or the user clicks outside it.
      this.ne.CloseOnLostFocus = true;
      this.ne.CloseOnOuterMouseClick = true;
      this.ne.PopupControl = this.popupControl;
      this.Editor = this.ne;
    }

    private void valueEditorControl_OnDataChanged(ConnectionConfig data)
    {
      try
      {
        // Writes the changed config into the editor that owns the popup and flags it modified, so
        // the container accepts it when posted.
        this.popupControl.OwnerEdit.EditValue = data;
        this.popupControl.OwnerEdit.IsModified = true;

        if (this.EditorContainer != null && this.ImmediateChange)
          this.EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
      }

    }

    /// <summary>
    /// Runs when the popup returns a result: the control's current value becomes both the event
    /// result and the editor's value, then is posted if immediate change applies.
    /// </summary>
    private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
    {
      object obj = this.WinFormsControl.EditValue;
      e.Value = obj;
      ((BaseEdit)sender).EditValue = obj;
      ((BaseEdit)sender).IsModified = true;
      try
      {

        if (this.EditorContainer != null && this.ImmediateChange)
          this.EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    private void ne_QueryPopUp(object sender, CancelEventArgs e)
    {
      // The control is built only once, so the popup size is fixed from the control's initial size
      // plus the configured right and bottom margins.
      if (this.WinFormsControl == null)
      {
        this.WinFormsControl = new ConnectionUserControl();
        this.WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        (this.popupControl).Width =
          this.WinFormsControl.Width +
          EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
        (this.popupControl).Height =
          this.WinFormsControl.Height +
          EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
        (this.popupControl).Controls.Add(WinFormsControl);
      }

      this.WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
      // Direct cast: the editor's value must be a ConnectionConfig or null, otherwise an
      // InvalidCastException is thrown.
      this.WinFormsControl.EditValue = (ConnectionConfig)((BaseEdit)sender).EditValue;
      e.Cancel = false;
    }

    public override void Dispose()
    {
      if (this.WinFormsControl != null)
      {
        this.WinFormsControl.Dispose();
        this.WinFormsControl = null;
      }

      base.Dispose();
    }
  }
}
