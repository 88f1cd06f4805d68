/*
 * Lets a SendMailsConfiguration value be edited in a DevExpress popup-container editor. Initialize
 * creates the repository item and its popup panel and subscribes to the popup-open and result
 * events. The panel's SendMailsConfigurationUC is created lazily on the first opening and reused
 * afterwards. Each opening loads the edit's value into the control. Each result query copies the
 * control's value back into the edit, flags it modified and, with ImmediateChange set, posts it
 * via EditorContainer.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    public class SendMailsConfigurationEditorDescriptor : EditorDescriptor
    {
        private SendMailsConfigurationUC WinFormsControl;

        DevExpress.XtraEditors.PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditorContainer.PostEditor is called by the handlers only while this is true.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new DevExpress.XtraEditors.PopupContainerControl();

            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        /// <summary>
        /// Puts the given value into the popup's owner edit, flags it modified and posts it if
        /// ImmediateChange is on. Exceptions here, a bad OwnerEdit cast included, are logged as
        /// warnings and swallowed.
        /// </summary>
        private void valueEditorControl_OnDataChanged(SendMailsConfiguration data)
        {
            try
            {
                ((PopupContainerEdit)popupControl.OwnerEdit).EditValue = data;
                ((PopupContainerEdit)popupControl.OwnerEdit).IsModified = true;

                if ((EditorContainer != null) && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // This assumes ne_QueryPopUp already ran, since only it creates WinFormsControl. The
            // control's current value is returned as the result, stored in the edit, and marked
            // modified whether or not it differs from before.
            var oldValue = WinFormsControl.EditValue;
            e.Value = oldValue;

            ((PopupContainerEdit)sender).EditValue = oldValue;
            ((PopupContainerEdit)sender).IsModified = true;

            // A PostEditor failure is logged, and the value already written to the edit is kept.
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is created only on the first opening. The popup is the control's size
            // plus the right and bottom margins from settings; for example, 300x200 with margins 8
            // and 12 gives 308x212.
            if (WinFormsControl == null)
            {
                WinFormsControl = new SendMailsConfigurationUC();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;

                popupControl.Width = WinFormsControl.Width + Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                popupControl.Controls.Add(WinFormsControl);
            }
            // Refreshed at each opening since the same control instance is reused. The cast throws
            // for a non-SendMailsConfiguration value but accepts null.
            WinFormsControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
            WinFormsControl.EditValue = (SendMailsConfiguration)((PopupContainerEdit)sender).EditValue;
            // Cancel stays false so the popup is shown.
            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                // The field is cleared after disposal, so any later opening creates a new control
                // instead of using the disposed one.
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
