/*
 * Provides a grid editor for a HomematicSystemVariableList whose value is changed only through a
 * modal HomematicSystemVariableListEditorForm. Initialize creates a repository button edit with
 * one combo button and wires its click to ButtonPressed and its changes to EditValueChanged. When
 * the form returns OK, ButtonPressed sends the result to GetEditValue, which updates either the
 * open editor or the focused grid cell. InvokeEditorForm offers the same dialog outside the grid
 * through SetEditValue.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Homematic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.Homematic
{
    public class HomematicSystemVariableEditorDescriptor : EditorDescriptor
    {
        public HomematicSystemVariableEditorDescriptor() : base() { }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged checks this flag, so with it set each new value is posted
            // immediately rather than when the cell loses focus.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit me = new RepositoryItemButtonEdit();
            EditorButton btn = new EditorButton(ButtonPredefines.Combo);
            // No text can be entered because the text box is hidden, and after Buttons.Clear the
            // only button is the combo one.
            me.TextEditStyle = TextEditStyles.HideTextEditor;
            me.Buttons.Clear();
            me.Buttons.Add(btn);
            me.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = me;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the cell value is not a HomematicSystemVariableList, the as-cast gives null and
            // the form receives null.
            HomematicSystemVariableList l = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as HomematicSystemVariableList;
            HomematicSystemVariableListEditorForm f = new HomematicSystemVariableListEditorForm();
            ReadUcPosition(f);
            f.EditValue = l;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, f.EditValue);
            }
            // The form's position is written back even when the dialog was cancelled, mirroring
            // the ReadUcPosition call before showing it.
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            HomematicSystemVariableList l = PropertyValue as HomematicSystemVariableList;

            HomematicSystemVariableListEditorForm f = new HomematicSystemVariableListEditorForm();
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
                // An active editor in the grid receives the value. Without one, SetCellValue
                // stores it in the focused row and record instead. Any exception is caught and
                // traced as an error.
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
                if (EditorContainer != null)
                {
                    // Posting happens only when a container exists and ImmediateChange is set, and
                    // a failure is logged as a warning, not rethrown.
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
