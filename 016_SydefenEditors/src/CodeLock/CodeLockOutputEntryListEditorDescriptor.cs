/*
 * Provides a property-grid editor for a CodeLockOutputList value. Initialize builds a button-edit
 * repository item with a disabled text box and a single ellipsis button, and hooks its click and
 * value-change events. A click opens CodeLockOutputEntryListEditorForm on the current value. On
 * OK, GetEditValue writes the result either to the active sub-editor or to the focused cell of the
 * VGridControl container, and EditValueChanged then posts it at once. InvokeEditorForm shows the
 * same dialog without a cell editor and hands the result to SetEditValue, and Dispose unhooks both
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.CodeLock;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.CodeLock
{
    public class CodeLockOutputEntryListEditorDescriptor : EditorDescriptor
    {

        public CodeLockOutputEntryListEditorDescriptor() : base()
        {
        }
        
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            
            // With this flag set, EditValueChanged posts every change to the container straight
            // away instead of waiting for the cell to lose focus.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
           
            // The text box is disabled, so the list can only be changed through the dialog.
            editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing the default buttons first leaves the ellipsis as the only button.
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            
            Editor = editor;
            
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
             CodeLockOutputList value;
            
            // A value of another type becomes null here, so the form is then opened with a null
            // list.
            value = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as CodeLockOutputList;

            using(CodeLockOutputEntryListEditorForm frm = new CodeLockOutputEntryListEditorForm())
            {
                // Called before the dialog is shown, and WriteUcPosition is called after it closes
                // whatever the result.
                ReadUcPosition(frm);
           
                frm.EditValue = value;
            
                // A Cancel result leaves the cell value untouched.
                if (frm.ShowDialog() == DialogResult.OK)
                    GetEditValue(sender as BaseEdit, frm.EditValue );
             
                WriteUcPosition(frm);
            }
            GC.Collect(GC.MaxGeneration);            
        }
        
        /// <summary>
        /// If EditorContainer is not a VGridControl, vg is null and the resulting exception is only
        /// logged as an error.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                 VGridControl vg = EditorContainer as VGridControl;
                
                if (vg.ActiveEditor != null)   // Betätigung Sub-Editor, vergl. Quellcode zw. editor.ButtonClick +=
                {
                    // Setting EditValue raises EditValueChanged, which posts the value to the
                    // grid.
                    sender.EditValue = value;
                }
                else   // Editor direkt aufgerufen
                {
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);   
                }   
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// Any failure while posting is logged as a warning and does not reach the caller.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                {
                     EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }


        public override void InvokeEditorForm(object PropertyValue)
        {
            CodeLockOutputList list = PropertyValue as CodeLockOutputList;

            using(CodeLockOutputEntryListEditorForm frm = new CodeLockOutputEntryListEditorForm())
            {
                frm.EditValue = list;
            
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SetEditValue(frm.EditValue);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }
        
        /// <summary>
        /// Delegates with the same target and method compare equal, so the new delegate instances
        /// here remove the ones added in Initialize.
        /// </summary>
        public override void Dispose()
        {
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }
            
            base.Dispose();
        }
    }
}    
