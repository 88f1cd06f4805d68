/*
 * Provides a property-grid editor for an ExchangeAccount value as a DevExpress popup container
 * edit. Initialize builds the repository item and an empty popup panel, and the
 * ExchangeAccountEditorUserControl is created on the first popup request and reused for later
 * ones. Each time the popup opens, the control gets the current value. When it closes, the
 * control's value is copied back into the edit, marked modified and posted to the editor container
 * at once. Dispose releases the user control before the base cleanup.
 */
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.Calendar;

namespace Sydefen.Editors.Calendar
{

    public class ExchangeAccountEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Single host panel for the popup; the user control is added to it only once, on the first
        /// popup.
        /// </summary>
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        ExchangeAccountEditorUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryResultValue += Ne_QueryResultValue;
            ne.QueryPopUp += Ne_QueryPopUp;

            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void Ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new ExchangeAccountEditorUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // The popup takes the control's own size, so it opens at the size the control was
                // built with.
                popupControl.Size = WinFormsControl.Size;
                popupControl.Controls.Add(WinFormsControl);
            }
            // Set on every popup, since the sender can be a different edit instance each time.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null value passes through the cast, while a value of any other type throws.
            WinFormsControl.EditValue = (ExchangeAccount)(sender as BaseEdit).EditValue;
            e.Cancel = false;
        }

        private void Ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Reads the control created in Ne_QueryPopUp, so this assumes the popup has opened at
            // least once.
            object eg = WinFormsControl.EditValue;
            e.Value = eg;
            (sender as BaseEdit).EditValue = eg;
            (sender as BaseEdit).IsModified = true;
            // Post failures are only logged, so the value stays assigned to the edit.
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
                // Clearing the field means a later popup request builds a new control.
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
