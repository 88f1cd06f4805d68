/*
 * Supplies a property-grid editor for a DeviceProfileList, built as a read-only button edit whose
 * ellipsis button opens a modal DeviceProfileListEditorForm created with
 * ComponentType.RestClientChannel. Initialize creates the editor and wires ButtonClick and
 * EditValueChanged, which Dispose unwires. The button path and InvokeEditorForm both copy the
 * current value into the form and accept the edited list only on an OK result, the first through
 * GetEditValue and the second through SetEditValue. No form position is read or written on either
 * path.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Common;
using System.Windows.Forms;
using Sydefen.Editors.Common;
using Sydefen.Definitions;

namespace Sydefen.Editors.RestClient
{
    public class ResponseProfilesEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public ResponseProfilesEditorDescriptor()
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
            DeviceProfileList p = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as DeviceProfileList;
            // This handler and InvokeEditorForm each pass ComponentType.RestClientChannel to the
            // form constructor, so a change to that argument must be made in both places.
            DeviceProfileListEditorForm ApplicationLoggerForm = new DeviceProfileListEditorForm(ComponentType.RestClientChannel);

            ApplicationLoggerForm.EditValue = p;

            // On any result other than OK nothing is written back and the old list stays in the
            // cell.
            if (ApplicationLoggerForm.ShowDialog() == DialogResult.OK)
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, ApplicationLoggerForm.EditValue);

            ApplicationLoggerForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }
        
        public override void InvokeEditorForm(Object PropertyValue)
        {
            DeviceProfileList p = PropertyValue as DeviceProfileList;
            DeviceProfileListEditorForm ApplicationLoggerForm = new DeviceProfileListEditorForm(ComponentType.RestClientChannel);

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

                // An active in-place editor takes the value directly; with no active editor the
                // value is set on the focused row and record. A container that is not a
                // VGridControl yields null above, and the exception that follows is caught and
                // traced as an error.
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
            // The type check guards the cast for the case where Editor holds something other than
            // the button edit built in Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
               (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
               this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }
    
            base.Dispose();
        }
    }
}
