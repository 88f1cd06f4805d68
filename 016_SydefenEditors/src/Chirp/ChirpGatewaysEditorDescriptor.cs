/*
 * Provides a vertical-grid cell editor for a ChirpGatewayList, where an ellipsis button opens a
 * modal list editor form and only an OK result is written back. Initialize builds the button
 * repository item and attaches its click and value-changed handlers. ButtonPressed and
 * InvokeEditorForm both show the form but apply the result through different paths. Value changes
 * are posted to the container straight away, and Dispose detaches the handlers again.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;

namespace Sydefen.Editors.Chirp
{
	public class ChirpGatewaysEditorDescriptor : EditorDescriptor
	{
		public ChirpGatewaysEditorDescriptor()
		{
		}
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			ImmediateChange = true; //wichtig damit ein Editor_Changed gefeuert wird
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit btn = new RepositoryItemButtonEdit();
			EditorButton btnEllipse = new EditorButton(ButtonPredefines.Ellipsis);
			// Typing is disabled, so the value can only change through the dialog.
			btn.TextEditStyle = TextEditStyles.DisableTextEditor;
			// The default buttons are removed so the ellipsis is the only button.
			btn.Buttons.Clear();
			btn.Buttons.Add(btnEllipse);
			btn.ButtonClick += ButtonPressed;
			Editor = btn;
			Editor.EditValueChanged += EditValueChanged;
		}
		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			ChirpGatewayList chirpGateways = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as ChirpGatewayList;
			ChirpGatewayListEditorForm form = new ChirpGatewayListEditorForm();
			ReadUcPosition(form);

			form.EditValue = chirpGateways;
			if (form.ShowDialog() == DialogResult.OK)
			{
				// A cancelled dialog leaves the cell value untouched.
				GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, form.EditValue);
			}
			WriteUcPosition(form);
			form.Dispose();
			// for the dispose of the FCU
			System.GC.Collect(System.GC.MaxGeneration);
		}
		public override void InvokeEditorForm(object PropertyValue)
		{
			ChirpGatewayList chirpGateways = PropertyValue as ChirpGatewayList;
			ChirpGatewayListEditorForm form = new ChirpGatewayListEditorForm();
			form.EditValue = chirpGateways;
			if (form.ShowDialog() == DialogResult.OK)
			{
				// No editor control is available here, so the result goes through SetEditValue
				// instead of GetEditValue.
				SetEditValue(form.EditValue);
			}
			form.Dispose();
			// for the dispose of the FCU
			System.GC.Collect(System.GC.MaxGeneration);
		}
		private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
		{
			try
			{
				VGridControl VGCtrl = EditorContainer as VGridControl;
				// With an open editor the value is set on it directly; otherwise the focused row
				// and record of the grid receive it. Any exception is only traced.
				if (VGCtrl.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					VGCtrl.SetCellValue(VGCtrl.FocusedRow, VGCtrl.FocusedRecord, value);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}
		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Posting happens only when a container exists and ImmediateChange is set, which
				// Initialize always does; failures are logged as warnings.
				if (EditorContainer != null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception ex) { SimpleTrace.Warning(ex.ToString()); }
		}
		public override void Dispose()
		{
			// Handlers were attached only to the button-edit item built in Initialize, so only
			// that type is unhooked.
			if(Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
	}
}
