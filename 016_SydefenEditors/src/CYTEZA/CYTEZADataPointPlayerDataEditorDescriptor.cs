/*
 * Provides a property-grid editor for a CYTEZADataPointPlayerData value. Initialize builds a
 * button edit with typing disabled and a single ellipsis button; clicking it opens
 * CYTEZADataPointPlayerDataEditorForm on the current value. On OK, GetEditValue writes the form's
 * value back, either into the active editor or straight into the focused grid cell. Each change to
 * the edit value then reaches EditValueChanged, which posts the editor to its container. Dispose
 * detaches both handlers that Initialize attached.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Editors.CYTEZA;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.CYTEZA
{
    /// <summary>
    /// Grid editor for a CYTEZADataPointPlayerData value, edited in CYTEZADataPointPlayerDataEditorForm
    /// through an ellipsis button.
    /// </summary>
    public class CYTEZADataPointPlayerDataEditorDescriptor : EditorDescriptor
    {
        public CYTEZADataPointPlayerDataEditorDescriptor()
        {

        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // ImmediateChange is the flag EditValueChanged checks before posting; with it false,
            // changes are not posted from there.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit button = new RepositoryItemButtonEdit();
            EditorButton ed = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled and the default buttons are cleared, so the ellipsis is the only
            // way to change the value.
            button.TextEditStyle = TextEditStyles.DisableTextEditor;
            button.Buttons.Clear();
            button.Buttons.Add(ed);
            button.ButtonClick += ButtonPressed;
            this.Editor = button;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as cast yields null when the edit holds no CYTEZADataPointPlayerData, and the
            // form then starts from null.
            CYTEZADataPointPlayerData cytezaDp = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as CYTEZADataPointPlayerData;
            CYTEZADataPointPlayerDataEditorForm menu = new CYTEZADataPointPlayerDataEditorForm();
            menu.EditValue = cytezaDp;
            ReadUcPosition(menu);
            // Cancel leaves the value untouched, while the position is written back and the form
            // disposed whichever way the dialog closes.
            if (menu.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, menu.EditValue);
            }
            WriteUcPosition(menu);
            menu.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl vControl = EditorContainer as VGridControl;
                // With an editor open in the cell, the value goes to that edit control; otherwise
                // it is set directly on the focused row and record. Any exception, including one
                // from a container that is not a VGridControl, is only traced.
                if (vControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vControl.SetCellValue(vControl.FocusedRow, vControl.FocusedRecord, value);
                }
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
                // Posting pushes the editor's new value to the container at once; a failure is
                // traced as a warning and not rethrown.
                if ((EditorContainer != null) && (ImmediateChange))
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The handlers are removed only while Editor is still a RepositoryItemButtonEdit, and
            // before base disposal runs.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
