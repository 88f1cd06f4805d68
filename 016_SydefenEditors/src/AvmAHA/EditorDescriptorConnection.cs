using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.AvmAHA;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.AvmAHA
{
    /// <summary>
    /// Property-grid editor of the AVM home automation connection (AvmAHAComponent.Connection): a drop-down
    /// with ConnectionUserControl; closing it takes the control's connection into the cell.
    /// </summary>
    public class EditorDescriptorConnection : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private ConnectionUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            RepositoryItemPopupContainerEdit ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl { Dock = System.Windows.Forms.DockStyle.Fill };
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            WinFormsControl.EditValue = (sender as BaseEdit).EditValue as ConnectionConfig;
            e.Cancel = false;
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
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
