/*
 * Provides a grid cell editor that opens a DataPointValueEditorForm in a popup. When the popup
 * opens, the editor's value is copied into the form. When it closes, the form's value is returned
 * and also written to the editor. The display text is the value's ToString result. One form
 * instance is created per repository item and reused by every editor that opens it.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Editors.CytezaAddress;
using DevExpress.Utils;
using Cyteza.Falcon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.CYTEZADatapoint;

namespace Sydefen.Editors.DataPoint
{
	public class RepositoryItemValueEditor : DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit
	{
        /// <summary>
        /// Created once in the constructor, reused on every popup and disposed together with this
        /// item.
        /// </summary>
        private DataPointValueEditorForm valueEditorControl;
        /// <summary>
        /// Holds the last BaseEdit that opened the popup; if a later sender is not a BaseEdit, this
        /// previous one is kept.
        /// </summary>
        public BaseEdit editor;
		private ButtonPredefines _Button = ButtonPredefines.Combo;
		
		public RepositoryItemValueEditor() : base()
		{
			// Replaces the default buttons with a single combo-style dropdown button.
			Buttons.Clear();
			Buttons.Add(new EditorButton(_Button));
			QueryPopUp += new System.ComponentModel.CancelEventHandler(QueryPopupHandler);
            QueryDisplayText += new QueryDisplayTextEventHandler(QueryDisplayTextHandler);
            QueryResultValue += new QueryResultValueEventHandler(QueryResultValueHandler);

            PopupContainerControl pcc = new PopupContainerControl();
            CloseOnLostFocus = true;
            // The popup closes when it loses focus but not on a click outside it.
            CloseOnOuterMouseClick = false;
            valueEditorControl = new DataPointValueEditorForm();
			valueEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			// The popup is sized from the form's designed size before the form is docked into it.
			pcc.Size = valueEditorControl.Size;
            pcc.Controls.Add(valueEditorControl);
			PopupControl = pcc; 
		}
               
        public void QueryResultValueHandler(Object Sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Besides returning the value, it writes the value straight into the sender editor.
            e.Value = this.valueEditorControl.EditValue;
            ((BaseEdit)Sender).EditValue = valueEditorControl.EditValue;
        }

        public void QueryDisplayTextHandler(Object Sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            string displayText = "";
            // Null values show as empty text.
            if (e.EditValue != null)
            {
                displayText = e.EditValue.ToString();
            }
            e.DisplayText = displayText;
        }

        public void QueryPopupHandler(Object ASender, System.ComponentModel.CancelEventArgs e)
        {
            if (ASender is BaseEdit)
            {
                editor = ASender as BaseEdit;
            }
            // The cast gives null when the editor is not a PopupContainerEdit.
            valueEditorControl.OwnerEdit = ((Object)editor as PopupContainerEdit);
            try
            {
               // If no editor has been recorded yet, or the form rejects the value, the exception
               // is logged and the popup is cancelled.
               valueEditorControl.EditValue = this.editor.EditValue;
               e.Cancel = false;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				this.valueEditorControl.Dispose();
			}
			base.Dispose(disposing);
		}
	}
} // namespace
