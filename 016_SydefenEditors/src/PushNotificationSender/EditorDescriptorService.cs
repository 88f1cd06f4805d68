/*
 * Supplies a grid cell editor for a push-notification service configuration, shown as a drop-down
 * popup hosting one user control. Initialize creates the popup container. The user control is
 * created on the first opening and reused after that. Each opening gives it the editing cell and
 * that cell's current value. When the result is queried, the control's value becomes the cell's
 * value and is posted to the container immediately. valueEditorControl_OnDataChanged applies a
 * given configuration to the popup's owning edit in the same way.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Editors.PushNotificationSender;
using Sydefen.Utils.Settings;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.PushNotificationSender
{
    public class EditorDescriptorService : EditorDescriptor
    {
        private DevExpress.XtraEditors.PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
        private PushNotificationServiceUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            // The popup closes when focus leaves it or the mouse is clicked outside it.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(ServiceConfiguration data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                // IsModified marks the edit as changed, so the grid accepts the value when it is
                // posted.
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
            // Both the event result and the edit's own value are set, so the returned and
            // displayed values agree.
            object val = WinFormsControl.EditValue;
            e.Value = val;
            (sender as BaseEdit).EditValue = val;
            (sender as BaseEdit).IsModified = true;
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

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new PushNotificationServiceUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                // The popup is sized to the control plus configured margins; for example, a
                // 400-pixel-wide control with a right margin of 10 gives a 410-pixel popup.
                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // OwnerEdit is reassigned on every opening because the single control instance is
            // reused.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // The direct cast throws if the cell holds a non-null value of another type; a null
            // value passes through.
            WinFormsControl.EditValue = (ServiceConfiguration)(sender as BaseEdit).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // The null check and reset let Dispose run whether or not the popup was ever opened.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
