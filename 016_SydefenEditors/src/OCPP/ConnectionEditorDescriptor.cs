/*
 * Edits a ConnectionConfig value through a drop-down popup that hosts a ConnectionUC control.
 * Initialize builds a popup container editor and subscribes to its open and result events. Opening
 * loads the editor's current value into the control. Taking the result copies the control's value
 * back to the editor and, when a container is attached, posts it at once. The control is created
 * on the first open and reused for later opens until Dispose releases it.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils.Settings;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OCPP
{
    public class ConnectionEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private ConnectionUC WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With this true, the handlers below call PostEditor on the container as soon as a
            // value comes back from the popup.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        /// <summary>
        /// Pushes data into the editor that owns the popup and marks it modified. A failure while
        /// posting is logged as a warning rather than thrown.
        /// </summary>
        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // The control's value becomes both the event result and the sender's EditValue, and
            // IsModified is set so the container treats it as an edit.
            object newValue = WinFormsControl.EditValue;
            e.Value = newValue;
            ((BaseEdit)sender).EditValue = newValue;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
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
            // The control is built only once. The popup is sized to the control plus the
            // configured margins: a 400x300 control with a right margin of 10 and a bottom margin
            // of 20 gives a 410x320 popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUC();
                WinFormsControl.Dock = DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = (sender as BaseEdit) as PopupContainerEdit;
            // The cast passes null through but throws if EditValue holds another type.
            WinFormsControl.EditValue = (ConnectionConfig)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                // Nulling the field makes a later popup build a new control instead of reusing the
                // disposed one.
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
