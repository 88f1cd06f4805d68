/*
 * Lets a property-grid cell edit a ZigbeeLightLinkSensorList through a modal dialog opened from an
 * ellipsis button. Initialize builds the button editor and hooks ButtonPressed and
 * EditValueChanged to it. ButtonPressed opens the dialog, and on OK GetEditValue writes the result
 * either into the active in-place editor or straight into the focused grid cell. EditValueChanged
 * then posts the change to the container. Dispose removes both handlers before the base cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Sydefen.Definitions;


using Sydefen.Editors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.Editors.ZigbeeLightLink {
    //---------------------------------------------------------
    public class ZigbeeLightLinkSensorListEditorDescriptor : EditorDescriptor {

        //---------------------------------------------------------
        public ZigbeeLightLinkSensorListEditorDescriptor() {

        }

        //---------------------------------------------------------
        protected override void Initialize(Type AType, object value, object AData) {
            base.Initialize(AType, value, AData);

            // EditValueChanged checks this flag; with it true, every value change is posted to the
            // container at once.
            ImmediateChange = true;

            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit r = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton b = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // The text box is read-only, so the value changes only through the dialog.
            r.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // The default button is removed so that the ellipsis is the only button.
            r.Buttons.Clear();

            r.Buttons.Add(b);
            r.ButtonClick += ButtonPressed;

            this.Editor = r;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        //---------------------------------------------------------
        private void ButtonPressed(object sender, ButtonPressedEventArgs e) {
            // Anything other than a sensor list becomes null and is passed to the form unchanged.
            ZigbeeLightLinkSensorList editValue = (sender as BaseEdit).EditValue as ZigbeeLightLinkSensorList;

            using (ZigbeeLightLinkSensorListEditorForm editorForm = new ZigbeeLightLinkSensorListEditorForm()) {
                ReadUcPosition(editorForm);
                editorForm.EditValue = editValue;

                // Only OK writes back; cancelling keeps the old value, but the form position is
                // still saved below.
                if (editorForm.ShowDialog() == DialogResult.OK) {
                    GetEditValue(sender as BaseEdit, editorForm.EditValue);
                }
                WriteUcPosition(editorForm);
            }
            GC.Collect(GC.MaxGeneration);
        }

        //---------------------------------------------------------
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value) {
            try {
                VGridControl vGridControl = EditorContainer as VGridControl;

                // If an in-place editor is open, the value goes through it; otherwise the focused
                // row and record are written directly.
                if ((vGridControl as VGridControlBase).ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    (vGridControl as VGridControlBase).SetCellValue((vGridControl as VGridControlBase).FocusedRow, (vGridControl as VGridControlBase).FocusedRecord, value);
                }
            } catch (Exception e) {
                SimpleTrace.Error(e.ToString());
            }
        }

        //---------------------------------------------------------
        private void EditValueChanged(object sender, EventArgs e) {
            try {
                if (EditorContainer != null && ImmediateChange) {
                    EditorContainer.PostEditor();
                }
            } catch (Exception ex) {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        //---------------------------------------------------------
        public override void Dispose() {
            // The two handlers were attached to this same repository item in Initialize.
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit) {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }         

            base.Dispose();
        }
    }
}
