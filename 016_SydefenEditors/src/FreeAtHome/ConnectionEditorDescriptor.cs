/*
 * Lets a container editor edit a ConnectionConfig through a popup that hosts a
 * NewGardenaConnectionUC. Initialize builds the popup-container repository item, wires its two
 * events and installs it as Editor. When the popup is requested, the control is created once,
 * sized and loaded with the edit's current value. When the popup closes with a result, the
 * control's value is written back to the edit and, because ImmediateChange is set, posted to
 * EditorContainer at once. Dispose releases the control that was created on demand.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.FreeAtHome;

namespace Sydefen.Editors.FreeAtHome
{
    public class ConnectionEditorDescriptor : EditorDescriptor
    {
        private DevExpress.XtraEditors.PopupContainerControl popupControl;

        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;

        private NewGardenaConnectionUC WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With this set, every accepted popup result is posted to the container right away
            // instead of waiting for the editor to lose focus.
            ImmediateChange = true;
            ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);

            popupControl = new DevExpress.XtraEditors.PopupContainerControl();
            // The popup also closes when focus moves elsewhere or the user clicks outside it.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                ((DevExpress.XtraEditors.BaseEdit)popupControl.OwnerEdit).EditValue = data;
                ((DevExpress.XtraEditors.BaseEdit)popupControl.OwnerEdit).IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                // A failed post is only logged as a warning, so the edit keeps the value already
                // assigned to it.
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // The result comes from the hosted control, so whatever it holds when the popup closes
            // becomes the new edit value.
            object EditValue = WinFormsControl.EditValue;
            e.Value = EditValue;
            ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = EditValue;
            ((DevExpress.XtraEditors.BaseEdit)sender).IsModified = true;

            try
            {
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

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built and sized only on the first popup and reused afterwards; later
            // popups just reload its value.
            if (WinFormsControl == null)
            {
                WinFormsControl = new NewGardenaConnectionUC();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // Popup size is the control size plus configured margins, e.g. a 300-pixel-wide
                // control with a right margin of 10 gives a 310-pixel popup.
                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // Reassigned on each popup so that the control's buttons act on the edit that opened
            // it.
            WinFormsControl.OwnerEdit = (sender as DevExpress.XtraEditors.PopupContainerEdit);
            // A null edit value passes the cast; any other type than ConnectionConfig throws here.
            WinFormsControl.EditValue = (ConnectionConfig)(((DevExpress.XtraEditors.BaseEdit)sender).EditValue);
            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                // Cleared so that a second Dispose call skips the control.
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
