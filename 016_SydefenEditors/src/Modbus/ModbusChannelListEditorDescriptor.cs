/*
 * Provides a property-grid editor for a ModbusChannelList: a read-only button edit whose ellipsis
 * button opens a modal ModbusChannelListEditorForm. Initialize builds the repository item and
 * hooks its events, and Dispose unhooks them. The button handler and InvokeEditorForm both load
 * the dialog with the current list and write the result back only on OK.
 */
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sydefen.Editors.Modbus
{
	public class ModbusChannelListEditorDescriptor : EditorDescriptor
	{
		public ModbusChannelListEditorDescriptor()
		{
		}

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit UserEditor = new RepositoryItemButtonEdit();
			DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Ellipsis);
			// With text input disabled, the list can be changed only through the dialog.
			UserEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
			UserEditor.Buttons.Clear();
			UserEditor.Buttons.Add(button);
			UserEditor.ButtonClick += ButtonPressed;
			Editor = UserEditor;
			// Because ImmediateChange is true, each value change is posted to the container at
			// once.
			Editor.EditValueChanged += EditValueChanged;
		}

		void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			ModbusChannelList List = (sender as BaseEdit).EditValue as ModbusChannelList;

			var popup = new ModbusChannelListEditorForm();
			base.ReadUcPosition(popup);

			popup.EditValue = List;

			// Cancelling leaves the original list untouched.
			if (popup.ShowDialog() == DialogResult.OK)
			{
				SetEditValue((sender as BaseEdit), popup.EditValue);
			}

			base.WriteUcPosition(popup);
			popup.Dispose();
			GC.Collect(GC.MaxGeneration);
		}
		private void SetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl vgrid = EditorContainer as VGridControl;
				// With an active editor, the value goes through the control, which raises
				// EditValueChanged. Otherwise it is written straight into the focused row and
				// record cell.
				if (vgrid.ActiveEditor != null)
					sender.EditValue = value;
				else
				{
					vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				// A failure is logged instead of thrown, for example when the container is not a
				// VGridControl and vgrid is null.
				SimpleTrace.Error(ex.ToString());
			}
		}

		void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (EditorContainer != null && ImmediateChange)
					EditorContainer.PostEditor();
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}
		public override void InvokeEditorForm(object PropertyValue)
		{
			ModbusChannelList List = PropertyValue as ModbusChannelList;

			var popup = new ModbusChannelListEditorForm();
			popup.EditValue = List;

			base.ReadUcPosition(popup);

			if (popup.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(popup.EditValue);
			}

			base.WriteUcPosition(popup);
			popup.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		public override void Dispose()
		{
			// This removes the handlers added in Initialize so the shared repository item no
			// longer calls into this descriptor.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}

			base.Dispose();
		}
	}
}
