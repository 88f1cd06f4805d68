/*
 * Supplies a grid editor for a log file name: a button edit whose ellipsis button opens a
 * save-file dialog. The chosen path is written into the active editor if one is open, or else
 * straight into the focused grid cell. Every value change is posted back to the container at once.
 * Initialize hooks up the handlers and Dispose unhooks them.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System.IO;
using System.Windows.Forms;

namespace Sydefen.Editors.FileLogger
{
    public class FileLoggerFilenameEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public FileLoggerFilenameEditorDescriptor()
        {
            ;
        }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Lets EditValueChanged post each new value to the container as soon as it changes.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit rep = new RepositoryItemButtonEdit();

            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text box hidden, only the ellipsis button shows, so the user picks the path
            // through the dialog.
            rep.TextEditStyle = TextEditStyles.HideTextEditor;
            rep.Buttons.Clear();
            rep.Buttons.Add(button);
            rep.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = rep;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string expfile = (sender as BaseEdit).EditValue as string;
            if (string.IsNullOrEmpty(expfile))
            {
                expfile = "logfile.csv";
            }
            SaveFileDialog openFileDialog = new SaveFileDialog();
            // An empty value falls back to a default name, and FileInfo resolves that relative
            // name against the current working directory, so the dialog opens there.
            FileInfo info = new FileInfo(expfile);
            openFileDialog.FileName = info.Name;
            openFileDialog.InitialDirectory = info.DirectoryName;
            openFileDialog.Filter = "CSV|*.csv|Text|*.txt|Logfile|*.log|All Files|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only OK writes the path back; Cancel leaves the value as it was.
                SetEditValue(sender as BaseEdit, openFileDialog.FileName);
            }
            openFileDialog.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = EditorContainer as VGridControl;
                // With an editor open, its EditValue is set; otherwise the value goes straight
                // into the focused row and record.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception x)
            {
                // Any failure, including a container that is not a VGridControl, is traced and the
                // value stays unchanged.
                Sydefen.Definitions.SimpleTrace.Error(x.ToString());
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
            catch (Exception x)
            {
                Sydefen.Definitions.SimpleTrace.Warning(x.ToString());
            }
        }

        public override void Dispose()
        {
            // Removes the same handlers Initialize added, so the repository item no longer calls
            // back into this descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
