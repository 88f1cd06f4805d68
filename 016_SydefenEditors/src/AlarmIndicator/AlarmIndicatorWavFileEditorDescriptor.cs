/*
 * Supplies the vertical-grid editor for a WAV file path stored as a string: the cell shows a
 * read-only button edit, and its ellipsis button opens a standard OpenFileDialog. Initialize
 * creates the repository item and hooks ButtonPressed and EditValueChanged. ButtonPressed
 * preselects the current file if there is one and, only when the dialog returns OK, passes the
 * chosen full path to SetEditValue. SetEditValue stores the path either through the active
 * in-place editor or into the focused grid cell. Because ImmediateChange is set, EditValueChanged
 * posts each new value to the container at once, and Dispose removes both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.EditorDescriptorHelper;
using System;
using System.IO;
using System.Windows.Forms;

namespace Sydefen.Editors.AlarmIndicator
{
    /// <summary>
    ///Hiermit wird in VG_Edit dargestellt.
    ///Der Editor soll einfach nur aufzurufen! Jeder Aufruf muss als unterschiedlich bestrachtet werden.
    /// </summary>
    public class AlarmIndicatorWavFileEditorDescriptor : EditorDescriptor
    {
        /// <inheritdoc />
        public AlarmIndicatorWavFileEditorDescriptor() { }

        /// <see cref="SimpleEditorDescriptor.Initialize" />
        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged checks this flag, so true makes every path change reach the grid as
            // soon as it is set.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled, so a path can only be entered by picking a file in the dialog.
            buttonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first leaves the ellipsis as the one and only button.
            buttonEdit.Buttons.Clear();
            buttonEdit.Buttons.Add(eb);
            buttonEdit.ButtonClick += ButtonPressed;
            Editor = buttonEdit;
            Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Show File Editor
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A null or non-string value leaves filePath null, and the dialog then opens without a
            // preselected file.
            String filePath = (sender as BaseEdit).EditValue as String;
            OpenFileDialog fileEditor = new OpenFileDialog();
            if (!String.IsNullOrEmpty(filePath))
            {
                // The stored full path is split so that the dialog starts in the file's folder
                // with its name filled in. For example, C:\Sounds\alarm.wav gives the name
                // alarm.wav and the folder C:\Sounds.
                FileInfo fileInfo = new FileInfo(filePath);
                fileEditor.FileName = fileInfo.Name;
                fileEditor.InitialDirectory = fileInfo.DirectoryName;
            }
            // The filter has two entries, WAV files first and then all files, so *.wav is the
            // default view.
            fileEditor.Filter = "wav|*.wav|All Files|*.*";

            if (fileEditor.ShowDialog() == DialogResult.OK)
            {
                // FileName holds the full path of the selected file, and that full path is what
                // gets stored. It is stored only on OK, so cancelling keeps the old path.
                SetEditValue(sender as BaseEdit, fileEditor.FileName);

            }
            // The dialog is disposed whether or not a file was chosen, and a full garbage
            // collection follows.
            fileEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>Set Edit Value</summary>
        /// <param name="sender">Sender</param>
        /// <param name="value">Edit value</param>
        private void SetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                VGridControl vgc = EditorContainer as VGridControl;
                // An open in-place editor takes the path through its EditValue, which raises
                // EditValueChanged and so posts the change. Otherwise the focused row and record
                // are written directly.
                if (vgc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only traced, so a failed write leaves the cell unchanged.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Change Value
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <see cref="IDisposable" />
        public override void Dispose()
        {
            // The handlers are removed only when Editor is still the button edit created in
            // Initialize.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
