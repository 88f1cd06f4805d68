/*
 * Edits a connection configuration value through a popup that hosts a ConnectionUserControl.
 * Initialize builds the popup repository item. On the first popup the control is created once and
 * reused, sized from settings, and loaded with the edit's current value. When the popup returns
 * its result, the control's value is copied back into the edit and posted to the container.
 * Dispose releases the control.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.ZWave
{
    public class EditorDescriptorConnection : Sydefen.Definitions.EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
        private ConnectionUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, Object AData)
        {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, the handlers below post each accepted value to the
            // container at once.
            this.ImmediateChange = true;

            this.ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.ne.QueryPopUp += ne_QueryPopUp;
            this.ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            // The popup closes when focus leaves it or the user clicks outside it.
            this.ne.CloseOnLostFocus = true;
            this.ne.CloseOnOuterMouseClick = true;

            this.ne.PopupControl = popupControl;
            this.Editor = this.ne;
        }

        void valueEditorControl_OnDataChanged(Sydefen.Definitions.ZWave.ConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null && ImmediateChange)
                    PostEditor(EditorContainer);
            }
            catch (Exception ex) { Sydefen.Definitions.SimpleTrace.Warning(ex.ToString()); }
        }

        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {

            // The result is read from the hosted control, not from e, so the user's edits in
            // ConnectionUserControl become the new value.
            var value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as DevExpress.XtraEditors.BaseEdit).EditValue = value;
            (sender as DevExpress.XtraEditors.BaseEdit).IsModified = true;
            try
            {
                // Posting updates the bound property without the user leaving the cell; any
                // failure is only traced as a warning.
                if (EditorContainer != null && ImmediateChange)
                    PostEditor(EditorContainer);
            }
            catch (Exception ex) { Sydefen.Definitions.SimpleTrace.Warning(ex.ToString()); }
        }

        void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built only on the first popup. The popup size is the control's size
            // plus the right and bottom margins from settings.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                this.popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                this.popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                this.popupControl.Controls.Add(WinFormsControl);
            }
            // OwnerEdit and EditValue are reset on every popup because one control serves
            // whichever edit opened it. The cast needs EditValue to be a ConnectionConfig or null;
            // another type throws InvalidCastException.
            WinFormsControl.OwnerEdit = ((sender as DevExpress.XtraEditors.BaseEdit) as DevExpress.XtraEditors.PopupContainerEdit);

            WinFormsControl.EditValue = ((Definitions.ZWave.ConnectionConfig)((sender as DevExpress.XtraEditors.BaseEdit).EditValue));
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // If the popup never opened, the control is null and there is nothing to dispose.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }

    }
}
