/*
 * Supplies a grid cell editor for a DigitalStrom state list. Initialize builds a button edit whose
 * text cannot be typed into and whose one ellipsis button opens a modal editor form seeded with
 * the cell's value. On OK the result goes back either through the open in-place editor or straight
 * into the focused grid cell, and every value change is posted to the container at once.
 * InvokeEditorForm offers the same dialog for a value passed in, and Dispose detaches both
 * handlers.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.DigitalStrom
{
    public class DigitalStromStateListEditorDescriptor : EditorDescriptor
    {
        public DigitalStromStateListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit repositoryItem = new RepositoryItemButtonEdit();
            EditorButton editorButton = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text editor disabled and the button list cleared, the ellipsis dialog is
            // the only way to change the value.
            repositoryItem.TextEditStyle = TextEditStyles.DisableTextEditor;
            repositoryItem.Buttons.Clear();
            repositoryItem.Buttons.Add(editorButton);
            repositoryItem.ButtonClick += ButtonPressed;

            Editor = repositoryItem;

            // Editor is the repository item just assigned, so Dispose can detach this handler from
            // that same object.
            Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }

        private void ButtonPressed(Object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            Sydefen.Definitions.DigitalStrom.DigitalStromStateList m_EditValue = (sender as BaseEdit).EditValue as Sydefen.Definitions.DigitalStrom.DigitalStromStateList;
            DigitalStromStateListEditorForm frmEditor = new DigitalStromStateListEditorForm();
            // Runs before the dialog opens; WriteUcPosition runs after it closes, whichever button
            // closed it, and before the form is disposed.
            ReadUcPosition(frmEditor);
            frmEditor.EditValue = m_EditValue;

            if (frmEditor.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, frmEditor.EditValue);
            }

            WriteUcPosition(frmEditor);
            frmEditor.Dispose();
            // Forces a blocking collection of every generation each time the dialog closes.
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // A container other than a VGridControl gives null here, and the exception that
                // follows is only logged as an error.
                VGridControl vGrid = EditorContainer as VGridControl;
                // While an in-place editor is open the value is handed to it; otherwise it is
                // written into the cell at the focused row and record.
                if (vGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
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
                if (EditorContainer != null)
                {
                    // PostEditor is bound at run time through dynamic, so a container without it
                    // throws, and that is logged as a warning and ignored.
                    if (ImmediateChange)
                    {
                        (EditorContainer as dynamic).PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Unlike ButtonPressed, this takes the value as an argument, stores the result through
        /// SetEditValue and does not touch the form position.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            Sydefen.Definitions.DigitalStrom.DigitalStromStateList m_EditValue = PropertyValue as Sydefen.Definitions.DigitalStrom.DigitalStromStateList;
            DigitalStromStateListEditorForm frmEditor = new DigitalStromStateListEditorForm();
            frmEditor.EditValue = m_EditValue;

            if (frmEditor.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(frmEditor.EditValue);
            }

            frmEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The new delegates below still remove the subscribed ones, because delegate equality
            // compares target and method.
            if ((this.Editor as RepositoryItemButtonEdit) != null)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(this.EditValueChanged);
            }
            base.Dispose();
        }
    }
}
