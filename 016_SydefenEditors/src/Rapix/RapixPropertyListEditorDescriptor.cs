/*
 * Edits a RapixPropertyChannelList property in the grid through the modal
 * RapixPropertyListEditorForm. Initialize builds a button edit with no text box and a single
 * ellipsis button. ButtonPressed opens the dialog from that button, and on OK, GetEditValue stores
 * the result either in the active in-place editor or directly in the focused VGridControl cell.
 * EditValueChanged then posts the change to EditorContainer at once. InvokeEditorForm shows the
 * same dialog without an in-place editor and hands the result to SetEditValue, and Dispose
 * detaches both handlers.
 */
using System;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Rapix;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Rapix
{
    public class RapixPropertyListEditorDescriptor : EditorDescriptor
    {
        public RapixPropertyListEditorDescriptor() : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With ImmediateChange set, EditValueChanged posts every change to the container
            // instead of waiting for the editor to close.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit re = new RepositoryItemButtonEdit();
            EditorButton ebd = new EditorButton(ButtonPredefines.Ellipsis);
            re.TextEditStyle = TextEditStyles.HideTextEditor;
            // Clearing first makes the ellipsis the only button on the editor.
            re.Buttons.Clear();
            re.Buttons.Add(ebd);
            re.ButtonClick += ButtonPressed;
            Editor = re;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast yields null for any other value type, so the dialog then opens with no
            // list.
            RapixPropertyChannelList value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as RapixPropertyChannelList;
            RapixPropertyListEditorForm df = new RapixPropertyListEditorForm();
            ReadUcPosition(df);
            df.EditValue = value;
            // Cancel leaves the cell unchanged, but WriteUcPosition still runs after the dialog
            // either way.
            if (df.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, df.EditValue);
            }
            WriteUcPosition(df);
            df.Dispose();
            // Forces a full collection of all generations once the form is disposed.
            GC.Collect(GC.MaxGeneration);
        }
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl Grid = EditorContainer as VGridControl;
                // With an editor open, the value goes into it so the EditValueChanged handler can
                // post it; otherwise the focused row and record are written directly.
                if (Grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                // Any failure, including an EditorContainer that is not a VGridControl (Grid is
                // then null), is only traced as an error and the chosen value is dropped.
                SimpleTrace.Error(e.ToString());
            }
        }
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        // Exceptions from posting are traced as warnings rather than rethrown.
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        public override void InvokeEditorForm(object PropertyValue)
        {
            // Unlike ButtonPressed, this path neither reads nor writes the form position.
            RapixPropertyChannelList scl = PropertyValue as RapixPropertyChannelList;
            RapixPropertyListEditorForm df = new RapixPropertyListEditorForm();
            df.EditValue = scl;
            if (df.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(df.EditValue);
            }
            df.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        public override void Dispose()
        {
            // Removing with a new delegate works because C# compares delegates by target and
            // method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
