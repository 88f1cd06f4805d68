/*
 * Supplies a grid editor for a PanasonicTvProperty value: a button edit whose only button is an
 * ellipsis and whose text box is disabled. Clicking the button opens a discovery dialog seeded
 * with the current value; on OK the result is written back to the grid, and each value change is
 * posted to the container at once. Dispose detaches both handlers that Initialize attaches.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.PanasonicTv;

namespace Sydefen.Editors.PanasonicTv
{
	public class PanasonicTvDiscoveryEditorDescriptor : EditorDescriptor
	{
		protected override void Initialize(System.Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			ImmediateChange = true;
			CreateMultipleTimes = true;
			var repositoryItemButtonEdit = new RepositoryItemButtonEdit();
			var editorButton = new EditorButton(ButtonPredefines.Ellipsis);
			// With typing disabled, the value changes through the dialog rather than by keyboard
			// input.
			repositoryItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
			repositoryItemButtonEdit.Buttons.Clear();
			repositoryItemButtonEdit.Buttons.Add(editorButton);
			repositoryItemButtonEdit.ButtonClick += ButtonPressed;
			Editor = repositoryItemButtonEdit;
			Editor.EditValueChanged += EditValueChanged;
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			try
			{
				// The as cast yields null when the value is not a PanasonicTvProperty, so the
				// dialog may receive null.
				PanasonicTvProperty panasonicTvProperty = ((BaseEdit)sender).EditValue as PanasonicTvProperty;
				var panasonicTvDiscoveryEditorForm = new PanasonicTvDiscoveryEditorForm();
				ReadUcPosition(panasonicTvDiscoveryEditorForm);
				panasonicTvDiscoveryEditorForm.EditValue = panasonicTvProperty;
				if (panasonicTvDiscoveryEditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					GetEditValue((BaseEdit)sender, value: panasonicTvDiscoveryEditorForm.EditValue);
				}
				// The dialog position is saved whether it was accepted or cancelled.
				WriteUcPosition(panasonicTvDiscoveryEditorForm);
				panasonicTvDiscoveryEditorForm.Dispose();
				GC.Collect(GC.MaxGeneration);
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Posting only happens once the editor sits in a container and ImmediateChange is
				// set.
				if (EditorContainer != null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception exception)
			{
				SimpleTrace.Warning(exception.ToString());
			}
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				var vGridControl = EditorContainer as VGridControl;
				// With no active in-place editor, the value goes straight into the focused row and
				// record; otherwise it is assigned to the open editor.
				if (vGridControl.ActiveEditor == null)
				{
					vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
				}
				else
				{
					sender.EditValue = value;
				}
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
			}
		}

		public override void Dispose()
		{
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}

			base.Dispose();
		}
	}
}
