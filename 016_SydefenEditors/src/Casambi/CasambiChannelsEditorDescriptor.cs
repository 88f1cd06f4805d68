/*
 * Provides a property-grid editor for a CasambiChannelList as a button edit with typing disabled
 * and a single ellipsis button. Clicking the button opens a modal CasambiChannelsEditorForm with
 * the current value and saves its position through the base class. On OK, the result goes into the
 * active in-place editor or straight into the focused grid cell. InvokeEditorForm opens the same
 * form for a value passed in and stores the result through SetEditValue. Edit value changes are
 * posted to the container at once, and Dispose unhooks both handlers before the base cleanup.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Casambi;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.Casambi
{  
    public class CasambiChannelsEditorDescriptor : EditorDescriptor
    {
        public CasambiChannelsEditorDescriptor() : base() { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit rpe = new RepositoryItemButtonEdit();
            // The value can change only through the dialog, never by typing.
            rpe.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Removes the default button so the ellipsis is the only one.
            rpe.Buttons.Clear();
            EditorButton bt = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            rpe.Buttons.Add(bt);

            rpe.ButtonClick += ButtonPressed;
            this.Editor = rpe;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The as cast gives null for any value that is not a CasambiChannelList, and the form
            // then receives null.
            var edit = (sender as BaseEdit).EditValue as CasambiChannelList;
            using (CasambiChannelsEditorForm f = new CasambiChannelsEditorForm())
            {
                // Restores the saved form position. WriteUcPosition below stores it again even
                // when the dialog is cancelled.
                base.ReadUcPosition(f);
                f.EditValue = edit;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    GetEditValue(sender as BaseEdit, f.EditValue);
                }
                base.WriteUcPosition(f);
            }
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Unlike ButtonPressed, this neither restores nor saves the form position, and the result
        /// is stored through SetEditValue instead of the grid.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            var edit = PropertyValue as CasambiChannelList;
            using (CasambiChannelsEditorForm f = new CasambiChannelsEditorForm())
            {
                f.EditValue = edit;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    SetEditValue(f.EditValue);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, grid is null, and the resulting
                // exception is caught and logged below.
                VGridControl grid = this.EditorContainer as VGridControl;
                // While an in-place editor is open, the value is assigned to it. Otherwise it is
                // written directly into the cell of the focused row and record.
                if (grid.ActiveEditor != null) 
                { 
                    sender.EditValue = value; 
                } else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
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
                if ((this.EditorContainer != null) &&(ImmediateChange))
                this.EditorContainer.PostEditor();
            } catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            
        }

        public override void Dispose()
        {
            // The type check guards the casts. Removing the handlers stops the repository item
            // from keeping a reference to this descriptor.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
