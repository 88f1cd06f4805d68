/*
 * Builds a cell editor that edits an EmailAccountData value in a dropdown popup hosting an
 * EmailAccountEditorUserControl. Initialize creates the popup repository item and hooks its two
 * events. The user control is created on the first popup and reused after that. Each opening loads
 * the cell's current value into the control. When the popup closes with a result, the control's
 * value is written back to the cell and, with ImmediateChange, posted to the container at once.
 * Dispose unhooks the events and disposes the control.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Sydefen.Utils;

namespace Sydefen.Editors.Common
{
    public class EmailAccountEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl PopUpContainer;

        private RepositoryItemPopupContainerEdit _RepositoryItem;
        private EmailAccountEditorUserControl UserControl;

        // Initializing the editor's repository item:
        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = true;

            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);

            _RepositoryItem.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);

            PopUpContainer = new PopupContainerControl();
            _RepositoryItem.CloseOnLostFocus = true;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            // One container serves every popup of this descriptor; ne_QueryPopUp adds the user
            // control to it lazily.
            _RepositoryItem.PopupControl = PopUpContainer;
            _RepositoryItem.ValidateOnEnterKey = true;

            Editor = (RepositoryItem)_RepositoryItem;
        }

        // Handles the QueryPopUp event and shows the account settings
        // control with the current value:
        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Created once per descriptor. OwnerEdit comes from the first editor that opens the
            // popup, and the control's Apply and Cancel buttons later close that editor.
            if (UserControl == null)
            {
                UserControl = new EmailAccountEditorUserControl();

                UserControl.Dock = DockStyle.Fill;
                UserControl.OwnerEdit = sender as PopupContainerEdit;
                PopUpContainer.Size = UserControl.Size;
                PopUpContainer.Controls.Add(UserControl);
            }

            // The cell value is handed over on every opening, so each edit starts from what the
            // cell holds now.
            UserControl.EditValue = (EmailAccountData)((DevExpress.XtraEditors.BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        // Handles the QueryResultValue event:
        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Reads the control's EditValue, which holds the settings edited in the popup.
            object val = UserControl.EditValue;
            e.Value = val;
            // Paste the value to the in-place editor and mark it as modified.
            ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = val;
            ((DevExpress.XtraEditors.BaseEdit)sender).IsModified = true;

            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                {
                    // Pushes the change to the owning grid or tree right away; a failure here is
                    // logged as a warning and not rethrown.
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception eerr)
            {
                SimpleTrace.Warning(eerr.ToString());
            }
        }

        public override void Dispose()
        {
            if (_RepositoryItem != null)
            { 
                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                _RepositoryItem.QueryPopUp -= new CancelEventHandler(ne_QueryPopUp);
                _RepositoryItem.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);
            }
            if (UserControl != null)
            {
                UserControl.Dispose();
                UserControl = null;
            }
            base.Dispose();
        }
    }
}
