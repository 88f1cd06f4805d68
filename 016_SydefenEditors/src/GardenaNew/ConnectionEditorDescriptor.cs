/*
 * Provides a property-grid editor that edits a Gardena connection config in a drop-down popup.
 * Initialize builds a popup-container repository item. Opening the popup runs Pce_QueryPopUp,
 * which creates a NewGardenaConnectionUC on the first opening and loads the cell's current config
 * into it on every opening. The control's OK button closes the popup, and Pce_QueryResultValue
 * then reads the control's config back into the cell. With ImmediateChange on, it also posts the
 * value to the grid at once. The control is kept between openings and released in Dispose.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.GardenaNew;
using Sydefen.Utils.Settings;
using System;

namespace Sydefen.Editors.GardenaNew
{
    public class ConnectionEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// The base setup runs first. ImmediateChange is then set so each accepted value is posted
        /// to the container without waiting for the user to leave the cell.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;

            pce = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            pce.QueryPopUp += new System.ComponentModel.CancelEventHandler(Pce_QueryPopUp);
            pce.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(Pce_QueryResultValue);

            popupControl = new DevExpress.XtraEditors.PopupContainerControl();

            pce.CloseOnLostFocus = true;
            pce.CloseOnOuterMouseClick = true;
            pce.PopupControl = popupControl;

            this.Editor = pce;
        }

        private DevExpress.XtraEditors.PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit pce;

        private NewGardenaConnectionUC WinFormsControl = null;

        private void valueEditorControl_OnDataChanged(GardenaNewConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (this.EditorContainer != null && ImmediateChange == true) this.EditorContainer.PostEditor();
            }
            catch (Exception ee)
            {
                SimpleTrace.Warning(ee.ToString());
            }
        }

        private void Pce_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Takes whatever the control currently holds. The value is also written to the sender
            // and marked modified, so PostEditor has a changed value to commit. A failure while
            // posting is only logged as a warning.
            object val = this.WinFormsControl.EditValue;

            e.Value = val;

            ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = val;
            ((DevExpress.XtraEditors.BaseEdit)sender).IsModified = true;

            try
            {
                if (this.EditorContainer != null && ImmediateChange == true) this.EditorContainer.PostEditor();
            }
            catch (Exception ee)
            {
                SimpleTrace.Warning(ee.ToString());
            }
        }

        private void Pce_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built only on the first opening. The popup is sized to the control's
            // designed size plus the configured right and bottom margins: a 400x300 control with
            // margins 10 and 20 gives a 410x320 popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new NewGardenaConnectionUC();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;

                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                popupControl.Controls.Add(WinFormsControl); //Criacao do control
            }
            // These are refreshed on every opening so OK and Cancel act on the current edit and
            // the control shows the current value. The cast throws if the cell holds another type,
            // while null gives the control a new empty config.
            WinFormsControl.OwnerEdit = (sender as DevExpress.XtraEditors.PopupContainerEdit);
            WinFormsControl.EditValue = (GardenaNewConnectionConfig)((DevExpress.XtraEditors.BaseEdit)sender).EditValue;

            e.Cancel = false;
        }

        public override void Dispose()
        {
            // The descriptor created this control, so it disposes it here and sets the field to
            // null.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }

            base.Dispose();
        }

    }
}
