/*
 * Provides a dropdown property editor for an MQTT client connection configuration. Initialize
 * builds a popup container edit whose popup hosts a ConnectionUserControl. The control is created
 * on the first popup request and then reused, and each opening loads it with the edit's current
 * value. When the popup closes, the control's value becomes the edit's result and is posted to the
 * editor container at once. Dispose releases the hosted control.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Utils.Settings;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttClient;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// EditorDescriptorConnection erzeugt einen Popup-Editor, der die Verbindungseinstellungen im ConnectionUserControl bearbeitet.
    /// </summary>
    public class EditorDescriptorConnection : EditorDescriptor
    {
        private PopupContainerControl popupControl;

        private RepositoryItemPopupContainerEdit ne;
        private ConnectionUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Makes the result handler post each change to the editor container immediately
            // instead of waiting for the container to commit it.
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

                if (EditorContainer != null)
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Whatever the control holds when the popup closes is taken as the result, so the edit
            // is marked modified even when nothing was changed.
            object value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as PopupContainerEdit).EditValue = value;
            (sender as PopupContainerEdit).IsModified = true;

            try
            {
                // Errors from PostEditor are only traced as warnings and do not propagate out of
                // the popup close.
                if (EditorContainer != null)
                    if (ImmediateChange)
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
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;

                // The popup is sized from the control plus configured margins, done only on first
                // creation; for example, a 400-pixel-wide control with a right margin of 20 gives
                // a 420-pixel-wide popup.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            WinFormsControl.OwnerEdit = (sender as PopupContainerEdit);
            // Owner and value are reset on every opening, not just the first; a null value passes
            // the cast, while a value of another type throws InvalidCastException.
            WinFormsControl.EditValue = (MqttClientConnectionConfig)(sender as PopupContainerEdit).EditValue;

            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)      
            {
                WinFormsControl.Dispose();

                // Clearing the field keeps a second Dispose from disposing the control again.
                WinFormsControl = null;
            }
            base.Dispose();
        }

    }

}
