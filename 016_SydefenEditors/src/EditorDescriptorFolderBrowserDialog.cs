/*
 * Provides a property editor for a folder path. Initialize installs a button editor with a single
 * ellipsis button, whatever data is passed. Clicking it opens a folder browser, and the selected
 * path is written straight into the clicked editor's value. Dispose detaches the value-changed
 * handler added in Initialize.
 */
using Sydefen.Editors.Data;
using Sydefen.Resources;
using Sydefen.Utils;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors
{
	public class EditorDescriptorFolderBrowserDialog : Sydefen.Definitions.EditorDescriptor
	{
        protected override void Initialize(Type AType, object value, object data)
        {
			base.Initialize(AType, value, data);
			ImmediateChange = false;
			CreateMultipleTimes = true;
			{
				RepositoryItemButtonEdit btnEdit = new RepositoryItemButtonEdit();
				EditorButton ectlBtn = new EditorButton(ButtonPredefines.Ellipsis);
				btnEdit.Buttons.Clear();
				btnEdit.Buttons.Add(ectlBtn);
				btnEdit.ButtonClick += ButtonPressed;
				Editor = btnEdit;
			}
			Editor.EditValueChanged += EditValueChanged;
        }

		private void EditValueChanged(object sender, EventArgs e)
		{
			if (EditorContainer != null) { }
		}

		
		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// The using block disposes the dialog on every exit. Cancelling leaves the editor
			// value unchanged.
			using (System.Windows.Forms.FolderBrowserDialog fbd = new FolderBrowserDialog())
			{
				fbd.ShowNewFolderButton = true;
				if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					((DevExpress.XtraEditors.BaseEdit)sender).EditValue = fbd.SelectedPath;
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
