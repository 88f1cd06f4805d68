/*
 * Grid cell editor for the path of a .sankey template file: a button edit with typing disabled and
 * one Plus button that opens an OpenFileDialog. Initialize builds the repository item and hooks
 * ButtonPressed and EditValueChanged, and Dispose unhooks both. A chosen path goes through
 * SetEditValue into the open in-place editor or straight into the focused grid cell.
 * EditValueChanged then posts the editor at once while ImmediateChange is set.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using System;
using System.IO;
using System.Windows.Forms;

namespace Sydefen.Editors.eSankey
{
    public class eSankeyDiagrammTemplateEditorDescriptor : EditorDescriptor
    {
        public eSankeyDiagrammTemplateEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit ro = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Plus);
            ro.TextEditStyle = TextEditStyles.DisableTextEditor;
            ro.Buttons.Clear();
            ro.Buttons.Add(eb);
            ro.ButtonClick += ButtonPressed;
            Editor = ro;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A non-string cell value turns into null here, so the dialog opens with no preset
            // file.
            string value = (sender as BaseEdit).EditValue as string;
            OpenFileDialog Od = new OpenFileDialog();
            // An existing path preselects its file name and folder in the dialog.
            if (!string.IsNullOrEmpty(value))
            {
                FileInfo fi = new FileInfo(value);

                Od.FileName = fi.Name;
                Od.InitialDirectory = fi.DirectoryName;
            }
            // Filter entries come in name and pattern pairs: .sankey files first, then all files.
            Od.Filter = "sankey|*.sankey|All Files|*.*";
            // On cancel the cell keeps its previous path.
            if (Od.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(sender as BaseEdit, Od.FileName);
            }
            Od.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// With an editor open, setting its EditValue raises EditValueChanged, which posts it;
        /// otherwise the path is written to the focused row and record. Any exception, including a
        /// null grid when the container is not a VGridControl, is logged and swallowed.
        /// </summary>
        void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = EditorContainer as VGridControl;
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing is posted without a container or with ImmediateChange off; failures are
                // only logged as warnings.
                if (EditorContainer != null && ImmediateChange)
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception x)
            {
                SimpleTrace.Warning(x.ToString());
            }
        }

        public override void Dispose()
        {
            // Removes both handlers added in Initialize from the repository item before the base
            // cleanup.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
