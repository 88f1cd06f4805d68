/*
 * Edits a ConnectionConfig value through a DevExpress popup-container editor. Initialize builds
 * the repository item and wires two handlers to it. QueryPopUp creates one ConnectionUserControl
 * the first time it runs, sizes the popup from it, and then loads the current edit value into it.
 * QueryResultValue takes the control's value as the result when the popup closes. With
 * ImmediateChange set, that value is posted to the EditorContainer right away. Dispose releases
 * the control that QueryPopUp built.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Gardena;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using Sydefen.Editors;

namespace Sydefen.Editors.Gardena
{
  public class EditorDescriptorConnection : EditorDescriptor
  {
    #region private member

    PopupContainerControl popupControl = null;
    RepositoryItemPopupContainerEdit ne = null;
    private ConnectionUserControl WinFormsControl = null;

    #endregion

    #region public Methods

    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="AType"></param>
    /// <param name="value"></param>
    /// <param name="AData"></param>
    protected override void Initialize(Type AType, Object value, Object AData)
    {
      base.Initialize(AType, value, AData);

      this.ImmediateChange = true;

      // QueryPopUp fills the popup before it opens, and QueryResultValue supplies the value that
      // is returned when it closes.
      this.ne = new RepositoryItemPopupContainerEdit();
      this.ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
      this.ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

      this.popupControl = new PopupContainerControl();
      // The popup closes when the editor loses focus or the user clicks outside it.
      this.ne.CloseOnLostFocus = true;
      this.ne.CloseOnOuterMouseClick = true;
      this.ne.PopupControl = this.popupControl;
       
      this.Editor = this.ne;
    }

    /// <summary>
    /// valueEditor_OnDataChanged
    /// </summary>
    /// <param name="data"></param>
    void valueEditorControl_OnDataChanged(ConnectionConfig data)
    {
      try
      {
        // OwnerEdit is the editor that hosts the popup. Setting IsModified marks the new value as
        // a change rather than an unchanged display value.
        this.popupControl.OwnerEdit.EditValue = data;
        this.popupControl.OwnerEdit.IsModified = true;

        if (this.EditorContainer != null && this.ImmediateChange == true)
          this.EditorContainer.PostEditor();
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }

    /// <summary>
    /// ne_QueryResultValue
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
    {
      // WinFormsControl is not null here, because QueryPopUp creates it before any popup can open
      // and close.
      Object result = this.WinFormsControl.EditValue; ;
      // The result is written both to the event args and directly onto the editor, which is also
      // flagged as modified.
      e.Value = result;
      (sender as BaseEdit).EditValue = result;
      (sender as BaseEdit).IsModified = true;
      try
      {
        if (this.EditorContainer != null && this.ImmediateChange == true)
          this.EditorContainer.PostEditor();
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }

    /// <summary>
    /// ne_QueryPopUp
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ne_QueryPopUp(object sender, CancelEventArgs e)
    {
      // The control is built only on the first popup and reused afterwards, so sizing and adding
      // it to the popup happen once.
      if (this.WinFormsControl == null)
      {
        this.WinFormsControl = new ConnectionUserControl();
        this.WinFormsControl.Dock = DockStyle.Fill;
        // The popup is the control's size plus the configured margins; for example, a 300-wide
        // control with a right margin of 10 gives a popup 310 wide.
        this.popupControl.Width = this.WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
        this.popupControl.Height = this.WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
        this.popupControl.Controls.Add(this.WinFormsControl);
      }

      // Owner and value are reassigned on every popup, so the reused control shows the current
      // editor's value. The cast throws if EditValue holds some other type, while null passes
      // through.
      this.WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
      this.WinFormsControl.EditValue = (ConnectionConfig)(sender as BaseEdit).EditValue;

      // Allows the popup to open.
      e.Cancel = false;
    }

    #endregion

    #region override methodes


    /// <summary>
    /// Dispose 
    /// </summary>
    public override void Dispose()
    {
      // Only the lazily created control is released here; everything else is left to the base
      // Dispose.
      if (this.WinFormsControl != null)
      {
        this.WinFormsControl.Dispose();
        this.WinFormsControl = null;
      }
      base.Dispose();
    }

    #endregion
  }
}
