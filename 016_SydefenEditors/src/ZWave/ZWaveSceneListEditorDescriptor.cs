/*
 * Edits a scene list value in a DevExpress vertical grid through a read-only button edit whose
 * ellipsis button opens a modal editor dialog. Initialize builds the button editor and hooks its
 * click and value-change handlers. On OK the dialog's result is written back to the grid, and a
 * changed value is posted to the container while ImmediateChange is set. Dispose unhooks both
 * handlers.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;

namespace Sydefen.Editors.ZWave
{
    public class ZWaveSceneListEditorDescriptor : EditorDescriptor
    {
        public ZWaveSceneListEditorDescriptor() 
        { 
            return; 
        }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);            
            ImmediateChange = true;
            CreateMultipleTimes = true;

            // The default buttons are cleared so that only the ellipsis remains, and typing is
            // disabled so values come only from the dialog.
            RepositoryItemButtonEdit  pb = new RepositoryItemButtonEdit();
            EditorButton but = new EditorButton(ButtonPredefines.Ellipsis);
            pb.TextEditStyle = TextEditStyles.DisableTextEditor;
            pb.Buttons.Clear();
            pb.Buttons.Add(but);
            pb.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = pb;
            Editor.EditValueChanged += new EventHandler(EditValueChanged); 
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the cell value is not a ZWaveSceneList, the `as` cast gives null and the dialog
            // starts with null.
            Sydefen.Definitions.ZWave.ZWaveSceneList value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as Sydefen.Definitions.ZWave.ZWaveSceneList;
            ZWaveSceneListEditorForm f = new ZWaveSceneListEditorForm();

            // The dialog position is restored before showing and saved after closing, whether the
            // user confirmed or cancelled.
            ReadUcPosition(f);
            f.EditValue = value;
            if (f.ShowDialog() == DialogResult.OK)
            {                
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, f.EditValue);
            }
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration); 

        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // With an editor open, the value goes through that editor; otherwise it is written
                // straight into the focused row and record.
                VGridControl vGrid = EditorContainer as VGridControl;
                if (vGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
                }
            }
            catch(Exception ec)
            {
                SimpleTrace.Error(ec.ToString());
            } 
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null) && (ImmediateChange == true))
                {
                    // Posting commits the new value to the grid at once instead of waiting for
                    // focus to leave.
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
            // A new delegate over the same method still unsubscribes, because delegate equality
            // compares target and method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
