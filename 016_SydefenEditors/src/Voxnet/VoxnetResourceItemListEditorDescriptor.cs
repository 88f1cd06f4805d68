/*
 * Edits a VoxnetResourceItemList property in a vertical grid through an ellipsis button that opens
 * VoxnetResourceItemListEditorForm. Initialize creates a button editor whose text cannot be typed
 * into and hooks ButtonPressed and EditValueChanged. An accepted result reaches the active editor
 * or the focused cell through GetEditValue, and EditValueChanged commits it to the container
 * immediately. InvokeEditorForm shows the form without the grid and saves through the base class,
 * and Dispose unhooks the handlers.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using Sydefen.Definitions.Voxnet;

namespace Sydefen.Editors.Voxnet
{
    public class VoxnetResourceItemListEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // Setting this flag to true makes EditValueChanged post every change to the container
            // right away.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit btn = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is blocked, so the list changes only through the dialog.
            btn.TextEditStyle = TextEditStyles.DisableTextEditor;
            btn.Buttons.Clear();
            btn.Buttons.Add(eb);
            btn.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = btn;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value of another type reaches the form as null.
            VoxnetResourceItemList list = (sender as BaseEdit).EditValue as VoxnetResourceItemList;

            VoxnetResourceItemListEditorForm ef = new VoxnetResourceItemListEditorForm();
            // The form is passed to ReadUcPosition before it is shown and to WriteUcPosition after
            // it closes, whatever the result.
            ReadUcPosition(ef);
            ef.EditValue = list;
            // Only OK applies the form's value. Cancel leaves the cell unchanged.
            if (ef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, ef.EditValue);
            }
            WriteUcPosition(ef);
            ef.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // A container that is not a VGridControl leaves vg null, and the exception this
                // causes is caught and logged as an error.
                VGridControl vg = this.EditorContainer as VGridControl;
                // An open in-place editor takes the value directly. Otherwise the focused row and
                // record receive it through SetCellValue.
                if (vg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);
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
                // Posting needs a container and the ImmediateChange flag. Failures are logged as
                // warnings rather than rethrown.
                if(this.EditorContainer != null && this.ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            VoxnetResourceItemList list = PropertyValue as VoxnetResourceItemList;

            VoxnetResourceItemListEditorForm ef = new VoxnetResourceItemListEditorForm();
            ef.EditValue = list;
            if (ef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The result is stored through the base class because no grid cell is involved
                // here.
                base.SetEditValue(ef.EditValue);
            }
            ef.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        #region IDisposable Member

        public override void Dispose()
        {
            // Detaches both handlers that Initialize attached before the base class disposes.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= this.ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= this.EditValueChanged;
            }
            base.Dispose();
        }

        #endregion
    }
}
