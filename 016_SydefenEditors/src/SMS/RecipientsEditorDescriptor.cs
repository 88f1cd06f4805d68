/*
 * Supplies a property-grid editor for a recipient list that shows only an ellipsis button and
 * edits the list in a modal recipients form. Initialize builds the button editor and hooks its
 * click and value-change handlers. An accepted dialog result goes back through SetEditValue, and a
 * value change is posted to the container when ImmediateChange is set. Dispose unhooks both
 * handlers before base cleanup.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.SMS;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;

namespace Sydefen.Editors.SMS
{
	public class RecipientsEditorDescriptor : EditorDescriptor
	{
		public RecipientsEditorDescriptor() : base() 
		{
		}


		protected override void Initialize(Type AType, Object value, Object AData)
		{
			base.Initialize(AType, value, AData);
			
			ImmediateChange = true;
			CreateMultipleTimes = true;
			
			RepositoryItemButtonEdit lItem = new RepositoryItemButtonEdit();
			EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);

			// Hiding the text box means the list can be changed only through the dialog.
			lItem.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			lItem.Buttons.Clear();
			lItem.Buttons.Add(lButton);
			lItem.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

			Editor = lItem;

			Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
		{
			RecipientList lRecipients = ((BaseEdit)sender).EditValue as RecipientList;
			RecipientsForm lEditor = new RecipientsForm();
			
			// The form's position is restored before showing and saved after closing, whether or
			// not the dialog was accepted.
			base.ReadUcPosition(lEditor);
			lEditor.EditValue = lRecipients;
			if (lEditor.ShowDialog() == DialogResult.OK)
			{
				SetEditValue((BaseEdit)sender, lEditor.EditValue);
			}
			base.WriteUcPosition(lEditor);
			lEditor.Dispose();

			GC.Collect(GC.MaxGeneration);			
		}

		private void SetEditValue(BaseEdit sender, Object value)
		{
			try
			{
				VGridControl lVGridControl = EditorContainer as VGridControl;
				// With an in-place editor open, the value goes through the editor so
				// EditValueChanged can post it; otherwise it is written straight into the focused
				// row and record.
				if (lVGridControl.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					lVGridControl.SetCellValue(lVGridControl.FocusedRow, lVGridControl.FocusedRecord, value);
				}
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
				if (EditorContainer != null)
				{
					if (ImmediateChange)
					{
						EditorContainer.PostEditor();
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}


		public override void Dispose()
		{
			// Removes the handlers Initialize attached, so the repository item stops calling this
			// descriptor.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
	}
}
