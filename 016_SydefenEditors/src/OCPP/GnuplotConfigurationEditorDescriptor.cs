/*
 * Edits a GnuplotConfiguration value through a DevExpress popup-container editor. Initialize
 * builds the repository item and an empty popup panel, and hooks the open and result events. The
 * GnuplotConfigurationUC inside the panel is created on the first popup and kept for every later
 * one. On opening, the edit's current value is copied into that control. On closing, the control's
 * value is copied back into the edit, marked modified and, while ImmediateChange is on, posted
 * through EditorContainer.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    public class GnuplotConfigurationEditorDescriptor : EditorDescriptor
    {
        private GnuplotConfigurationUC WinFormsControl;

        DevExpress.XtraEditors.PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Both value handlers below post to EditorContainer only while this flag is true.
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
        /// Writes a value into the edit that owns the popup, marks it modified and posts it when
        /// ImmediateChange is set. Any exception, including a failed cast of OwnerEdit, is only
        /// logged as a warning.
        /// </summary>
        private void valueEditorControl_OnDataChanged(GnuplotConfiguration data)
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
            // WinFormsControl is created only in ne_QueryPopUp, so this handler relies on the
            // popup having opened at least once. The control's value becomes both the result and
            // the edit's value, and IsModified is forced to true even if the value is unchanged.
            var oldValue = WinFormsControl.EditValue;
            e.Value = oldValue;

            ((PopupContainerEdit)sender).EditValue = oldValue;
            ((PopupContainerEdit)sender).IsModified = true;

            // Only the posting step is guarded. If it fails, the failure is logged and the new
            // value stays in the edit.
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
            // The control is built once per descriptor. The popup is sized to the control plus the
            // configured margins: a 400x300 control with right margin 10 and bottom margin 20
            // gives a 410x320 popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new GnuplotConfigurationUC();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;

                popupControl.Width = WinFormsControl.Width + Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                popupControl.Controls.Add(WinFormsControl);
            }
            // Set on every opening because the cached control is reused. The cast throws if
            // EditValue holds another type, while null passes through.
            WinFormsControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
            WinFormsControl.EditValue = (GnuplotConfiguration)((PopupContainerEdit)sender).EditValue;
            // Leaving Cancel false lets the popup open.
            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                // Nulling the field after disposal means a later popup request builds a fresh
                // control rather than touching the disposed one.
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
