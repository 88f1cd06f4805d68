/*
 * Sets up a popup editor whose popup holds a connection-configuration control, which is built the
 * first time the popup opens. On opening, the control gets the owner editor and its current value
 * cast to ConnectionConfig. On closing, the control's value is written back as the result and the
 * editor is marked modified. Because ImmediateChange is on, the container is then asked to post
 * the value, and failures there are only traced as warnings.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Homematic;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.Homematic
{
    public class EditorDescriptorConnection : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private ConnectionUserControl_new WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // Set during setup so that closing the popup posts the value to the editor container
            // straight away.
            ImmediateChange = true;


            ne = new RepositoryItemPopupContainerEdit();
            // QueryPopUp fills the popup from the current value, and QueryResultValue reads the
            // value back when the popup closes.
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;

            popupControl = new PopupContainerControl();

            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The control's value becomes both the event result and the editor value, so the edit
            // counts as a change even without a container.
            object editValue = WinFormsControl.EditValue;
            e.Value = editValue;
            ((BaseEdit)sender).EditValue = editValue;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built once and reused on later openings. The popup size is the
            // control's size plus margins from the settings.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl_new();

                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            WinFormsControl.OwnerEdit = (sender as BaseEdit) as PopupContainerEdit;
            // The cast throws if the edit value is not a ConnectionConfig, while null passes
            // through.
            WinFormsControl.EditValue = (ConnectionConfig)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        /// <summary>
        /// The control is disposed and cleared so that a second Dispose call skips it.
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
    }
}
