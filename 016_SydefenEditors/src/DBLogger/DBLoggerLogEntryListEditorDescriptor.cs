/*
 * Supplies a property grid cell editor for DBLoggerLogEntryList values: a read-only text box with
 * one ellipsis button that opens DBLoggerLogEntryListEditorForm. Initialize builds the repository
 * item and hooks its events. ButtonPressed runs the dialog and hands an accepted result to
 * GetEditValue. EditValueChanged posts the new value to the grid while ImmediateChange is set.
 * Dispose detaches both handlers before the base cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using Sydefen.Definitions.DBLogger;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;


namespace Sydefen.Editors.DBLogger
{
    public class DBLoggerLogEntryListEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit button = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton btnEdit = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value changes only through the dialog.
            button.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing first drops the default button, which leaves the ellipsis as the only one.
            button.Buttons.Clear();
            button.Buttons.Add(btnEdit);
            button.ButtonClick += ButtonPressed;
            Editor = button;
            Editor.EditValueChanged += EditValueChanged;
        }



        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The 'as' cast yields null if the cell holds another type, and the form then receives
            // null.
            DBLoggerLogEntryList st = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as DBLoggerLogEntryList;
            DBLoggerLogEntryListEditorForm frm = new DBLoggerLogEntryListEditorForm();

            frm.EditValue = st;
            // Cancel, or any result other than OK, leaves the cell value unchanged.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, frm.EditValue);
            }
            frm.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl data = EditorContainer as VGridControl;
                // When an editor is open, setting its EditValue raises EditValueChanged, which
                // posts the value. When none is open, the value is written straight into the
                // focused row and record.
                if (data.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    data.SetCellValue(data.FocusedRow, data.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        public override void Dispose()
        {
            // The handlers are removed from the repository item so that it holds no reference back
            // to this descriptor.
            if (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit != null)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
