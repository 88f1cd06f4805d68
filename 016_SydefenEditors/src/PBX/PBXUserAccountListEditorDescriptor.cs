/*
 * Edits a PBX user account list in a vertical grid through a read-only button edit whose ellipsis
 * button opens a modal dialog. The dialog starts from the cell's current list, and only an OK
 * result writes its value back, either into the active editor or straight into the focused cell.
 * Value changes post the editor to its container at once while ImmediateChange is set, and Dispose
 * detaches both handlers wired in Initialize.
 */
namespace Sydefen.Editors.PBX
{
    public class PBXUserAccountListEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            var rbe = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so the list can only change through the dialog.
            rbe.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            rbe.Buttons.Clear();
            rbe.Buttons.Add(button);
            rbe.ButtonClick += ButtonPressed;
            Editor = rbe;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A value that is not a list becomes null through the as cast, and the dialog then
            // receives null.
            Sydefen.Definitions.PBX.PBXUserAccountList list = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as Sydefen.Definitions.PBX.PBXUserAccountList;
            var ucLQ = new PBXUserAccountListPropertyEditor();
            // The dialog position is restored before showing and saved afterwards, whether or not
            // the user accepted.
            ReadUcPosition(ucLQ);
            ucLQ.EditValue = list;
            if (ucLQ.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, ucLQ.EditValue);
            }
            WriteUcPosition(ucLQ);
            ucLQ.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If EditorContainer is not a VGridControl, the cast gives null, and the resulting
                // exception is caught and logged below.
                var gridControl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // grid control is edit mode -> post value to editor and do not set cell value afterwards 
                if (gridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
                }
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Dynamic binding lets PostEditor be called on any container type, and a container
                // lacking it throws, which is only logged as a warning.
                dynamic ec = EditorContainer;
                if (ec != null && ImmediateChange)
                {
                    ec.PostEditor();
                }
            }
            catch (System.Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Handlers are removed only when Editor is still a button edit like the one created in
            // Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
