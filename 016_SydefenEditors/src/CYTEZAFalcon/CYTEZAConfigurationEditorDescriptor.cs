using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using Sydefen.Definitions.CYTEZAFalcon;

namespace Sydefen.Editors.CYTEZAFalcon
{
    /// <summary>
    /// Grid editor for the Falcon bus component's interface configuration, shown in a drop-down
    /// panel with the configuration user control.
    /// </summary>
    public class CYTEZAConfigurationEditorDescriptor : EditorDescriptor
    {
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        CYTEZAConfigurationEditorUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryResultValue += Ne_QueryResultValue;
            ne.QueryPopUp += Ne_QueryPopUp;

            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = false;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void Ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The user control is created on the first popup and reused; the panel takes its size.
            if (WinFormsControl == null)
            {
                WinFormsControl = new CYTEZAConfigurationEditorUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Size = WinFormsControl.Size;
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            WinFormsControl.EditValue = (sender as BaseEdit).EditValue as CYTEZAInterfaceConfiguration;
            e.Cancel = false;
        }

        private void Ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            object value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as BaseEdit).EditValue = value;
            (sender as BaseEdit).IsModified = true;
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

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
