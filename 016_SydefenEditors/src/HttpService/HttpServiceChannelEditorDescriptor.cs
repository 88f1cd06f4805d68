/*
 * Property-grid editor descriptor that shows an HttpServiceChannelList as a cell with only an
 * ellipsis button and edits it in a modal HttpServiceChannelListEditorForm. Initialize builds the
 * button editor and wires ButtonPressed and EditValueChanged; ButtonPressed opens the form with
 * the cell's current value and writes an OK result back through GetEditValue, after which
 * EditValueChanged posts the change to the grid when ImmediateChange is set. InvokeEditorForm
 * opens the same form outside the grid cell and stores an OK result via SetEditValue.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using Sydefen.Definitions.HttpListener;

namespace Sydefen.Editors.HttpService
{
    /// <summary>
    /// EditorDescriptor für die Editierung von einer HttpServiceChannelList.
    /// </summary>
    public class HttpServiceChannelEditorDescriptor : EditorDescriptor
    {
        #region Methods

        #region Private

        /// <summary>
        /// Initialisert den Editor
        /// </summary>
        /// <param name="AType">Zu bearbeitender Typ</param>
        /// <param name="value">Aktueller Wert des Editors</param>
        /// <param name="AData">Zu übergebenden Werte</param>
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            // The base call runs first so the settings below are not overwritten by it.
            base.Initialize(AType, value, AData);
            // EditValueChanged only posts to the container while this is set.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton ok = new EditorButton(ButtonPredefines.Ellipsis);
            // Hiding the text part leaves the button as the only way to edit the list.
            rie.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // Default buttons are cleared so the ellipsis button added next is the only one.
            rie.Buttons.Clear();
            rie.Buttons.Add(ok);
            rie.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = rie;
            this.Editor.EditValueChanged += new System.EventHandler(this.EditValueChanged);
        }
        /// <summary>
        /// Eventhandler für das ButtonPressed-Ereignis.
        /// </summary>
        /// <param name="sender">Das auslösende Objekt.</param>
        /// <param name="e">Eventparameter.</param>
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                // The sender is the button editor of the cell; a value that is not an
                // HttpServiceChannelList reaches the form as null.
                HttpServiceChannelList l = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as HttpServiceChannelList;
                HttpServiceChannelListEditorForm mef = new HttpServiceChannelListEditorForm();
                // Called before showing the form, and WriteUcPosition again after it closes
                // whatever the dialog result.
                this.ReadUcPosition(mef);
                mef.EditValue = l;
                if (mef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only an OK result is written back; Cancel leaves the cell unchanged.
                    this.GetEditValue((sender as DevExpress.XtraEditors.BaseEdit), mef.EditValue);
                }
                this.WriteUcPosition(mef);
                mef.Dispose();
                System.GC.Collect(System.GC.MaxGeneration);
            }
            catch (System.Exception ex)
            {
                // Errors are traced and not rethrown, so the grid stays usable.
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Eventhandler für das EditValueChanged-Ereignis.
        /// </summary>
        /// <param name="sender">Das auslösende Objekt.</param>
        /// <param name="e">Eventparameter.</param>
        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if ((this.EditorContainer != null) && this.ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        /// <summary>
        /// Hilfsmethode, um den Editor-Value zu setzen, wenn die Aufrufmethode über den ButtonEditor erfolgt.
        /// </summary>
        /// <param name="sender">Das auslösende Objekt.</param>
        /// <param name="value">Der neue Editorvalue.</param>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, the cast yields null and the access
                // below throws, which the catch traces.
                DevExpress.XtraVerticalGrid.VGridControl parenteditor = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // With an active in-place editor the value goes into that editor, raising
                // EditValueChanged; otherwise it is written straight into the focused cell.
                if (parenteditor.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    parenteditor.SetCellValue(parenteditor.FocusedRow, parenteditor.FocusedRecord, value);
                }
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }
        /// <summary>
        /// Initialisiert den Sydefen.Editors.HttpService.HttpServiceChannelEditorDescriptor.
        /// </summary>
        /// <param name="PropertyValue">Der zu initialisierende ValueParameter.</param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // Unlike ButtonPressed, no form position is read or written here.
            HttpServiceChannelList l = PropertyValue as HttpServiceChannelList;
            HttpServiceChannelListEditorForm mef = new HttpServiceChannelListEditorForm();
            mef.EditValue = l;
            if (mef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SetEditValue(mef.EditValue);
            }
            mef.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        #endregion

        #endregion
    }
}
