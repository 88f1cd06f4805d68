/*
 * Sets up a popup editor whose dropdown hosts one FilterExpressionControl, built in the
 * constructor and shared by every editor that uses this item. When the popup opens, the editor's
 * value is copied into that control. When it closes, the control's value becomes the result. The
 * shown text is the value's ToString.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;

namespace Sydefen.Editors.Serial
{
    public class RepositoryItemFilterExpressionControl : RepositoryItemPopupContainerEdit
    {
        private ButtonPredefines _Button = ButtonPredefines.Combo;
        private FilterExpressionControl _filterExpressionControl;
        public BaseEdit editor;

        public RepositoryItemFilterExpressionControl()
        {
            //disable (override) standard button
            this.Buttons.Clear();
            // The standard buttons are cleared, so only this single Combo-style button remains.
            this.Buttons.Add(new EditorButton(_Button));

            this.QueryPopUp += QueryPopupHandler;
            this.QueryDisplayText += QueryDisplayTextHandler;
            this.QueryResultValue += QueryResultValueHandler;

            PopupContainerControl LocalFilterPopupContainerControl = new PopupContainerControl();
            this.CloseOnLostFocus = true;
            this.CloseOnOuterMouseClick = false;
            this.PopupSizeable = false;
            _filterExpressionControl = new FilterExpressionControl();
            _filterExpressionControl.Dock = DockStyle.Fill;
            // The popup container takes the control's starting size, and PopupSizeable being false
            // keeps it at that size.
            LocalFilterPopupContainerControl.Size = _filterExpressionControl.Size;
            LocalFilterPopupContainerControl.Controls.Add(_filterExpressionControl);
            this.PopupControl = LocalFilterPopupContainerControl;
        }

        public void QueryResultValueHandler(object Sender, QueryResultValueEventArgs e)
        {
            // The control's value is set as the result and also written straight onto the sender
            // editor.
            e.Value = _filterExpressionControl.EditValue;
            ((BaseEdit)Sender).EditValue = _filterExpressionControl.EditValue;
        }

        public void QueryDisplayTextHandler(object Sender, QueryDisplayTextEventArgs e)
        {
            string LocalDisplayText = "";
            // A null value shows as an empty string.
            if (e.EditValue != null) LocalDisplayText = e.EditValue.ToString();
            e.DisplayText = LocalDisplayText;
        }

        public void QueryPopupHandler(object ASender, CancelEventArgs e)
        {
            // Keeps the last editor that opened the popup. If the sender is not a BaseEdit, the
            // earlier editor is reused.
            if (ASender is BaseEdit) editor = ASender as BaseEdit;
            _filterExpressionControl.OwnerEdit = editor as PopupContainerEdit;
            try
            {
                _filterExpressionControl.EditValue = editor.EditValue;
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // If copying the value throws, the error is logged and the popup is cancelled.
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The hosted filter control was created by this item, so it is disposed here.
                _filterExpressionControl.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
