/*
 * Supplies a property-grid editor for a Connection value, shown as a read-only button edit whose
 * ellipsis button opens a modal ConnectionForm. Initialize builds the editor and attaches
 * ButtonClick and EditValueChanged handlers, and Dispose detaches the same two. Clicking the
 * button loads the current cell value into the form, reads and writes the form's position around
 * the dialog, and on OK writes the result back through GetEditValue. InvokeEditorForm opens the
 * form without position handling and passes an OK result to SetEditValue.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.RestClient;
using System.Windows.Forms;
using Sydefen.Definitions;

namespace Sydefen.Editors.RestClient
{
    public class EditorDescriptorConnectionForm : Sydefen.Definitions.EditorDescriptor
    {
        public EditorDescriptorConnectionForm()
        {
        }

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType,value,AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton b = new EditorButton(ButtonPredefines.Ellipsis);
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(b);
            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            this.Editor = editor;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            // An EditValue that is not a Connection reaches the form as null.
            Connection p = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as Connection;
            ConnectionForm ApplicationLoggerForm = new ConnectionForm();

            ReadUcPosition(ApplicationLoggerForm);
            ApplicationLoggerForm.EditValue = p;

            // Only an OK result writes back; a cancelled dialog leaves the cell's value as it was,
            // though the form position is still written below.
            if (ApplicationLoggerForm.ShowDialog() == DialogResult.OK)
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, ApplicationLoggerForm.EditValue);

            WriteUcPosition(ApplicationLoggerForm);
            ApplicationLoggerForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }
        
        public override void InvokeEditorForm(Object PropertyValue)
        {
            Connection p = PropertyValue as Connection;
            ConnectionForm ApplicationLoggerForm = new ConnectionForm();

            ApplicationLoggerForm.EditValue = p;

            if (ApplicationLoggerForm.ShowDialog() == DialogResult.OK)
                SetEditValue(ApplicationLoggerForm.EditValue);

            ApplicationLoggerForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, Object value)
        {
            try
            {
                VGridControl vGridControl = EditorContainer as VGridControl;

                if (vGridControl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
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
                // PostEditor runs only when a container is attached and ImmediateChange is still
                // true, so each change is committed as soon as it happens; an exception here is
                // logged as a warning, not rethrown.
                if ((EditorContainer != null) && (ImmediateChange == true))
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
               (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
               this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }
    
            base.Dispose();
        }
    }
}
