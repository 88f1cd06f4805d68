/*
 * Supplies a property-grid editor for a Modbus channel list. The grid cell shows an ellipsis
 * button, and its text cannot be typed into. The button opens a modal channel-list form.
 * Initialize builds the repository item and wires its button and value-change handlers, and
 * Dispose unhooks them. A confirmed dialog value is written back through the active cell editor or
 * straight into the focused grid cell, and each value change is posted to the container at once.
 * InvokeEditorForm opens the same dialog without the button and stores the result through the base
 * class.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.WagoPfcNew
{
	public class WagoPfcNewChannelListEditorDescriptor : EditorDescriptor
	{
		#region Construction
		public WagoPfcNewChannelListEditorDescriptor()
		{
		}
		#endregion Construction
		#region Overrides

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

            // EditValueChanged reads this flag. While it is true, every edit is posted to the
            // container immediately instead of waiting for focus to leave the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;

			RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
			EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);

			// With text editing disabled, the list can only be changed through the dialog opened
			// by the ellipsis button.
			repositoryItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
			repositoryItemButtonEdit.Buttons.Clear();
			repositoryItemButtonEdit.Buttons.Add(button);
			repositoryItemButtonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
			Editor = repositoryItemButtonEdit;
			Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
            ModbusChannelList modbusChannelList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as ModbusChannelList;
			WagoPfcNewChannelListEditorForm form = new WagoPfcNewChannelListEditorForm();
			base.ReadUcPosition(form);
			form.EditValue = modbusChannelList;
			// Cancelling leaves the cell value unchanged, but the form position is still saved
			// afterwards.
			if (form.ShowDialog() == DialogResult.OK)
			{
                SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, form.EditValue);
			}
			base.WriteUcPosition(form);

			form.Dispose();
			GC.Collect();
		}

        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If an in-place editor is open, its EditValue is set so that the grid posts it.
                // Otherwise the value goes directly into the focused row and record. Any exception
                // is only logged as an error.
                VGridControl grid = EditorContainer as VGridControl;

                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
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
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

		public override void InvokeEditorForm(Object PropertyValue)
		{
			ModbusChannelList modbusChannelList = PropertyValue as ModbusChannelList;
			WagoPfcNewChannelListEditorForm form = new WagoPfcNewChannelListEditorForm();
			form.EditValue = modbusChannelList;

			if (form.ShowDialog() == DialogResult.OK)
			{
				base.SetEditValue(form.EditValue);
			}

			form.Dispose();
			GC.Collect();
		}

		public override void Dispose()
		{
			// Handlers are detached only while Editor is still a button repository item, and this
			// happens before base disposal runs.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                Editor.EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
		#endregion Overrides
	}
}
