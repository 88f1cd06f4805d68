/*
 * Supplies a vertical-grid cell editor for a sensor list: a button edit with no text box and a
 * single ellipsis button. Clicking the button opens a modal form seeded with the cell's current
 * list. On OK the form's value is written back through the active editor or straight into the
 * focused cell. Each value change is posted to the grid at once, and Dispose detaches both
 * handlers.
 */
using System;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.PhillipsHue;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.PhillipsHue
{
    public class PhillipsHueSensorListEditorDescriptor : EditorDescriptor
    {
        public PhillipsHueSensorListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // Makes EditValueChanged post every change to the container immediately.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit lRepository = new RepositoryItemButtonEdit();
            EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text box hidden, the value can change only through the dialog.
            lRepository.TextEditStyle = TextEditStyles.HideTextEditor;
            // Removes the default buttons so the ellipsis is the only one.
            lRepository.Buttons.Clear();
            lRepository.Buttons.Add(lButton);
            lRepository.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = lRepository;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Yields null when the cell holds anything else, and the form then starts from null.
            PhillipsHueSensorList sensorlist = ((BaseEdit)sender).EditValue as PhillipsHueSensorList;
            PhillipsHueSensorListEditorForm editor = new PhillipsHueSensorListEditorForm();
            ReadUcPosition(editor);
            editor.EditValue = sensorlist;
            // A cancelled dialog writes nothing back.
            if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                GetEditValue((BaseEdit)sender, editor.EditValue);
            WriteUcPosition(editor);
            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            // Any exception, including a container that is not a VGridControl, is logged instead
            // of thrown.
            try
            {
                VGridControl grid = this.EditorContainer as VGridControl;
                // An open editor takes the value itself, which fires EditValueChanged and posts
                // it. Otherwise the value goes directly into the focused row and record.
                if (grid.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
            }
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
            catch (Exception err)
            {
                SimpleTrace.Warning(err.ToString());
            }
        }

        public override void Dispose()
        {
            // Unsubscribes only when Editor is still the button edit that Initialize created.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
