/*
 * Lets a property grid edit an OCPPProxyConfigList through a modal dialog. Initialize builds a
 * read-only button editor whose ellipsis button opens ProxyConfigListEditorForm. A confirmed
 * result goes into the grid's active editor or its focused cell, and the resulting value change
 * posts the editor at once. InvokeEditorForm opens the same dialog outside the grid and passes the
 * result to SetEditValue. Dispose detaches both handlers that Initialize attaches.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
	public class ProxyConfigEditorDescriptor : EditorDescriptor
	{
		public ProxyConfigEditorDescriptor()
		{
		}

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Ellipsis);
			// Typing is blocked, so the value can change only through the dialog.
			editor.TextEditStyle = TextEditStyles.DisableTextEditor;
			editor.Buttons.Clear();
			editor.Buttons.Add(button);

			// Dispose unsubscribes this handler and the EditValueChanged handler, so both must
			// stay in step with it.
			editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
			
			Editor = editor;
            Editor.EditValueChanged += EditValueChanged;
		}

		private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			OCPPProxyConfigList lst = (sender as BaseEdit).EditValue as OCPPProxyConfigList;
			ProxyConfigListEditorForm diag = new ProxyConfigListEditorForm();
			ReadUcPosition(diag);
			diag.EditValue = lst;
			// Cancelling leaves the current value untouched.
			if (diag.ShowDialog() == DialogResult.OK)
			{
				GetEditValue(sender as BaseEdit, diag.EditValue);
			}
			WriteUcPosition(diag);
			diag.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		public override void InvokeEditorForm(object PropertyValue)
		{
			OCPPProxyConfigList lst = PropertyValue as OCPPProxyConfigList;
			ProxyConfigListEditorForm diag = new ProxyConfigListEditorForm();
			diag.EditValue = lst;
			if (diag.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(diag.EditValue);
			}
			diag.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl ctrl = EditorContainer as VGridControl;
				// An open in-place editor takes the value directly; otherwise it is written into
				// the focused row and record's cell.
				if (ctrl.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
					ctrl.SetCellValue(ctrl.FocusedRow, ctrl.FocusedRecord, value);
			}
			catch (Exception exc)
			{
				// Any failure, including a container that is not a VGridControl, is logged rather
				// than rethrown.
				SimpleTrace.Error(exc.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Posting commits the new value to the grid as soon as it changes instead of when
				// the editor loses focus.
				if (EditorContainer != null && ImmediateChange)
					EditorContainer.PostEditor();
			}
			catch (Exception exc)
			{
				SimpleTrace.Warning(exc.ToString());
			}
		}

		public override void Dispose()
		{
			if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
			{
				(Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                Editor.EditValueChanged -= EditValueChanged;
            }

			base.Dispose();
		}
	}
}
