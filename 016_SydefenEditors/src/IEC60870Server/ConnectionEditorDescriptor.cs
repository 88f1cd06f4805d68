/*
 * Edits a Connection value through a drop-down popup that hosts a ConnectionUserControl.
 * Initialize builds the popup editor item and wires its two events. ne_QueryPopUp creates and
 * sizes the hosted control the first time the popup opens and loads the current value on every
 * opening. ne_QueryResultValue copies the control's value back into the editor and posts it at
 * once when ImmediateChange is set. Dispose releases the hosted control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Utils.Settings;
using Sydefen.Editor.WpfControls;
using DevExpress.XtraEditors.Controls;

using SydefenWinFormContainer = Sydefen.Editor.WpfControls.SydefenEditorContainer;
using Sydefen.Definitions.IEC60870Server;


namespace Sydefen.Editors.IEC60870Server
{
    public class ConnectionEditorDescriptor : EditorDescriptor
    {
        #region Private fields
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private ConnectionUserControl WinFormsControl;
        #endregion //Private fields

        #region Overridden methods
        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);

            // Set after the base call; with it, each result the popup returns is posted to
            // EditorContainer, when one is present, without waiting.
            ImmediateChange = true;


            // Richtigen Editor verwenden:

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;

            popupControl = new PopupContainerControl();

            // The popup closes when the editor loses focus or the user clicks outside it.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(Connection data)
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
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Relies on ne_QueryPopUp having created WinFormsControl when the popup was opened.
            object editValue = WinFormsControl.EditValue;

            e.Value = editValue;

            ((BaseEdit)sender).EditValue = editValue;
            ((BaseEdit)sender).IsModified = true;
            // Failures while posting are logged as warnings rather than thrown back into the
            // editor.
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

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The hosted control is built once and reused on later openings. The popup's size is
            // fixed at that point, as the control's size plus the configured right and bottom
            // margins.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // Reloaded on each opening so the control shows the editor's current value; the cast
            // throws if EditValue holds anything other than a Connection or null.
            WinFormsControl.EditValue = (Connection)((BaseEdit)sender).EditValue;

            e.Cancel = false;


        }

        /// <summary>
        /// Disposes the hosted control before the base cleanup and clears the field, so a later
        /// ne_QueryPopUp call would build a new one.
        /// </summary>
        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
        #endregion //Overridden methods

    }
}
