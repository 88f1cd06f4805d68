/*
 * Edits a DriverAndDeviceConfig value in a drop-down panel rather than a dialog. Initialize builds
 * a popup container edit that closes on lost focus or on an outside click. Each time it opens,
 * ne_QueryPopUp loads the cell value into one DriverUserControl, which is created lazily and
 * reused. On closing, ne_QueryResultValue reads the value back, marks the edit modified and posts
 * it to EditorContainer. valueEditorControl_OnDataChanged pushes a value into the edit that owns
 * the popup in the same way, and Dispose releases the user control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Serial;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.Serial
{
    public class EditorDescriptorDriver : EditorDescriptor
    {
        /// <summary>
        /// Created once in Initialize and shared by every edit made from ne; the user control is
        /// added to it on the first popup.
        /// </summary>
        private PopupContainerControl popupControl = null;
        RepositoryItemPopupContainerEdit ne;
        /// <summary>
        /// Stays null until the first popup opens; Dispose sets it back to null.
        /// </summary>
        private DriverUserControl WinFormsControl = null;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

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
        void valueEditorControl_OnDataChanged(DriverAndDeviceConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                // The edit is marked modified before posting so the new value counts as a change.
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception here is traced as a warning, not rethrown.
                SimpleTrace.Warning(e.ToString());
            }
        }
        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The result comes from the shared control rather than the edit, so changes made in
            // the panel become the closing value.
            object rslt = (object)WinFormsControl.EditValue;
            e.Value = rslt;
            (sender as PopupContainerEdit).EditValue = rslt;
            (sender as PopupContainerEdit).IsModified = true;
            // As in the data-changed handler, posting failures are only logged.
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The control is built once, and the popup is sized to the control plus the configured
            // margins; for example, a 400x300 control with right margin 10 and bottom margin 20
            // gives a 410x320 popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new DriverUserControl(); 
                WinFormsControl.Dock = DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // Rebinding on every opening lets the single control serve whichever edit drops down;
            // the explicit cast throws if EditValue holds another type.
            WinFormsControl.OwnerEdit = (sender as PopupContainerEdit);
            WinFormsControl.EditValue = (DriverAndDeviceConfig)(sender as PopupContainerEdit).EditValue;

            // Leaving Cancel false allows the popup to open.
            e.Cancel = false;
        }
        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                // Nulling after disposal means a later popup would build a fresh control.
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
