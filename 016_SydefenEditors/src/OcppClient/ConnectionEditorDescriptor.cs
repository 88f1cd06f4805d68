/*
 * Provides a DevExpress popup-container editor for OcppConnectionConfig values, shown through a
 * ConnectionUC. Initialize creates the repository item and hooks its popup events. ne_QueryPopUp
 * builds the user control the first time and copies the edit's value into it, and
 * ne_QueryResultValue copies the control's value back into the edit when the popup closes. The
 * control is created once and shared across later openings until Dispose frees it.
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
    /// Editor for converting field contents of type Connection
    /// </summary>
    public class ConnectionEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With this on, every returned value is posted through EditorContainer immediately
            // whenever one is attached.
            ImmediateChange = true;
            popupControl = new PopupContainerControl();
            ne = new RepositoryItemPopupContainerEdit();
            // The popup container has no content until this handler runs for the first time.
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += ne_QueryResultValue;
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }


        /// <summary>
        /// Writes an OcppConnectionConfig directly into the popup's owner edit, flags it modified
        /// and posts it; exceptions are caught and traced as warnings only.
        /// </summary>
        void valueEditorControl_OnDataChanged(OcppConnectionConfig data)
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
            // This needs ne_QueryPopUp to have run, because WinFormsControl is only created there.
            object oNewValue = WinFormsControl.EditValue;

            // The value goes into both the event result and the edit, and IsModified is set, so
            // the post that follows picks up the change.
            e.Value = oNewValue;
            ((BaseEdit)sender).EditValue = oNewValue;
            ((BaseEdit)sender).IsModified = true;
            // A posting failure is logged rather than rethrown, so closing the popup is not
            // interrupted.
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
            // Sizing happens only on the first popup: the control's own width and height plus the
            // configured right and bottom margins.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUC();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            // Set on every opening, because the one shared control may belong to a different edit
            // each time.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null value passes this cast; a value of any other type throws here.
            WinFormsControl.EditValue = (OcppConnectionConfig)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }


        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                // Reset so that a later popup creates a new control rather than reusing the
                // disposed one.
                WinFormsControl = null;
            }
            base.Dispose();
        }


        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private ConnectionUC WinFormsControl;

    }
}
