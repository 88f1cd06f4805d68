/*
 * Edits an alarm-sender channel list in a vertical grid cell through a modal dialog opened by an
 * ellipsis button. Initialize builds the button editor and hooks its click and value-change
 * events. ButtonPressed shows EspaMasterChannelEditorForm and, on OK, GetEditValue writes the
 * result into the active editor or the focused cell; EditValueChanged then posts it to the grid.
 * InvokeEditorForm opens the same dialog without a grid cell, and Dispose unhooks both handlers.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Espa444;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorChannelsAlarmSender : EditorDescriptor
	{
		public EditorDescriptorChannelsAlarmSender() : base() { }

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			this.ImmediateChange = true;
			this.CreateMultipleTimes = true;
			RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
			EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
			// With the text box hidden, the ellipsis button is the only way to change the value.
			edit.TextEditStyle = TextEditStyles.HideTextEditor;
			edit.Buttons.Clear();
			edit.Buttons.Add(button);
			edit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
			this.Editor = edit;
			this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// The cast yields null when the cell holds another type, and the dialog then starts
			// from null.
			EspaAlarmSenderChannelList value = ((BaseEdit)sender).EditValue as EspaAlarmSenderChannelList;
			EspaMasterChannelEditorForm dialogForm = new EspaMasterChannelEditorForm();
			// The dialog position is restored before it is shown and saved afterwards, whether it
			// was confirmed or cancelled.
			this.ReadUcPosition(dialogForm);
			dialogForm.EditValue = value;
			if (dialogForm.ShowDialog() == DialogResult.OK)
				this.GetEditValue((BaseEdit)sender, dialogForm.EditValue);
			this.WriteUcPosition(dialogForm);
			dialogForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl grid = this.EditorContainer as VGridControl;
				// With an open editor, the value goes through it and raises EditValueChanged.
				// Without one, the value is written straight into the focused row and record.
				if (grid.ActiveEditor != null)
					sender.EditValue = value;
				else
					grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
			}
			catch(Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Posting at once commits the dialog result to the grid rather than leaving it in
				// the editor.
				if ((this.EditorContainer != null) && this.ImmediateChange)
					this.EditorContainer.PostEditor();
			}
			catch(Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}

		public override void InvokeEditorForm(object PropertyValue)
		{
			EspaAlarmSenderChannelList value = PropertyValue as EspaAlarmSenderChannelList;
			EspaMasterChannelEditorForm dialogForm = new EspaMasterChannelEditorForm();
			dialogForm.EditValue = value;
			if (dialogForm.ShowDialog() == DialogResult.OK)
				this.SetEditValue(dialogForm.EditValue);
			dialogForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}
		public override void Dispose()
		{
			// Removing a new delegate detaches the one added in Initialize, because delegates for
			// the same instance and method compare equal.
			if (Editor is RepositoryItemButtonEdit)
			{
				((Editor as RepositoryItemButtonEdit) as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				((Editor as RepositoryItemButtonEdit) as RepositoryItem).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
	}
}
