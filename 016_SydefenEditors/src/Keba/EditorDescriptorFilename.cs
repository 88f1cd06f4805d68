using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;

namespace Sydefen.Editors.Keba
{
	/// <summary>
	/// Verwaltet einen Editor für filename
	/// </summary>
	public class EditorDescriptorFilename : EditorDescriptor
	{
		/// <summary>
		/// Editor for a file name: a read-only button edit whose ellipsis opens a save-file dialog.
		/// </summary>
		public EditorDescriptorFilename()
			: base()
		{
		}

		/// <summary>
		/// initialisiert den Editor
		/// </summary>
		/// <param name="value"></param>
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

			this.ImmediateChange = true;
			// The handlers are bound to this instance, so each row gets its own repository item.
			this.CreateMultipleTimes = true;

			RepositoryItemButtonEdit repEdit = new RepositoryItemButtonEdit();
			EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
			// The text is read-only; names can only be entered through the dialog.
			repEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
			repEdit.Buttons.Clear();
			repEdit.Buttons.Add(button);

			repEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

			this.Editor = (RepositoryItemButtonEdit)repEdit;
			this.Editor.EditValueChanged += new EventHandler(EditValueChanged);

		}

		/// <summary>
		/// Detaches the handlers added in Initialize so the repository item no longer refers to
		/// this descriptor.
		/// </summary>
		public override void Dispose()
		{
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
		#region "Private"

		/// <summary>
		/// Eventhandler für den EditorBtn.
		/// Öffnet die Dialogbox für die Eingabe des Dateinamens.
		/// </summary>
		private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
		{
			String filenameValue = ((BaseEdit)sender).EditValue as String;
			// An empty or non-string value falls back to "logfile.csv" as the suggested name.
			if (String.IsNullOrEmpty(filenameValue) == true)
			{
				filenameValue = "logfile.csv";
			}
			// SaveFileDialog allows a name that does not exist yet, so a new log file can be
			// chosen.
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = filenameValue;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Only OK writes back; Cancel keeps the previous name.
				SetEditValue((BaseEdit)sender, dlg.FileName);
			}
			dlg.Dispose();
			// alles was nun an Liste im Speicher ist aufräumen
			GC.Collect(GC.MaxGeneration);
		}

		/// <summary>
		/// Eintrag im Editorfeld
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="value"></param>
		private void SetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl parentControl = this.EditorContainer as VGridControl;
				// if the vgrid has an active editor, set the value in the editor
				if (parentControl.ActiveEditor != null)
				{
					// Writing to the open editor avoids the value being replaced when the grid
					// closes the editor.
					sender.EditValue = value;
				}
				else
				{
					// the editor is not active, call SetCellValue
					parentControl.SetCellValue(parentControl.FocusedRow,
						parentControl.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are only traced, so the user gets no error and the cell stays
				// unchanged.
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// abfangen des EditValueChanged Events und ggf. auslösen über EditorContainer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if ((this.EditorContainer != null) && (this.ImmediateChange))
				{
					// Commits right away so the new name reaches the bound object without leaving
					// the cell.
					this.EditorContainer.PostEditor();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}
		#endregion

	}// class
}// namespace
