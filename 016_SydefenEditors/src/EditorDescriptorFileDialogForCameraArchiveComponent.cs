/*
 * Provides a property editor that edits a file path. When the descriptor data is file-dialog data,
 * the editor gets an ellipsis button that opens a save or open dialog; otherwise it is a plain
 * text box. A chosen file name goes from the dialog through SetVal into the container's active
 * editor and is then posted. The constructor loads three message texts from the shared editor
 * resources for each instance. Dispose detaches the value-changed handler that Initialize
 * attaches.
 */
using Sydefen.Editors.Data;
using Sydefen.Resources;
using Sydefen.Utils;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using System.Resources;

namespace Sydefen.Editors
{
	public class EditorDescriptorFileDialogForCameraArchiveComponent : EditorDescriptor
	{
		#region String-Ressourcen

		private string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden = "Sie haben einen absoluten Pfad angegeben, soll die Datei ins Projektverzeichnis kopiert werden?";
		private string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben = "Es wurde ein absoluter Pfad angegeben";
		private string MSG_FILE_ALREADY_EXISTS_OVERWRITE = "Die Datei: '{0}' ist schon vorhanden soll sie überschrieben werden?";

		#endregion

		public EditorDescriptorFileDialogForCameraArchiveComponent() : base()
		{
			// Initialisieren von Resource-Objekten und ResourceManager
			InitStrings();
		}

		/// <summary>
		/// Runs once per instance from the constructor. Each field's German literal is the starting
		/// value passed by ref to the helper.
		/// </summary>
		private void InitStrings()
		{
            // ResourceManager aus der entsprechenden Ressourcendatei bestimmen lassen
            ResourceManager resourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

			// Referenz auf Resource-Objekte an den Helper übergeben, diese setzen dann den Inhalt
			ResXHelper.GetString(resourceManager,
								 "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden",
								 ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden);
			ResXHelper.GetString(resourceManager,
								 "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben",
								 ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben);
			ResXHelper.GetString(resourceManager,
								 "MSG_FILE_ALREADY_EXISTS_OVERWRITE",
								 ref MSG_FILE_ALREADY_EXISTS_OVERWRITE);
		}
		
		/// <summary>
		/// Erstellen eines Editors
		/// </summary>
        protected override void Initialize(Type AType, object value, object data)
        {
			// The base call comes first, so the flags and the Editor assigned below are the values
			// that hold when Initialize returns.
			base.Initialize(AType, value, data);
			ImmediateChange = false;
			CreateMultipleTimes = true;
			// Only file-dialog data gets the button. Any other data, including null, falls back to
			// a text editor with no dialog.
			if (data is EditorDescriptorFileDialogData)
			{
				RepositoryItemButtonEdit btnEdit = new RepositoryItemButtonEdit();
				EditorButton ectlBtn = new EditorButton(ButtonPredefines.Ellipsis);
				btnEdit.Buttons.Clear();
				btnEdit.Buttons.Add(ectlBtn);
				btnEdit.ButtonClick += ButtonPressed;
				Editor = btnEdit;
			}
			else
			{
				Editor = new RepositoryItemTextEdit();
			}
			// Both branches assign Editor, so it is non-null here. Dispose removes this same
			// subscription.
			Editor.EditValueChanged += EditValueChanged;
        }

		private void EditValueChanged(object sender, EventArgs e)
		{
			if (EditorContainer != null) { }
		}

		/// <summary>
		/// The path is written through the container: ShowEditor opens the cell editor, the value
		/// goes into ActiveEditor, and PostEditor commits it. With no container, the chosen path is
		/// discarded.
		/// </summary>
		private void SetVal(DevExpress.XtraEditors.BaseEdit editor, string fileName)
		{
			if (EditorContainer != null)
			{
				EditorContainer.ShowEditor();
				EditorContainer.ActiveEditor.EditValue = fileName;
				EditorContainer.PostEditor();
			}
		}

		/// <summary>
		/// Kopiert eine Datei in ein Projektverzeichnis
		/// </summary>
		/// <param name="FileCopyFrom">QuellVerzeichnis aus der kopiert wird</param>
		/// <param name="FileCopyTo">Zielverzeichnis nach dem hin kopiert wird oder auch übernommen wird.</param>
		private void CopyFile(string FileCopyFrom, string FileCopyTo)
		{
			try
			{
				// Asks before overwriting, and copies nothing on No. The message shows only the
				// file name: a target of C:\Proj\logo.png puts logo.png in place of {0}.
				if (System.IO.File.Exists(FileCopyTo))
				{
					// --> Ist die Datei schon vorhanden, dann nachfragen, ob überschrieben werden soll.
					string msg = MSG_FILE_ALREADY_EXISTS_OVERWRITE;
					msg = msg.Replace("{0}", System.IO.Path.GetFileName(FileCopyTo));
					if (MsgBoxes.YesNoQuestion(msg) == System.Windows.Forms.DialogResult.Yes)
					{
						System.IO.File.Copy(FileCopyFrom, FileCopyTo, true);
					}
				}
				else
				{
					// --> Wenn nicht vorhanden, dann wird die Datei kopiert
					System.IO.File.Copy(FileCopyFrom, FileCopyTo);
				}
			}
			catch (Exception Err)
			{
				// Any copy or IO failure ends here and is only shown to the user, so the caller
				// cannot tell whether the copy happened.
				MsgBoxes.Error(Err.Message);
			}
		}

		
		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			if (Data is EditorDescriptorFileDialogData)
			{
				EditorDescriptorFileDialogData filter = (EditorDescriptorFileDialogData)Data;
				SaveFileDialog sfd;
				// IsFileSave selects a save dialog, otherwise an open dialog. Both take title and
				// filter from the data, only OK passes the file name on, and the dialog is
				// disposed after either OK or cancel.
				if (filter.IsFileSave)
				{
					sfd = new SaveFileDialog();
					sfd.Title = filter.Title;
					sfd.Filter = filter.Filter;
					if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						SetVal((DevExpress.XtraEditors.BaseEdit)sender, sfd.FileName);
					}
					sfd.Dispose();
				}
				else
				{
					OpenFileDialog ofd = new OpenFileDialog();
					ofd.Title = filter.Title;
					ofd.Filter = filter.Filter;

					if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						SetVal((DevExpress.XtraEditors.BaseEdit)sender, ofd.FileName);
					}
					ofd.Dispose();
				}
			}
		}

        public override void Dispose()
        {
			if (Editor != null)
			{
				Editor.EditValueChanged -= EditValueChanged;
			}
            base.Dispose();
        }
    }
}
