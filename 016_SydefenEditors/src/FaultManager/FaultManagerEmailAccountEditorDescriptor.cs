/*
 * Provides a popup editor for an EmailAccountData value. Initialize builds the popup repository
 * item and an empty container. The first popup creates the account user control inside that
 * container, and each popup loads the edit's current value into it. When a result is queried, the
 * control's value goes back to the edit and, with ImmediateChange set, is posted to
 * EditorContainer.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.FaultManager
{
    public class FaultmanagerEmailAccountEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl PopUpContainer;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit _RepositoryItem;
        private FaultmanagerEmailAccountEditorUserControl UserControl;

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);

            // Makes ne_QueryResultValue post each returned value to EditorContainer at once.
            ImmediateChange = true;

            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            // Dispose detaches both handlers; removing a new delegate instance works because
            // delegates compare equal by target and method.
            _RepositoryItem.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            PopUpContainer = new PopupContainerControl();
            _RepositoryItem.CloseOnLostFocus = true;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = PopUpContainer;
            _RepositoryItem.ValidateOnEnterKey = true;

            Editor = _RepositoryItem;
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Built once and reused; OwnerEdit is the edit that raised the event, so the control's
            // buttons close that same popup.
            if (UserControl == null)
            {
                UserControl = new FaultmanagerEmailAccountEditorUserControl();
                UserControl.Dock = DockStyle.Fill;
                UserControl.OwnerEdit = sender as PopupContainerEdit;

                PopUpContainer.Size = UserControl.Size;
                PopUpContainer.Controls.Add(UserControl);
            }

            // The cast needs an EmailAccountData or null here; the control's setter turns null
            // into a new empty account.
            UserControl.EditValue = (EmailAccountData)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }


        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // UserControl is only created in ne_QueryPopUp.
            object value = UserControl.EditValue;
            e.Value = value;

            ((BaseEdit)sender).EditValue = value;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                // A posting failure is logged as a warning, not rethrown; the edit keeps the value
                // set above.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex) { SimpleTrace.Warning(ex.ToString()); }
        }

        public override void Dispose()
        {
            if (_RepositoryItem != null)
            {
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
