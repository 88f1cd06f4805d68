/*
 * Hosts one MultiIOFilterExpressionControl in the popup of a popup-container editor item. When the
 * popup opens, the sending editor is recorded and its value is copied into the control. When the
 * popup closes, the control's value becomes the result and is also written to the editor. The
 * display text is the value's ToString, or empty for null.
 */
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using DevExpress.XtraEditors.Container;

namespace Sydefen.Editors.MultiIO
{
    public class RepositoryItemMultiIOFilterExpressionControl : RepositoryItemPopupContainerEdit
    {
        private MultiIOFilterExpressionControl _filterExpressionControl;
        private ButtonPredefines _Button = DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis;
        public DevExpress.XtraEditors.BaseEdit editor;

        /// <summary>
        /// Writing to the sender as well as to e.Value puts the control's value on the editor
        /// directly, not only through the returned result.
        /// </summary>
        public void QueryResultValueHandler(object Sender, QueryResultValueEventArgs e)
        {
            e.Value = _filterExpressionControl.EditValue;
            ((BaseEdit)Sender).EditValue = _filterExpressionControl.EditValue;
        }
        public void QueryDisplayTextHandler(object Sender, QueryDisplayTextEventArgs e)
        {
            string sData = "";
            // Null shows as an empty string; for a RepItemFilterExpressionEditValueData value,
            // ToString yields the empty or defined resource text.
            if (e.EditValue != null)
                sData = e.EditValue.ToString();
            e.DisplayText = sData;
        }
        public void QueryPopupHandler(object ASender, System.ComponentModel.CancelEventArgs e)
        {
            // If the sender is not a BaseEdit, the editor from the previous popup stays in use.
            if (ASender is BaseEdit)      // RepositoryItem für Popupfenster
                editor = ASender as BaseEdit;

            _filterExpressionControl.OwnerEdit = this.editor as PopupContainerEdit;
            try
            {
                _filterExpressionControl.EditValue = editor.EditValue;
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // If copying the value throws, the error is traced and the popup does not open.
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The filter control is owned by this item, so it is disposed along with it.
                _filterExpressionControl.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One filter control is created per repository item and is shared by every editor that
        /// opens its popup. That is why the editor and OwnerEdit are set again on each QueryPopUp.
        /// </summary>
        public RepositoryItemMultiIOFilterExpressionControl()
        {
            this.Buttons.Clear();
            this.Buttons.Add(new EditorButton(this._Button));
            this.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.QueryPopupHandler);
            this.QueryDisplayText += new QueryDisplayTextEventHandler(this.QueryDisplayTextHandler);
            this.QueryResultValue += new QueryResultValueEventHandler(this.QueryResultValueHandler);

            DevExpress.XtraEditors.PopupContainerControl popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.CloseOnLostFocus = true;
            this.CloseOnOuterMouseClick = false;
            this.PopupSizeable = false;

            this._filterExpressionControl = new MultiIOFilterExpressionControl();
            this._filterExpressionControl.Dock = System.Windows.Forms.DockStyle.Fill;

            // The container takes the filter control's initial size, and PopupSizeable false keeps
            // that size fixed.
            popupContainerControl1.Size = this._filterExpressionControl.Size;
            popupContainerControl1.Controls.Add(this._filterExpressionControl);
            this.PopupControl = popupContainerControl1;
        }
    }
}
