/*
 * Edits a HomematicProgramList property in a grid by showing a modal
 * HomematicProgramListEditorForm instead of a text box. Initialize sets up a single-button editor
 * and hooks its click to ButtonPressed and its value changes to EditValueChanged. ButtonPressed
 * passes the cell's value to the form and, if the user confirms with OK, stores the form's value
 * through GetEditValue. InvokeEditorForm does the same outside the grid, using SetEditValue for
 * the result.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Homematic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.Homematic
{
    public class HomematicProgramsEditorDescriptor : EditorDescriptor
    {
        public HomematicProgramsEditorDescriptor() : base() { }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With this set, EditValueChanged calls PostEditor on every change, so the container
            // receives each new list as soon as it is set.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit me = new RepositoryItemButtonEdit();
            EditorButton btn = new EditorButton(ButtonPredefines.Combo);
            // Hiding the text editor leaves the combo button as the only way to edit, since no
            // free text can be typed for a program list.
            me.TextEditStyle = TextEditStyles.HideTextEditor;
            me.Buttons.Clear();
            me.Buttons.Add(btn);
            me.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = me;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value of another type becomes null through the as-cast, so the form is then opened
            // without a list.
            HomematicProgramList l = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as HomematicProgramList;
            HomematicProgramListEditorForm f = new HomematicProgramListEditorForm();
            ReadUcPosition(f);
            f.EditValue = l;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, f.EditValue);
            }
            // This is called whether the dialog was confirmed or cancelled, after ReadUcPosition
            // ran before the form was shown.
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            HomematicProgramList l = PropertyValue as HomematicProgramList;

            HomematicProgramListEditorForm f = new HomematicProgramListEditorForm();
            f.EditValue = l;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(f.EditValue);
            }
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl gridControl = EditorContainer as VGridControl;
                // An open cell editor takes the value directly; with no editor active, the value
                // is set on the focused row and record of the grid. Failures are only logged.
                if (gridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // With no container there is nothing to post to, so the change stays in the
                // editor; exceptions from posting are traced as warnings.
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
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
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
