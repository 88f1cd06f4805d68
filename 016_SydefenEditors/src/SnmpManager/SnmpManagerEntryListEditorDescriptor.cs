/*
 * Provides a read-only DevExpress button editor that edits an SnmpMibNodeList value through a
 * modal SnmpManagerNodesEditorForm. Initialize builds the editor and hooks its click and
 * value-change events. The click handler runs the form and writes an accepted result back into the
 * grid. Each value change is then posted to the container at once. InvokeEditorForm runs the same
 * form without the button. Dispose unhooks both handlers before the base cleanup.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;
using System;

namespace Sydefen.Editors.SnmpManager
{
    public class SnmpManagerEntryListEditorDescriptor : EditorDescriptor
    {
        public SnmpManagerEntryListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // The text box is disabled, so the value can change only through the ellipsis button
            // and its form.
            editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += ButtonPressed;
            Editor = editor;
            Editor.EditValueChanged += EditValueChanged;
        }

        #region Methods

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as cast yields null when the cell holds anything other than an SnmpMibNodeList,
            // and that null is handed to the form.
            SnmpMibNodeList val = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as SnmpMibNodeList;
            SnmpManagerNodesEditorForm f = new SnmpManagerNodesEditorForm();
            ReadUcPosition(f);
            f.EditValue = val;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(((DevExpress.XtraEditors.BaseEdit)sender), f.EditValue);
            }
            // The position is written back after the dialog closes, whether or not the user
            // pressed OK.
            WriteUcPosition(f);
            f.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl gv = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // An open in-place editor receives the value directly, so EditValueChanged fires
                // and posts it. Otherwise the value goes straight into the focused row and record.
                if (gv.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gv.SetCellValue(gv.FocusedRow, gv.FocusedRecord, value);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // ImmediateChange is set true in Initialize, so each change is committed without
                // waiting for focus to leave the cell.
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            SnmpMibNodeList val = PropertyValue as SnmpMibNodeList;
            SnmpManagerNodesEditorForm f = new SnmpManagerNodesEditorForm();
            f.EditValue = val;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // There is no in-place editor on this path, so the result goes through
                // SetEditValue instead.
                SetEditValue(f.EditValue);
            }
            f.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Removing freshly created delegates works because delegates compare equal by target
            // and method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }

        #endregion
    }
}
