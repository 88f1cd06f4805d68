/*
 * Edits a VoxnetZoneList property in a vertical grid through an ellipsis button that opens
 * VoxnetZoneListEditorForm. Initialize sets up a button editor with a disabled text box and hooks
 * ButtonPressed and EditValueChanged. After OK, GetEditValue writes the list into the open editor
 * or the focused cell, and EditValueChanged posts it to the container immediately. Dispose removes
 * both handlers before base cleanup.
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
    public class VoxnetZoneListEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag, so true means every change is committed to the
            // container immediately.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit btn = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // The only way to change the list is the dialog, because typing is disabled.
            btn.TextEditStyle = TextEditStyles.DisableTextEditor;
            btn.Buttons.Clear();
            btn.Buttons.Add(eb);
            btn.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = btn;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A non-VoxnetZoneList value is handed to the form as null.
            VoxnetZoneList list = (sender as BaseEdit).EditValue as VoxnetZoneList;

            VoxnetZoneListEditorForm ef = new VoxnetZoneListEditorForm();
            // The form goes to ReadUcPosition before display and to WriteUcPosition after closing,
            // whatever the result.
            ReadUcPosition(ef);
            ef.EditValue = list;
            // Any result but OK keeps the existing value.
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
                // When the container is not a VGridControl, vg is null, and the exception that
                // follows is caught and logged.
                VGridControl vg = this.EditorContainer as VGridControl;
                // An active in-place editor receives the value. Without one, it is written to the
                // focused row and record.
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
                // Posting happens only with a container present and ImmediateChange set, and
                // errors become warnings.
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

        #region IDisposable Member

        public override void Dispose()
        {
            // Unhooks the two handlers that Initialize added.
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
