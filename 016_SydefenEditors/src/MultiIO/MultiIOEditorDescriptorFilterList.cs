/*
 * Edits MultiIOFilterEntryList values in a DevExpress vertical grid through a read-only cell that
 * carries one ellipsis button. Pressing the button opens a MultiIOFilterListEditorForm filled with
 * the cell's current value, and the base descriptor restores the form's window position before it
 * opens and saves it afterwards. Accepting the dialog writes the result into the active in-place
 * editor or straight into the focused grid cell. Each value change is then posted to the container
 * at once. Dispose detaches the two handlers that Initialize attaches.
 */
using System;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Events;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Sydefen.Resources;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// This class is a property editor for <see cref="MultiIOFilterEntryList">MultiIO locator list values</see>. 
    /// </summary>
    public class MultiIOEditorDescriptorFilterList : EditorDescriptor
    {
        public MultiIOEditorDescriptorFilterList()
        {
            // nothing to do
        }
        #region --- member functions ---
        /// <summary>
        /// Base setup runs first, then Editor is replaced with a new button edit. The handlers
        /// attached here are the ones Dispose removes, so both places must change together.
        /// </summary>
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
            EditorButton buttonDropDown = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value can only change through the dialog. The default
            // buttons are cleared so the ellipsis is the only one.
            repositoryItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            repositoryItemButtonEdit.Buttons.Clear();
            repositoryItemButtonEdit.Buttons.Add(buttonDropDown);
            repositoryItemButtonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor  = repositoryItemButtonEdit;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // create editor and restore last position
            MultiIOFilterEntryList filterList = (sender as BaseEdit).EditValue as MultiIOFilterEntryList;
            MultiIOFilterListEditorForm fileSelectionForm = new MultiIOFilterListEditorForm();
            base.ReadUcPosition(fileSelectionForm);

            // filterList is null when the cell holds nothing or a value of another type.
            fileSelectionForm.EditValue = filterList;
            // execute editor
            if (fileSelectionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only an OK result changes the cell; Cancel leaves the value as it was.
                SetEditValue(sender as BaseEdit, fileSelectionForm.EditValue);
            }
            // store editor position
            base.WriteUcPosition(fileSelectionForm);
            fileSelectionForm.Dispose();
            fileSelectionForm = null;
            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// If an in-place editor is open, the value goes to that editor so its change event fires;
        /// otherwise the cell at the focused row and record is set directly. Any exception,
        /// including one from a container that is not a VGridControl, is traced and swallowed.
        /// </summary>
        private void SetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                VGridControl gridControl = EditorContainer as VGridControl;
                if (gridControl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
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
                dynamic Container = EditorContainer;
                // PostEditor is bound at run time. A container without that method ends in the
                // catch and only logs a warning.
                if ((EditorContainer != null) && (ImmediateChange == true))
                {
                    Container.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
        #endregion

    }
}
