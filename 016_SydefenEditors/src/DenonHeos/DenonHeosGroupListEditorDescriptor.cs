/*
 * Grid cell editor for a DenonHeosGroupList that shows only a close-style button, which opens a
 * modal editing form. Initialize builds the repository item and hooks its click and value-change
 * handlers. When the form returns OK, its value is written back into the cell. Value changes are
 * posted to the container while ImmediateChange is set, and Dispose unhooks both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.DenonHeos;
using System;

namespace Sydefen.Editors.DenonHeos
{
	public class DenonHeosGroupListEditorDescriptor : EditorDescriptor
	{
		public DenonHeosGroupListEditorDescriptor() { }

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			var ce = new RepositoryItemButtonEdit();
			var bc = new EditorButton(ButtonPredefines.Close);
			// Hiding the text box leaves the cell showing just the button.
			ce.TextEditStyle = TextEditStyles.HideTextEditor;
			// The default buttons are removed so that the close button is the only one.
			ce.Buttons.Clear();
			ce.Buttons.Add(bc);
			ce.ButtonClick += ButtonPressed;
			Editor = ce;
			Editor.EditValueChanged += EditValueChanged;
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// Anything other than a DenonHeosGroupList becomes null and is handed to the form as
			// null.
			var groups = ((BaseEdit)sender).EditValue as DenonHeosGroupList;
			var callForm = new DenonHeosGroupsListEditorForm();
			ReadUcPosition(callForm);
			callForm.EditValue = groups;
			if (callForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				GetEditValue(sender as BaseEdit, callForm.EditValue);

			// The form position is saved and the form is disposed whether or not the dialog was
			// accepted.
			WriteUcPosition(callForm);
			callForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				var grid = EditorContainer as VGridControl;
				// An open in-place editor takes the value directly. Otherwise it is written to the
				// focused row and record. Any exception is only traced.
				if (grid.ActiveEditor != null)
					sender.EditValue = value;
				else
					grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (EditorContainer != null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}

		public override void Dispose()
		{
			// Both handlers are removed only when Editor is still a RepositoryItemButtonEdit.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}

			base.Dispose();
		}
	}
}
