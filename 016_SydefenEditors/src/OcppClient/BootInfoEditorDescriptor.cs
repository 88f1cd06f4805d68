/*
 * Provides a DevExpress popup-container editor for BootInfo values. Initialize builds the
 * repository item and hooks its popup events. ne_QueryPopUp creates a BootInfoUC inside the popup
 * the first time it opens and loads the edited value into it, and ne_QueryResultValue reads the
 * value back when the popup closes. One user control is kept and reused for every opening, and
 * Dispose releases it.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Sydefen.Definitions.OcppClient;
using Sydefen.Utils.Settings;


namespace Sydefen.Editors.OcppClient
{
    /// <summary>
    /// Editor for converting field contents of type BootInfo
    /// </summary>
    public class BootInfoEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // Because this is on, both value paths post the editor through EditorContainer right
            // away whenever a container is present.
            ImmediateChange = true;
            popupControl = new PopupContainerControl();
            ne = new RepositoryItemPopupContainerEdit();
            // The popup container stays empty until the first QueryPopUp fills it.
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += ne_QueryResultValue;
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }


        /// <summary>
        /// Pushes a BootInfo straight into the edit that owns the popup, marks it modified and
        /// posts it; any exception, such as one from a missing owner edit, is only logged as a
        /// warning.
        /// </summary>
        void valueEditorControl_OnDataChanged(BootInfo data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;

                popupControl.OwnerEdit.IsModified = true;
                if (this.EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (System.Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }


        void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // WinFormsControl is created only in ne_QueryPopUp, so this depends on a popup having
            // opened first.
            object oNewValue = WinFormsControl.EditValue;

            // Sets the result, the edit's own value and IsModified together, so the container sees
            // a changed edit before it posts.
            e.Value = oNewValue;
            ((BaseEdit)sender).EditValue = oNewValue;
            ((BaseEdit)sender).IsModified = true;
            // Posting errors are logged and not rethrown, so the popup still closes.
            try
            {
                if (this.EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (System.Exception exception)
            {
                SimpleTrace.Warning(exception.ToString());
            }
        }


        void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On the first popup only, the popup is sized to the control's size plus the
            // configured right and bottom margins.
            if (WinFormsControl == null)
            {
                WinFormsControl = new BootInfoUC();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            // Reassigned on every opening because the single control may serve whichever edit
            // raised the event.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null value passes this cast; any value that is not a BootInfo throws here.
            WinFormsControl.EditValue = (BootInfo)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }


        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                // Cleared so that a later popup builds a new control instead of using the disposed
                // one.
                WinFormsControl = null;
            }
            base.Dispose();
        }


        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private BootInfoUC WinFormsControl;

    }
}
