/*
 * Edits a data point value through a drop-down popup that hosts a DataPointValueEditorForm.
 * Initialize builds a popup container repository item and wires two events. Opening the popup
 * creates the form on first use and loads the current value into it. Closing reads the form's
 * value back, marks the editor modified and posts it to the container at once. Dispose detaches
 * both handlers and frees the popup, the repository item and the form.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Editors.DataPoint;

namespace Sydefen.Editors
{
	public class EditorDescriptorDataPoint: EditorDescriptor
	{
		private RepositoryItemPopupContainerEdit ne = null;
		private DataPointValueEditorForm valueEditorControl;
		public BaseEdit editor;

		private PopupContainerControl popupControl;
		protected override void Initialize (System.Type AType, object value, object data)
		{
			base.Initialize (AType, value, data);
			ImmediateChange = true;
			ne = new RepositoryItemPopupContainerEdit();
			ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
			ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

			popupControl = new PopupContainerControl();
			ne.CloseOnLostFocus = true;
			ne.CloseOnOuterMouseClick = false;
			ne.PopupControl = popupControl;
			ne.ValidateOnEnterKey = true;

			Editor = ne;
		}
        
		private void ne_QueryPopUp(object sender, CancelEventArgs e)
		{
			if (valueEditorControl == null)
			{
				valueEditorControl = new DataPointValueEditorForm();
				valueEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
				popupControl.Size = valueEditorControl.Size;
				popupControl.Controls.Add(valueEditorControl);
			}
			// OwnerEdit and EditValue are refreshed on every opening, so the reused form always
			// works on the editor that opened it.
			valueEditorControl.OwnerEdit = sender as PopupContainerEdit;
			valueEditorControl.EditValue = ((BaseEdit)sender).EditValue;
			e.Cancel = false;
		}

		private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
		{
			object v = valueEditorControl.EditValue;
			if(v is DataPointValue)
			{
				// A raw DataPointValue is wrapped in a DataPointDataEdit with all types allowed.
				// Any other value passes through unchanged.
				v = new DataPointDataEdit(v as DataPointValue);
				(v as DataPointDataEdit).AllowAllTypes();
			}
			e.Value = v;

			((BaseEdit)sender).EditValue = v;
			((BaseEdit)sender).IsModified = true;
			// ImmediateChange is set true in Initialize, so the new value is posted as soon as the
			// result is queried. A failure while posting is only logged as a warning and does not
			// propagate out of the event.
			try
			{
				if (EditorContainer != null)
				{
					if (ImmediateChange)
					{
						PostEditor(EditorContainer);
					}
				}
			}
			catch (Exception ex)
			{
				Definitions.SimpleTrace.Warning(ex.ToString());
			}
		}

		public override void Dispose ()
		{
			if (ne != null)
			{
				ne.QueryPopUp -= new CancelEventHandler(ne_QueryPopUp);
				ne.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);

				if (ne.PopupControl != null)
				{
					ne.PopupControl.Controls.Remove(valueEditorControl);
					popupControl.Dispose();
					popupControl = null;
					ne.Dispose();
					ne = null;
				}

				if (valueEditorControl != null) 
				{
					valueEditorControl.Dispose();
					valueEditorControl = null;
				}
			}
			base.Dispose ();
		}
	}
}
