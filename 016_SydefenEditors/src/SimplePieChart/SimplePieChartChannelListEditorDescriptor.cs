/*
 * Property-grid editor descriptor for a SimplePieChartChannelList. The cell shows only an ellipsis
 * button, which opens a modal SimplePieChartChannelEditorForm. On OK the edited list is written
 * back through the active editor, or directly into the focused VGridControl cell. Changes that
 * reach the editor are posted to the container at once while ImmediateChange is set, and failures
 * in the dialog path are logged as errors.
 */
#region using

using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.SimplePieChart;

#endregion

namespace Sydefen.Editors.SimplePieChart
{
    public class SimplePieChartChannelListEditorDescriptor: EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;                       // To enable multiple usage at one time ?

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            editor.ButtonClick += ButtonPressed;
            // Hiding the text box, and clearing the default buttons, leaves the single ellipsis
            // button as the only way to edit the value.
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            var b = new EditorButton { Kind = ButtonPredefines.Ellipsis };
            editor.Buttons.Clear();
            editor.Buttons.Add(b);

            Editor = editor;
            Editor.EditValueChanged += EditValueChanged;
        }


        #region Editor container methods


        /// <summary>
        /// editor button pressed. Create editor form and show it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // An exception from reading the value, showing the form or writing back is logged as
            // an error; when one occurs, the later position save and dispose steps do not run.
            try
            {
                // A value that is not a SimplePieChartChannelList reaches the form as null.
                SimplePieChartChannelList aValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as SimplePieChartChannelList;

                SimplePieChartChannelEditorForm editForm = new SimplePieChartChannelEditorForm();
                ReadUcPosition(editForm);

                editForm.EditValue = aValue;
                if (editForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only an OK result writes back; the position is saved and the form disposed
                    // after either result.
                    GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, editForm.EditValue);
                }

                WriteUcPosition(editForm);
                editForm.Dispose();
                editForm = null;
                GC.Collect(GC.MaxGeneration);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// sets the edit value for componentcontainer
        /// </summary>
        /// <param name="value"></param>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, the resulting exception is logged and
                // the value is not written.
                DevExpress.XtraVerticalGrid.VGridControl editorContainer = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (editorContainer.ActiveEditor != null) // it is not allowed to do the setcellvalue
                    sender.EditValue = value;
                else
                {
                    // With no active editor, the value goes straight into the focused row and
                    // record.
                    editorContainer.SetCellValue(editorContainer.FocusedRow, editorContainer.FocusedRecord, value);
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
                // Posts only when a container exists and ImmediateChange is set; a failure while
                // posting is logged as a warning.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
    }
        #endregion

}
