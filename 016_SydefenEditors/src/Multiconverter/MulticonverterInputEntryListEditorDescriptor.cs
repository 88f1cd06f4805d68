/*
 * Gives a property-grid cell a read-only text box with an ellipsis button that edits a
 * MulticonverterInputEntryList in a modal dialog. Initialize builds the button editor and
 * subscribes ButtonPressed and EditValueChanged. ButtonPressed seeds
 * MulticonverterInputEntryListEditorForm with the cell's current value and, on OK, passes the
 * result to GetEditValue. GetEditValue writes it either through the active editor, which raises
 * EditValueChanged and posts the value, or straight into the focused grid cell. Dispose removes
 * both handlers before base disposal.
 */
#region Using directives

using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Multiconverter;
using Sydefen.Definitions.Common;

#endregion

namespace Sydefen.Editors.Multiconverter
{
    public class MulticonverterInputEntryListEditorDescriptor : EditorDescriptor
    {

        public MulticonverterInputEntryListEditorDescriptor() : base()
        {
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            // With ImmediateChange set, EditValueChanged posts every change to the container at
            // once rather than waiting for the editor to close.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();

            DevExpress.XtraEditors.Controls.EditorButton b = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value can only change through the dialog.
            rie.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Drops the default button so the ellipsis is the only one.
            rie.Buttons.Clear();
            rie.Buttons.Add(b);
            rie.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);        
            Editor = rie;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The 'as' cast gives null for any other value type, and the form is then seeded with
            // null.
            MulticonverterInputEntryList oldValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as MulticonverterInputEntryList;
            var f = new MulticonverterInputEntryListEditorForm();
            ReadUcPosition(f);
            f.EditValue = oldValue;

            // Any result other than OK leaves the cell unchanged.
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, f.EditValue);
            }
            // Runs whatever the dialog result was.
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // This path needs the container to be a VGridControl; any exception in it is
                // logged as an error and not rethrown.
                var vgridControl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

                // An open editor gets the value so that EditValueChanged posts it. Without an
                // editor, the value is written directly to the focused row and record.
                if (vgridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgridControl.SetCellValue(vgridControl.FocusedRow, vgridControl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Freshly created delegates for the same instance method compare equal, so these lines
            // remove the handlers added in Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
