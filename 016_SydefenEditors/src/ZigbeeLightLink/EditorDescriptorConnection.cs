/*
 * Property-grid editor descriptor that shows ConnectionUserControl in a popup. Initialize builds a
 * popup-container repository item and hooks its popup and result events. The user control is
 * created on the first popup, sized with configured margins, and reused afterwards. Each popup
 * passes in the owner edit and its current value. The result handler takes the control's EditValue
 * and, with ImmediateChange set, posts it through EditorContainer.
 */
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Dialogs;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

using System;

using System.Windows.Forms;
using System.ComponentModel;

namespace Sydefen.Editors.ZigbeeLightLink
{
    public class EditorDescriptorConnection : EditorDescriptor
    {
        /// <summary>
        /// Container that holds the user control.
        /// </summary>
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        ConnectionUserControl WinFormsControl;

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);

            // With this set, the result handlers post the new value to EditorContainer at once.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;

            ne.PopupControl = popupControl;

            this.Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig data)
        {
            try
            {
                // Writes the data into the owner edit and posts it; exceptions are traced as
                // warnings, not rethrown.
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (this.EditorContainer != null && ImmediateChange)
                    this.EditorContainer.PostEditor();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryResultValue(Object sender, QueryResultValueEventArgs e)
        {
            // The control's Config, already filled by OK before the popup closes.
            object value = WinFormsControl.EditValue;

            e.Value = value;

            ((PopupContainerEdit)sender).EditValue = value;
            ((PopupContainerEdit)sender).IsModified = true;

            try
            {
                // Posting errors are logged and swallowed, so closing the popup does not throw.
                if (this.EditorContainer != null && ImmediateChange)
                    this.EditorContainer.PostEditor();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Created once; its size plus the configured right and bottom margins sets the popup
            // size.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null EditValue gives the control a default config; a value of another type throws
            // InvalidCastException.
            WinFormsControl.EditValue = (Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig)((PopupContainerEdit)sender).EditValue;

            e.Cancel = false;
        }
        public override void Dispose()
        {
            if (WinFormsControl != null)
            { 
                WinFormsControl.Dispose();
                // Cleared so a second Dispose call skips it.
                WinFormsControl = null;
            }

            base.Dispose();
        }

    }
}
