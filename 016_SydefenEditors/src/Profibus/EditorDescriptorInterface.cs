/*
 * Edits a DriverAndDeviceConfig value through a popup panel in a property editor. Initialize
 * builds the popup edit item and hooks its open and close events. When the popup opens, a
 * DriverUserControl is created on first use, sized, and given the owning edit and its current
 * value. When the popup returns a result, the value is read back from that control, written to the
 * edit, marked modified and, with ImmediateChange set, posted to the container at once. Dispose
 * releases the control before the base cleanup.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Profibus;

namespace Sydefen.Editors.Profibus
{
    public class EditorDescriptorInterface : EditorDescriptor
    {
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;

        private DevExpress.XtraEditors.PopupContainerControl popupControl = null;

        private DriverUserControl WinFormsControl;

        /// <summary>
        /// When initializing this Editor, a repository edit item is created and store the popup container control as PopupControl to it.
        /// Further the QueryPopUp and QueryResultValue get bound to events.
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="AData"></param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With this set, the result handler posts the editor to its container as soon as a
            // value arrives.
            ImmediateChange = true;

            ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new DevExpress.XtraEditors.PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        #region Events

        private void valueEditorControl_OnDataChanged(Sydefen.Definitions.Profibus.DriverAndDeviceConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // WinFormsControl is created in ne_QueryPopUp, so this handler relies on the popup
            // having opened at least once.
            var result = WinFormsControl.EditValue;
            e.Value = result;
            ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = result;
            ((DevExpress.XtraEditors.BaseEdit)sender).IsModified = true;
            // A failure while posting is only logged as a warning, so the value already written to
            // the edit stays in place.
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        
        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built once and reused for later openings. The popup size is the
            // control size plus configured margins: a 400x300 control with margins of 10 and 20
            // gives a 410x320 popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new DriverUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;

                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            // These are set again on every opening because the same control is reused. An
            // EditValue that is not a DriverAndDeviceConfig or null makes the cast throw.
            WinFormsControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
            WinFormsControl.EditValue = (DriverAndDeviceConfig)((DevExpress.XtraEditors.BaseEdit)sender).EditValue;

            e.Cancel = false;
        }
        #endregion

        public override void Dispose()
        {
            // The control is set to null after disposal, so a second Dispose call skips it.
            if (this.WinFormsControl != null)
            {
                this.WinFormsControl.Dispose();
                this.WinFormsControl = null;
            } 
            
            base.Dispose();
        }
    }
}
