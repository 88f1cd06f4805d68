/*
 * Supplies a property-grid editor for an eKeyScannerList value: a DevExpress button edit showing
 * only an ellipsis button, which opens a modal eKeyScannerEditorForm seeded with the current list.
 * On OK, the result is written back either through the active in-place editor or directly into the
 * focused cell of the owning VGridControl. InvokeEditorForm opens the same dialog outside the grid
 * and stores the result via SetEditValue. With ImmediateChange set, every value change posts the
 * editor to its container so the grid commits at once. Dispose detaches both handlers before the
 * base cleanup.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.eKey;

namespace Sydefen.Editors.eKey
{
    /// <summary>
    /// Editor descriptor for a list of scanners
    /// </summary>
    public class EditorDescriptorScanner : Sydefen.Definitions.EditorDescriptor
    {
        public EditorDescriptorScanner() { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Makes EditValueChanged post each change to the container right away.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            // create the button edit that opens the scanner editor form
            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Hides the text box, so the list can only be changed through the dialog.
            editor.TextEditStyle = TextEditStyles.HideTextEditor;
            // Removes the default button so the ellipsis is the only one.
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = editor;

            // to detect the value changes and avoid update problems
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            eKeyScannerList currentValue = ((sender as BaseEdit).EditValue as eKeyScannerList);
            eKeyScannerEditorForm AForm = new eKeyScannerEditorForm();
            ReadUcPosition(AForm);
            AForm.EditValue = currentValue;
            // On Cancel nothing is written back and the previous list stays.
            if (AForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((sender as BaseEdit), AForm.EditValue);
            }
            WriteUcPosition(AForm);
            AForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            eKeyScannerList currentValue = (PropertyValue as eKeyScannerList);
            eKeyScannerEditorForm AForm = new eKeyScannerEditorForm();
            AForm.EditValue = currentValue;
            if (AForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(AForm.EditValue);
            }
            AForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl gControl = EditorContainer as VGridControl;
                // With an in-place editor open, assigning through it triggers EditValueChanged and
                // the post; otherwise the focused cell is set directly.
                if (gControl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    gControl.SetCellValue(gControl.FocusedRow, gControl.FocusedRecord, value);
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so the dialog result is dropped.
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The descriptor may not be attached to a container yet.
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception Err)
            {
                SimpleTrace.Warning(Err.ToString());
            }
        }

        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
