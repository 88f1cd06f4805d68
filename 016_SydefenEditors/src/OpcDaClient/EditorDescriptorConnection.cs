/*
 * Provides a vertical-grid cell editor for a ServerConnection value: a button edit whose text box
 * cannot be typed into, so the value changes only through a modal ServerEditorForm opened by its
 * ellipsis button. Initialize builds the repository item and hooks ButtonPressed and
 * EditValueChanged. ButtonPressed seeds the form with the cell's current connection and, on OK,
 * passes the result to SetEditValue, which writes it to the open in-place editor or straight into
 * the focused grid cell. EditValueChanged posts the editor to the container because
 * ImmediateChange is set, and Dispose unhooks both handlers.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.OpcDaClient;

namespace Sydefen.Editors.OpcDaClient
{
    public class EditorDescriptorConnection : EditorDescriptor
    {
        /// <summary>
        /// The base runs first, then its Editor is replaced by the button edit built here;
        /// ImmediateChange must be true or EditValueChanged never posts.
        /// </summary>
        protected override void Initialize(Type AType, System.Object value, object AData)
        {
            // * Basisklasse aufrufen
            base.Initialize(AType, value, AData);
            //
            // * ImmediateChange festlegen    
            this.ImmediateChange = true;
            //
            RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is blocked, so the dialog is the only way to enter a value.
            ed.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default button is removed so that only the single ellipsis button remains.
            ed.Buttons.Clear();
            ed.Buttons.Add(button);
            // Dispose removes this same handler, so keep subscription and removal in step.
            ed.ButtonClick += ButtonPressed;
            //
            // * Editor zuweisen
            this.Editor = ed;
            //
            // * EditValueChanged - Ereignis einklinken
            this.Editor.EditValueChanged += EditValueChanged;
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * ButtonPressed
        // * 
        // * ************************************************************************************************
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // sender is the in-place BaseEdit of the cell; if its value is not a ServerConnection,
            // con is null and the form opens with a null EditValue.
            ServerConnection con = (sender as BaseEdit).EditValue as ServerConnection;
            //
            ServerEditorForm fme = new ServerEditorForm();
            // The dialog position is restored before showing and saved after closing, whether or
            // not the user confirmed.
            base.ReadUcPosition(fme);
            //
            fme.EditValue = con;
            //
            if (fme.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //
                SetEditValue(sender as BaseEdit, fme.EditValue);
            }
            base.WriteUcPosition(fme);
            //
            fme.Dispose();
            //
            GC.Collect(GC.MaxGeneration);
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * SetEditValue
        // * 
        // * ************************************************************************************************
        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, grid is null, the access below throws
                // and the exception is only traced, so the cell keeps its old value.
                VGridControl grid = (base.EditorContainer as VGridControl);
                //
                if (grid.ActiveEditor != null)
                {
                    // While an in-place editor is open, the value goes through that editor so its
                    // change event fires and posts it.
                    sender.EditValue = value;
                }
                else
                {
                    // Without an active editor the value is written directly into the focused row
                    // and record.
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                //
                SimpleTrace.Error(ex.ToString());
            }
        }
        //
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * EditValueChanged
        // * 
        // * ************************************************************************************************
        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // dynamic lets any container exposing PostEditor work; one without it throws at
                // run time and is only traced as a warning.
                if (EditorContainer != null && ImmediateChange)
                    (EditorContainer as dynamic).PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        //
        //
        //
        // * ************************************************************************************************
        // * 
        // * Dispose
        // * 
        // * ************************************************************************************************
        public override void Dispose()
        {
            //
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                ((RepositoryItem)(this.Editor as RepositoryItemButtonEdit)).EditValueChanged -= EditValueChanged;
            }
            //
            base.Dispose();
        }
    }
}
