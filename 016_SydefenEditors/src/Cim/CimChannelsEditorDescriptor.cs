/*
 * Supplies a property-grid editor for CimChannelList values: a button edit with its text box
 * disabled and a single ellipsis button that opens a modal CimChannelsEditorForm. Inside the grid,
 * a confirmed dialog result is written either into the active editor or straight into the focused
 * cell, and each edit-value change is posted back to the container at once. InvokeEditorForm shows
 * the same dialog without a grid and hands the result to SetEditValue. Dispose detaches both
 * handlers attached in Initialize.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.Definitions;
using Sydefen.Definitions.Cim;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.Cim
{ 
    public class CimChannelsEditorDescriptor : EditorDescriptor
    {
        public CimChannelsEditorDescriptor() : base()
        {
        }

        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            var editor = new RepositoryItemButtonEdit();

            var btns = new EditorButton(ButtonPredefines.Ellipsis);
            editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first leaves the ellipsis as the only button.
            editor.Buttons.Clear();
            editor.Buttons.Add(btns);
            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = editor;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value that is not a CimChannelList reaches the dialog as null.
            var cim = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as CimChannelList;

            var cimEditor = new CimChannelsEditorForm();
            // The position is read before the dialog opens and written back after it closes,
            // whatever the result.
            ReadUcPosition(cimEditor);
            cimEditor.EditValue = cim;

            if (cimEditor.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, cimEditor.EditValue);
            }

            WriteUcPosition(cimEditor);
            cimEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            var cim = PropertyValue as CimChannelList;

            var cimEditor = new CimChannelsEditorForm();
            cimEditor.EditValue = cim;

            if (cimEditor.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(cimEditor.EditValue);
            }

            cimEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                var grid = EditorContainer as VGridControl;

                // With an in-place editor open, the value goes through that editor; otherwise the
                // focused row and record cell is set directly.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so the confirmed dialog value is then lost.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Initialize sets ImmediateChange, so every change is posted once a container
                // exists.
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


        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
