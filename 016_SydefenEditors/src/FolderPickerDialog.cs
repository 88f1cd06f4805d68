/*
 * Supplies a DevExpress button edit whose ellipsis button opens a Windows folder browser and
 * writes the chosen path into the hosting container's editor. Initialize builds the repository
 * item and hooks its handlers. ButtonPressed shows the dialog and hands the path to SetVal, which
 * commits it through EditorContainer. Dispose unhooks the EditValueChanged handler before calling
 * the base.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors
{
    public class FolderPickerDialog : Sydefen.Definitions.EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            ImmediateChange = false;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rs = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // Clearing first removes the button the item starts with, so the ellipsis is the only
            // button shown.
            rs.Buttons.Clear();
            rs.Buttons.Add(eb);
            rs.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = rs;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            if (EditorContainer != null)
            {
                
            }
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using(System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Cancelling the dialog leaves the current value unchanged.
                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetVal((DevExpress.XtraEditors.BaseEdit)sender, fbd.SelectedPath);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Der FileName wird in das Editfeld geschrieben
        /// </summary>
        /// <param name="editor">editor</param>
        /// <param name="fileName">fileName</param>
        private void SetVal(DevExpress.XtraEditors.BaseEdit editor, string fileName)
        {
            // Without a container, the selected path is discarded.
            if (EditorContainer != null)
            {
                // ShowEditor opens the editor so ActiveEditor is set; PostEditor then commits the
                // new value.
                EditorContainer.ShowEditor();
                EditorContainer.ActiveEditor.EditValue = fileName;
                EditorContainer.PostEditor();
            }
        }


        public override void Dispose()
        {
            if (Editor != null)
            {
                // A new delegate still unsubscribes because delegates compare equal by target and
                // method.
                Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
