/*
 * Shows an FTP connection value as a grid cell that cannot be typed into and has an ellipsis
 * button that opens ServerEditorDialogForm. Initialize attaches the button and change handlers.
 * ButtonPressed runs the dialog and passes an accepted result to SetEditValue. EditValueChanged
 * then posts the new value to the container. Dispose detaches the handlers that Initialize
 * attached.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.UI;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Editors.Smtp;

namespace Sydefen.Editors.Ftp
{
	public class FtpConnectionEndpointEditorDescriptor : EditorDescriptor
	{
		protected override void Initialize(Type AType, Object value, Object AData)
		{
			base.Initialize(AType, value, AData);
			
			ImmediateChange = true;

			RepositoryItemButtonEdit ri = new RepositoryItemButtonEdit();
			{
				ri = new RepositoryItemButtonEdit();
				EditorButton b = new EditorButton(ButtonPredefines.Elipsis);
				// Typing is disabled, so the value changes only through the dialog.
				ri.TextEditStyle = TextEditStyles.DisableTextEditor;
				ri.Buttons.Clear();
				ri.Buttons.Add(b);
				ri.ButtonClick += ButtonPressed;
			}
			Editor = ri;
			Editor.EditValueChanged += EditValueChanged;
		}

		private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			FolderWatchFtpConnection mEmailAddress = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as FolderWatchFtpConnection;

			ServerEditorDialogForm dialog = new ServerEditorDialogForm();
			ReadUcPosition(dialog);
			dialog.EditValue = mEmailAddress;
			// Only OK writes back; on Cancel the cell keeps its old value, while the position is
			// still written afterwards.
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, dialog.EditValue);
			}
			WriteUcPosition(dialog);
			dialog.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
		{
			try
			{
				VGridControl vg = EditorContainer as VGridControl;
				// While an in-place editor is open, the value goes into that editor and
				// EditValueChanged posts it; otherwise it is written straight into the grid's
				// focused row and record.
				if (vg.ActiveEditor != null)
					sender.EditValue = value;
				else
					vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);

			}
			catch(Exception ex)
			{
				// Any exception here is logged and the cell keeps its old value, including when
				// EditorContainer is not a VGridControl and vg is null.
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if ((EditorContainer != null) && (ImmediateChange == true))
					EditorContainer.PostEditor();
			}
			catch(Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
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
