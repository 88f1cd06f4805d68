/*
 * Provides a property-grid editor for a FrogBlueDeviceList: a read-only text field with one
 * ellipsis button that opens a modal FrogBlueDeviceListEditorForm. Initialize builds the
 * repository item and wires both handlers, and Dispose detaches them. A value confirmed with OK
 * goes into the open in-place editor or straight into the focused grid cell. Every value change is
 * then posted to the container at once. InvokeEditorForm opens the same dialog without a grid cell
 * and hands the result to SetEditValue.
 */
using System;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;
using Sydefen.UI;
using Sydefen.Definitions.FrogBlue;


namespace Sydefen.Editors.FrogBlue
{
    /// <summary>
    /// FrogBlueDeviceListEditorDescriptor: readonly textbox with popup dialog button for a FrogBlueDeviceList.
    ///
    /// Beispiel:
    /// Editor = FrogBlueDeviceList
    /// </summary>
    public class FrogBlueDeviceListEditorDescriptor : EditorDescriptor
    {
        #region Constructor/Destructor
        /// <summary>
        /// Create a new FrogBlueDeviceListEditorDescriptor
        /// </summary>
        public FrogBlueDeviceListEditorDescriptor()
        {

        }
        #endregion

        #region Init
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange is what lets EditValueChanged post each change to the container
            // straight away.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ListEdit = new RepositoryItemButtonEdit();
            EditorButton Button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

            // DisableTextEditor keeps the text read-only, so the list can change only through the
            // dialog.
            ListEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing first removes the default button, leaving the ellipsis as the only one.
            ListEdit.Buttons.Clear();
            ListEdit.Buttons.Add(Button);
            ListEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);


            Editor = ListEdit;

            // Subscribed on Editor after assignment; Dispose removes this handler through a cast
            // to RepositoryItemButtonEdit.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        #endregion

        #region Editor Events
        /// <summary>
        /// A Ellipsis-Button was pressed, now show the FrogBlueDeviceListEditor Form
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as cast yields null when the edit value is not a FrogBlueDeviceList, and the
            // form then receives null.
            FrogBlueDeviceList FontList = (sender as BaseEdit).EditValue as FrogBlueDeviceList;
            FrogBlueDeviceListEditorForm editor = new FrogBlueDeviceListEditorForm();

            // ReadUcPosition runs before the dialog is shown, and WriteUcPosition runs after it
            // closes, whatever the result.
            ReadUcPosition(editor);
            editor.EditValue = FontList;

            // Only an OK result writes back; any other result leaves the cell value unchanged.
            if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                GetEditValue((BaseEdit)sender, editor.EditValue);

            WriteUcPosition(editor);
            // A form shown with ShowDialog is not disposed on close, so it is disposed here
            // explicitly.
            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Show the Editor-Result in the VGridControl
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // With an in-place editor open, the value goes into that editor; otherwise it is
                // written directly into the focused row and record. Any exception, including a
                // container that is not a VGridControl, is only traced.
                VGridControl grid = EditorContainer as VGridControl;
                if (grid.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // PostEditor commits the editor's value to the container; failures are logged as
                // warnings, not rethrown.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Opens the dialog to edit the device list
        /// </summary>
        /// <param name="PropertyValue">Should be a FrogBlueDeviceList</param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            FrogBlueDeviceList FontList = PropertyValue as FrogBlueDeviceList;
            FrogBlueDeviceListEditorForm editor = new FrogBlueDeviceListEditorForm();
            editor.EditValue = FontList;

            // Unlike ButtonPressed, the result goes through SetEditValue, and no dialog position
            // is read or written.
            if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue(editor.EditValue);

            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Removing with new delegate instances works because delegate equality compares target
            // and method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            // The base cleanup runs only after both handlers are detached.
            base.Dispose();

        }

    }
}
