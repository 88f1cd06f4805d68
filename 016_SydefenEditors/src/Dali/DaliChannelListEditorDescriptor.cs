/*
 * Supplies a grid editor for DaliChannelList values. Initialize builds a button edit that shows
 * only an ellipsis button, and pressing it opens a dialog on the current value. A confirmed result
 * goes back through the active in-place editor or straight into the focused cell, and each value
 * change is posted to the container at once. InvokeEditorForm opens the same dialog without the
 * grid, and Dispose detaches the handlers Initialize attached.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;


namespace Sydefen.Editors.Dali
{
	public class DaliChannelListEditorDescriptor : EditorDescriptor
	{
		public DaliChannelListEditorDescriptor() : base()
		{
		}

		protected override void Initialize(Type AType, object value, object AData)
		{   
			base.Initialize(AType, value, AData);
			ImmediateChange = true;
			CreateMultipleTimes = true;
			RepositoryItemButtonEdit RI = new RepositoryItemButtonEdit();
			EditorButton B = new EditorButton(ButtonPredefines.Ellipsis);
			// With the text box hidden and the default buttons cleared, the ellipsis button is the
			// one way to change the value.
			RI.TextEditStyle = TextEditStyles.HideTextEditor;
			RI.Buttons.Clear();
			RI.Buttons.Add(B);
			RI.ButtonClick += ButtonPressed;
			Editor = RI;
			Editor.EditValueChanged += EditValueChanged;
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			DaliChannelList V = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as DaliChannelList;
			DaliChannelListEditorForm EditorForm = new DaliChannelListEditorForm();
			ReadUcPosition(EditorForm);
			EditorForm.EditValue = V;
			if (EditorForm.ShowDialog() == DialogResult.OK)
			{
				// The new value is written only on OK, so a cancelled dialog leaves the cell
				// unchanged.
				SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, EditorForm.EditValue);
			}
			// The form position is saved after the dialog closes, whether it was confirmed or
			// cancelled.
			WriteUcPosition(EditorForm);
			EditorForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void SetEditValue(BaseEdit sender, object value)
		{
			try
			{
				// If the container is not a VGridControl, the exception that follows lands in the
				// catch below and is only logged.
				var VGrid = EditorContainer as VGridControl;
				if (VGrid.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					// With no in-place editor open, the value is written directly into the focused
					// row and record.
					VGrid.SetCellValue(VGrid.FocusedRow, VGrid.FocusedRecord, value);
				}
			}
			catch (Exception E)
			{
				SimpleTrace.Error(E.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if ((EditorContainer != null) && ImmediateChange)
				{
					// Dynamic dispatch resolves PostEditor at runtime on whatever container type
					// is set, and a failure is logged as a warning.
					dynamic EContainer = EditorContainer;
					EContainer.PostEditor();
				}
			}
			catch (Exception E)
			{
				SimpleTrace.Warning(E.ToString());
			}

		}

		public override void InvokeEditorForm(object PropertyValue)
		{
			DaliChannelList V = PropertyValue as DaliChannelList;
			DaliChannelListEditorForm EditorForm = new DaliChannelListEditorForm();
			EditorForm.EditValue = V;
			if (EditorForm.ShowDialog() == DialogResult.OK)
			{
				// Unlike ButtonPressed, this path neither reads nor saves the form position, and
				// it writes the value through the base class.
				base.SetEditValue(EditorForm.EditValue);
			}
			EditorForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		public override void Dispose()
		{
			// Handlers are removed only while Editor is still a button edit like the one
			// Initialize created.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				Editor.EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
	}
}
