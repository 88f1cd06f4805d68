/*
 * Grid editor descriptor for MultiIOSettings values. Initialize builds an editor that shows only
 * an ellipsis button, and a click on it opens a modal settings dialog chosen by the settings'
 * transport type. On OK, the dialog's result goes either into the active in-place editor or
 * straight into the focused vertical-grid cell. Each change to the edit value is posted to the
 * container at once. Dispose detaches the two handlers that Initialize attached.
 */
using System;
using GC = System.GC;
using System.Windows.Forms;

using Sydefen.Definitions;

using Sydefen.Definitions.MultiIO;

namespace Sydefen.Editors.MultiIO {
    /// <summary>
    /// Editoreinstellungen für MultiIO-Einstellungen
    /// </summary>
    public class MultiIOEditorDescriptorSettings : EditorDescriptor {

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MultiIOEditorDescriptorSettings() {
        }
        
        /// <summary>
        /// Initialisierung
        /// </summary>
        /// <param name="AType"> Typ des bearbeiteten Objekts (etwa String oder Int32, aber <b>nicht string oder int!</b>) </param>
        /// <param name="value"> aktueller Wert</param>
        /// <param name="AData"> Datenobjekt, falls vorhanden</param>
        protected override void Initialize(Type AType, object value, object AData) {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, EditValueChanged posts each new value to the container
            // right away.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
           
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Hiding the text box leaves the ellipsis button as the only way to change the value,
            // so every edit goes through a dialog.
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // The default buttons are removed so that the single ellipsis button is the only one
            // shown.
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = editor;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }
       
        /// <summary>
        /// A property value that is null or is not a MultiIOSettings is edited as new settings.
        /// </summary>
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            // A null edit value, or one that is not a MultiIOSettings, falls back to fresh default
            // settings, so the dialog always has an object to show.
            MultiIOSettings value = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as MultiIOSettings ?? new MultiIOSettings();

            Form editorForm;

            // Http gets the HTTP form, and every other transport type uses the TCP/UDP form.
            if (value.TransportType == MultiIOTransportTypes.Http) {
                editorForm = new MultiIOHttpSettingsEditorForm();
                (editorForm as MultiIOHttpSettingsEditorForm).EditValue = value;
            }
            else {
                editorForm = new MultiIOTcpUdpSettingsForm();
                (editorForm as MultiIOTcpUdpSettingsForm).EditValue = value;
            }

            // Only OK writes a value back; after Cancel or closing the dialog, the grid keeps its
            // old value.
            if (editorForm.ShowDialog() == DialogResult.OK) {
                if (value.TransportType == MultiIOTransportTypes.Http) {
                    this.SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, (editorForm as MultiIOHttpSettingsEditorForm).EditValue);
                }
                else {
                    this.SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, (editorForm as MultiIOTcpUdpSettingsForm).EditValue);
                }
            }
            
            // The form is disposed whether or not OK was chosen, and then a collection over all
            // generations is forced.
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);

        }

        /// <summary>
        /// While an in-place editor is open, the value goes to that editor, which raises
        /// EditValueChanged and so gets posted. Otherwise it is stored directly in the focused row
        /// and record of the vertical grid.
        /// </summary>
        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value) {
            try {
                DevExpress.XtraVerticalGrid.VGridControl gridControl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (gridControl.ActiveEditor != null) {
                    sender.EditValue = value;
                }
                else {
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
                }
            }
            catch (System.Exception ex) {
                // Any exception while storing the value is traced as an error and not rethrown.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(Object sender, EventArgs e) {
            try {
                // Nothing is posted when there is no container or ImmediateChange is off, and
                // failures while posting are only traced as warnings.
                if ((this.EditorContainer != null) && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex) {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        /// <summary>
        /// Removing a newly created delegate works because delegates for the same instance and
        /// method compare equal, so these lines detach the handlers attached in Initialize.
        /// </summary>
        public override void Dispose() {
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit) {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
                this.Editor.EditValueChanged -= new EventHandler(this.EditValueChanged);
            }
            base.Dispose();
        }

     
    }

}
