/*
 * Lets a grid property holding a GroupList be changed only through a modal GroupEditorForm, opened
 * from a read-only ellipsis button. Initialize builds the button editor and hooks its click and
 * value-change handlers, and Dispose unhooks them. A click opens the form on the current value. An
 * OK result is written back to the open in-cell editor or straight to the focused grid cell, and
 * the value-change handler then posts the editor when ImmediateChange is set. InvokeEditorForm
 * shows the same form for callers that pass the value in.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Feig;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Feig
{
    public class EditorDescriptorGroup : EditorDescriptor
    {
        public EditorDescriptorGroup()
        {
        }

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;

            CreateMultipleTimes = true;

            // With text editing disabled, the ellipsis button is the only way to change the value;
            // the default buttons are cleared first so only that one button shows.
            RepositoryItemButtonEdit AEditor = new RepositoryItemButtonEdit();
            EditorButton AButton = new EditorButton(ButtonPredefines.Elipsis);
            AEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            AEditor.Buttons.Clear();
            AEditor.Buttons.Add(AButton);
            AEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = AEditor;
                              
            // Hooked on the same repository item just assigned to Editor, which is the object
            // Dispose unhooks it from.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        
        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            GroupList List = (sender as BaseEdit).EditValue as GroupList;

            GroupEditorForm Form = new GroupEditorForm();
            // The stored dialog position is applied before showing and saved again afterwards,
            // whether the user pressed OK or cancelled.
            ReadUcPosition(Form);
            Form.EditValue = List;

            if (Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, Form.EditValue);
            }

            WriteUcPosition(Form);
            Form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }
        
        /// <summary>
        /// Unlike ButtonPressed, this takes the value from the caller, keeps no dialog position,
        /// and commits through the base SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue) 
        {
            GroupList List = PropertyValue as GroupList;

            GroupEditorForm Form = new GroupEditorForm();
            Form.EditValue = List;

            if (Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(Form.EditValue);
            }

            Form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        /// <summary>
        /// While an in-cell editor is open, setting its EditValue raises EditValueChanged, which
        /// posts it; with no active editor the value goes directly into the focused row and record.
        /// Exceptions are traced as errors, not rethrown.
        /// </summary>
        private void GetEditValue(BaseEdit sender, Object value)
        {
           try
            {
                VGridControl sheet = (EditorContainer as VGridControl);
                
                if (sheet.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    sheet.SetCellValue(sheet.FocusedRow, sheet.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }

        public override void Dispose()
        {
            // Unsubscribing with new delegate instances works because delegates compare equal by
            // target and method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
