/*
 * Provides a grid cell editor for DynamicSequenceCommandSimpleList values: a field that cannot be
 * typed into, whose ellipsis button opens DynamicSequenceEditorControl as a modal dialog.
 * GetEditValue pushes an accepted list either into the open editor, whose change event then posts
 * it to the container, or directly into the focused grid cell. The repository item is kept in a
 * field so that Dispose can detach, clear and dispose it.
 */
using DevExpress.XtraEditors.Controls;
using System;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Sequence
{
    public class DynamicSequenceCommandSimpleListEditorDescriptor : EditorDescriptor
    {
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ne;

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            EditorButton btnEdit = new EditorButton(ButtonPredefines.Ellipsis);
            ne = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ne.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ne.Buttons.Clear();
            ne.Buttons.Add(btnEdit);
            ne.ButtonClick += ButtonPressed;

            Editor = ne;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            if (EditorContainer != null)
            {
                EditorContainer.PostEditor();
            }
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The direct cast and the NumberOfOutputs read require the cell to hold a non-null
            // DynamicSequenceCommandSimpleList.
            DynamicSequenceCommandSimpleList data = (DynamicSequenceCommandSimpleList)((DevExpress.XtraEditors.BaseEdit)sender).EditValue;
            // The form is built from the list's output count, and the using block disposes it even
            // if the dialog throws.
            using (DynamicSequenceEditorControl frm = new DynamicSequenceEditorControl(data.NumberOfOutputs))
            {
                ReadUcPosition(frm);
                frm.CommandList = data;
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, frm.CommandList);
                }
                // This runs after the dialog closes on either result, pairing with ReadUcPosition
                // before it opened.
                WriteUcPosition(frm);
            }

            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl data = EditorContainer as VGridControl;
                // A null ActiveEditor means no in-place editor is open, so the focused cell is set
                // directly.
                if (data.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    data.SetCellValue(data.FocusedRow, data.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (ne != null)
            {
                ne.ButtonClick -= ButtonPressed;
                ne.EditValueChanged -= EditValueChanged;
                ne.Buttons.Clear();
                ne.Dispose();
                // Nulling the field makes a repeated Dispose skip this block.
                ne = null;
            }

            base.Dispose();
        }
    }
}
