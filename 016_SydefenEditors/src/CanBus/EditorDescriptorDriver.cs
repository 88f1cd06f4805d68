/*
 * Edits a DriverAndDeviceConfig value in a dropdown popup that hosts a DriverUserControl.
 * Initialize builds the popup repository item and wires its two events. Opening the popup loads
 * the edit's current value into the control, and closing it reads the control's value back as the
 * result. The control is created on the first open and reused until Dispose.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.CanBus;
using Sydefen.Utils.Settings;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.CanBus
{
    public class EditorDescriptorDriver : Definitions.EditorDescriptor
    {
        private PopupContainerControl popupControl;

        RepositoryItemPopupContainerEdit ne;

        private DriverUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With this set, each accepted popup result is posted to the editor container at once
            // instead of waiting for editing to end.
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

        private void valueEditorControl_OnDataChanged(DriverAndDeviceConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The result comes from the control, which ne_QueryPopUp loaded from this same edit
            // when the popup opened.
            var eValue = WinFormsControl.EditValue;
            e.Value = eValue;
            ((BaseEdit)sender).EditValue = eValue;
            ((BaseEdit)sender).IsModified = true;

            // A failed post is only traced as a warning, so closing the popup does not throw.
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Later opens skip this block and only refresh the control's owner and value.
            if (WinFormsControl == null)
            {
                WinFormsControl = new DriverUserControl();
                WinFormsControl.Dock = DockStyle.Fill;

                // The popup is the control's size plus configured margins, so a 400-wide control
                // with a right margin of 20 gives a 420-wide popup.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();      // Breite passt sich bei meinem Aufbau an die Inhaltsbreite an
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();  // wegen des Frame nicht passt

                popupControl.Controls.Add(WinFormsControl);
            }

            
            WinFormsControl.OwnerEdit = (sender as PopupContainerEdit);
            // The edit value must be a DriverAndDeviceConfig or null, or this cast throws.
            WinFormsControl.EditValue = (DriverAndDeviceConfig)((BaseEdit)sender).EditValue;

            e.Cancel = false;
        }

        public override void Dispose()
        {
            // The null check covers an editor whose popup was never opened.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }



    }
}
