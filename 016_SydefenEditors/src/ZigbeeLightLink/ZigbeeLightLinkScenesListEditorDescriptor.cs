/*
 * Provides a vertical-grid cell editor for scene list values: a button edit with typing disabled,
 * whose ellipsis button opens a dialog form that edits the list. Initialize builds the editor item
 * and attaches ButtonPressed and EditValueChanged. ButtonPressed passes the dialog's value to
 * GetEditValue only when the dialog returns OK. EditValueChanged posts the editor to the grid when
 * ImmediateChange is set, and Dispose detaches both handlers.
 */
using Sydefen.Definitions.ZigbeeLightLink;
using System;

using Sydefen.Definitions;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Editors;

namespace Sydefen.Editors.ZigbeeLightLink
{
    public class ZigbeeLightLinkScenesListEditorDescriptor : EditorDescriptor
    {
        public ZigbeeLightLinkScenesListEditorDescriptor()
        {
        }

        /// <summary>
        /// base.Initialize runs first so the inherited settings exist before they are overridden
        /// here.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repoBtnEditor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton btn = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled so the list can only change through the dialog.
            repoBtnEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repoBtnEditor.Buttons.Clear();
            repoBtnEditor.Buttons.Add(btn);
            repoBtnEditor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            Editor = repoBtnEditor;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
       }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // When the cell holds another type, the cast gives null and the form starts with null.
            ZigbeeLightLinkSceneList values = (sender as BaseEdit).EditValue as ZigbeeLightLinkSceneList;
            ZigbeeLightLinkScenesListEditorForm frm = new ZigbeeLightLinkScenesListEditorForm();
            // The form position is restored before showing and saved after closing, whether or not
            // OK was pressed.
            ReadUcPosition(frm);
            frm.EditValue = values;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, frm.EditValue);
            }
            WriteUcPosition(frm);
            frm.Dispose();
            System.GC.Collect();
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl grd = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // While an in-place editor is open, the value goes to that editor; otherwise it is
                // written straight into the focused row and record.
                if (grd.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grd.SetCellValue(grd.FocusedRow, grd.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown, so a failed write leaves the cell as it
                // was.
                global::Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                {
                    // Posting commits the value to the grid at once instead of waiting for focus
                    // to leave the cell.
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                global::Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
