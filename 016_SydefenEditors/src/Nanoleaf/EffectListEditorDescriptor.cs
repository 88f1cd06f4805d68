/*
 * Edits an EffectList through a grid editor that has no typing and a single ellipsis button. The
 * button opens EffectListEditorForm modally. ButtonPressed serves the in-grid button and
 * InvokeEditorForm serves outside callers. Both hand the current list to the form and apply its
 * result only on DialogResult.OK. The in-grid path writes through GetEditValue, and
 * EditValueChanged then posts the editor. Dispose unhooks both handlers.
 */
using System;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Nanoleaf;

namespace Sydefen.Editors.Nanoleaf
{
    public class EffectListEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public EffectListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton ed = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text box disabled, the value can change only through the form.
            editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default buttons are removed so that the ellipsis is the only button.
            editor.Buttons.Clear();
            editor.Buttons.Add(ed);
            editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            this.Editor = editor;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            EffectList value = ((BaseEdit)sender).EditValue as EffectList;
            EffectListEditorForm frm = new EffectListEditorForm();
            ReadUcPosition(frm);
            frm.EditValue = value;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(((BaseEdit)sender), frm.EditValue); 
            }
            // The form position is written back whether the dialog ended with OK or not.
            WriteUcPosition(frm);
            frm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            EffectList value = PropertyValue as EffectList;
            EffectListEditorForm frm = new EffectListEditorForm();
            frm.EditValue = value;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Unlike ButtonPressed, this path neither reads nor writes the form position.
                SetEditValue(frm.EditValue);
            }
            frm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If EditorContainer is not a VGridControl, grid is null. The exception thrown on
                // the next line is caught below and logged as an error.
                VGridControl grid = EditorContainer as VGridControl;
                // With an in-place editor open, the value goes into that editor, which raises
                // EditValueChanged and posts it. Otherwise it is written straight into the focused
                // row and record.
                if (grid.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting needs both a container and ImmediateChange. Without them the value stays
                // in the editor until the grid commits it.
                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Unsubscribing with a new delegate instance works because delegates compare equal by
            // target and method. Both handlers were attached to this same Editor object in
            // Initialize.
            if ((Editor as RepositoryItemButtonEdit) != null)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
