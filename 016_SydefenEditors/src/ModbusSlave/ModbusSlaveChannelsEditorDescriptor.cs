/*
 * Edits a ModbusSlaveChannelList in a property grid through a read-only button edit whose ellipsis
 * opens a modal ModbusSlaveChannelListEditorForm. The form receives the current list. Only an OK
 * result writes the form's value back, either through the active in-place editor or directly into
 * the focused grid cell. While ImmediateChange is set, every value change is posted to the
 * container at once. InvokeEditorForm shows the same dialog without a grid editor, and Dispose
 * detaches both handlers.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;

namespace Sydefen.Editors.ModbusSlave
{
    public class ModbusSlaveChannelsEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public ModbusSlaveChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;  
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit e = new RepositoryItemButtonEdit();
            EditorButton ebtn = new EditorButton(ButtonPredefines.Ellipsis);
            // With typing disabled, the list can change only through the dialog.
            e.TextEditStyle = TextEditStyles.DisableTextEditor;
            e.Buttons.Clear();
            e.Buttons.Add(ebtn);
            e.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            this.Editor = e;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ModbusSlaveChannelList data = (sender as BaseEdit).EditValue as ModbusSlaveChannelList;

            ModbusSlaveChannelListEditorForm fo = new ModbusSlaveChannelListEditorForm();
            // The position is read before showing and written back after closing, whatever the
            // dialog result.
            ReadUcPosition(fo);

            fo.EditValue = data;
            
            if (fo.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(sender as BaseEdit, fo.EditValue);
            }

            WriteUcPosition(fo);
            fo.Dispose();
            // Runs after every dialog, including a cancelled one.
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // When an in-place editor is active, the value goes through it. Otherwise it is
                // written to the focused row and record. Exceptions are logged as errors, not
                // thrown.
                VGridControl vgrid = EditorContainer as VGridControl;
                if (vgrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception exc)
            {
                SimpleTrace.Warning(exc.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            ModbusSlaveChannelList data = PropertyValue as ModbusSlaveChannelList;
            ModbusSlaveChannelListEditorForm fo = new ModbusSlaveChannelListEditorForm();

            fo.EditValue = data;

            if (fo.ShowDialog() == DialogResult.OK)
            {
                // Calls the base single-argument SetEditValue rather than the private grid
                // overload.
                this.SetEditValue(fo.EditValue);
            }

            fo.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Delegates compare by target and method, so these new instances detach the ones added
            // in Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
