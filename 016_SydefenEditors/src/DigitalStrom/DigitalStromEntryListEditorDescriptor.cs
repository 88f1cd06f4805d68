/*
 * Supplies a property-grid editor for DigitalStromChannelList values. Initialize builds a
 * read-only button edit whose only button opens DigitalStromChannelListEditorForm as a modal
 * dialog. When the dialog returns OK, GetEditValue writes the result into the open in-place editor
 * or straight into the focused vertical-grid cell, and EditValueChanged then posts it to the
 * container. InvokeEditorForm shows the same dialog outside a cell and stores the result through
 * SetEditValue, while Dispose unhooks the handlers attached in Initialize.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.UI.EditorControls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.DigitalStrom;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.DigitalStrom
{
    public class DigitalStromEntryListEditorDescriptor : EditorDescriptor
    {
        public DigitalStromEntryListEditorDescriptor() : base()
        {
        }


        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged checks this flag, so each new value is posted to the container at
            // once rather than when focus leaves the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rep = new RepositoryItemButtonEdit();
            EditorButton Button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo);

            // Typing in the cell is blocked, so the list can change only through the dialog opened
            // by the button.
            rep.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing first leaves the combo button as the only one, so every ButtonClick
            // reaching ButtonPressed comes from it.
            rep.Buttons.Clear();
            rep.Buttons.Add(Button);
            rep.ButtonClick += ButtonPressed;

            this.Editor = rep;
            this.Editor.EditValueChanged += EditValueChanged;
        }


        void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The as cast yields null when the cell holds anything other than a
            // DigitalStromChannelList, and the form then receives null.
            DigitalStromChannelList value = ((BaseEdit)sender).EditValue as DigitalStromChannelList;
            DigitalStromChannelListEditorForm f = new DigitalStromChannelListEditorForm();
            // Runs before ShowDialog, and WriteUcPosition runs after the dialog closes, whether
            // the user confirmed or cancelled.
            ReadUcPosition(f);

            f.EditValue = value;
            // Only OK writes back; any other result leaves the cell value unchanged.
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                GetEditValue((BaseEdit)sender, f.EditValue);
            WriteUcPosition(f);

            f.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If EditorContainer is not a VGridControl, grid is null, the next line throws,
                // and the catch logs an error without changing the value.
                var grid = this.EditorContainer as VGridControl;
                // While an in-place editor is open, the value goes through it and raises
                // EditValueChanged; otherwise the focused row and record are set directly.
                if (grid.ActiveEditor != null)
                    sender.EditValue = value;
                else 
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    // PostEditor commits the in-place editor's value to the grid; a failure is
                    // only logged as a warning.
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            // Unlike ButtonPressed, this path has no sender editor and no saved form position.
            DigitalStromChannelList value = PropertyValue as DigitalStromChannelList;
            DigitalStromChannelListEditorForm f = new DigitalStromChannelListEditorForm();
            f.EditValue= value;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue(f.EditValue);
            f.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }


        public override void Dispose()
        {
            // Both handlers are removed only when Editor is still a RepositoryItemButtonEdit, as
            // Initialize created it.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
