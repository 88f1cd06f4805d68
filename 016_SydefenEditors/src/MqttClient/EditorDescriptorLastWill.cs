/*
 * Supplies a drop-down editor for a last-will value. Initialize builds a popup-container
 * repository item, and the popup's content, a LastWillUserControl, is created on the first open
 * and reused afterwards. Each open copies the editor's current value into that control. When the
 * popup returns a result, the control's value is written back to the editor, marked modified and,
 * if a container is attached, posted at once. Dispose releases the reused control.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.MqttClient
{
    public class EditorDescriptorLastWill : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        /// <summary>
        /// Created in ne_QueryPopUp on the first open, hosted in popupControl and reused for every
        /// later open; it is null before that first open and again after Dispose.
        /// </summary>
        private LastWillUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With this set to true, each accepted popup result is posted straight to
            // EditorContainer by ne_QueryResultValue.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler(this.ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(this.ne_QueryResultValue);
            this.popupControl = new PopupContainerControl();
            // The popup also closes when focus leaves it or the mouse is clicked outside it.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = this.popupControl;
            this.Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(MqttClientLastWill data)
        {
            try
            {
                this.popupControl.OwnerEdit.EditValue = data;
                this.popupControl.OwnerEdit.IsModified = true;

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
            // The control's value already holds the edited fields, because button_OK_Click writes
            // them before it calls ClosePopup.
            object value = WinFormsControl.EditValue;
            e.Value = value;

            ((BaseEdit)sender).EditValue = value;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                // A failing post is only traced as a warning, so the editor keeps the EditValue
                // assigned just above.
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
            if (this.WinFormsControl == null)
            {
                this.WinFormsControl = new LastWillUserControl();
                this.WinFormsControl.Dock = DockStyle.Fill;

                // The popup size is the control's designed size plus the configured margins: a
                // 300x200 control with a right margin of 10 and a bottom margin of 20 gives a
                // 310x220 popup.
                this.popupControl.Width = this.WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                this.popupControl.Height = this.WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                this.popupControl.Controls.Add(this.WinFormsControl);
            }

            // This is refreshed on every open so that the one reused control closes or cancels the
            // editor that raised this event.
            this.WinFormsControl.OwnerEdit = sender as PopupContainerEdit;

            // A null EditValue reaches the setter, which substitutes a new MqttClientLastWill; a
            // value of any other type makes this cast throw.
            this.WinFormsControl.EditValue = (MqttClientLastWill)((BaseEdit)sender).EditValue;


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
