/*
 * Edits an e-mail account value through a DevExpress popup container. Initialize builds the
 * repository item, hooks its popup and result events, and publishes it as Editor. The user control
 * is created on the first popup and reused after that. Opening the popup loads the edit's value
 * into the control, and the result event copies the control's value back, marks the edit modified
 * and, with ImmediateChange on, posts it to the container.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;

using Sydefen.Localization;


namespace Sydefen.Editors.EmailAccount
{
    //##################################################
    // EmailAccount
    //##################################################
    public class EmailAccountEditorDescription : EditorDescriptor
    {

        private DevExpress.XtraEditors.PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;

        /// <summary>
        /// Created lazily in ne_QueryPopUp and released in Dispose; it stays null until the first
        /// popup opens.
        /// </summary>
        private EmailerEmailAccountEditorUserControl WinFormsControl;


        //////////////////////////////////////////////////
        public EmailAccountEditorDescription()
        {

        }
        //--------------------------------------------------
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With ImmediateChange set, the result handler calls EditorContainer.PostEditor, so a
            // value is committed as soon as the popup returns it.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);


            popupControl = new PopupContainerControl();
            // The popup closes when focus leaves it or when the mouse is clicked outside it.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }
        //--------------------------------------------------

        private void valueEditorControl_OnDataChanged(EmailAccountData data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                    if (ImmediateChange) EditorContainer.PostEditor();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        //--------------------------------------------------

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            object result = WinFormsControl.EditValue;
            // The result is written both to the event and to the sender edit, with IsModified set,
            // so the container sees the edit as changed before it posts.
            e.Value = result;
            ((BaseEdit)sender).EditValue = result;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                if (EditorContainer != null)
                    if (ImmediateChange) EditorContainer.PostEditor();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        //--------------------------------------------------

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new EmailerEmailAccountEditorUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                // The popup takes the control's size once, when the control is created.
                popupControl.Size = WinFormsControl.Size;
                popupControl.Controls.Add(WinFormsControl);
            }
            // The owner and the value are refreshed on every popup because one repository item can
            // serve several edits.
            WinFormsControl.OwnerEdit = ((BaseEdit)sender) as PopupContainerEdit;
            WinFormsControl.EditValue = (EmailAccountData)((BaseEdit)sender).EditValue;

            e.Cancel = false;
        }
        //--------------------------------------------------

        public override void Dispose()
        {
            // Clears the field after disposing, so a second Dispose does not dispose the control
            // again.
            if (WinFormsControl!=null) { WinFormsControl.Dispose(); WinFormsControl = null; }
            base.Dispose();
        }
        //--------------------------------------------------

    }
}
