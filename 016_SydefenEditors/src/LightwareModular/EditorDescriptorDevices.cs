/*
 * A property-grid editor for a LightwareModular device list: the value is shown read-only, and its
 * ellipsis button opens a DevicesForm dialog. Initialize builds the button editor and wires
 * ButtonPressed and EditValueChanged, and Dispose unwires both. A confirmed dialog writes the
 * value back through the grid, and each value change is posted straight away.
 */
using System;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.LightwareModular;

namespace Sydefen.Editors.LightwareModular
	{
	public class EditorDescriptorDevices : EditorDescriptor
		{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public EditorDescriptorDevices()
			{
			}

		protected override void Initialize(Type AType, object value, object AData)
			{
			base.Initialize(AType, value, AData);

			// With ImmediateChange set, EditValueChanged posts every change to the container at
			// once.
			ImmediateChange = true; 
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();

			EditorButton buttont = new EditorButton(ButtonPredefines.Ellipsis);
			// Typing is disabled, so the list can only be changed through the dialog.
			rie.TextEditStyle = TextEditStyles.DisableTextEditor;
			rie.Buttons.Clear();
			rie.Buttons.Add(buttont);
			rie.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

			Editor = rie;
			Editor.EditValueChanged += EditValueChanged;
			}

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
			{
			// The cast uses as, so a value of another type reaches the dialog as null.
			LightwareModularDeviceList gp = (((BaseEdit)sender).EditValue as LightwareModularDeviceList);

			DevicesForm form = new DevicesForm();
			ReadUcPosition(form);
			form.EditValue = gp;
			if(form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
				// Only an OK result writes back; cancelling leaves the cell unchanged.
				SetEditValue((BaseEdit)sender, form.EditValue);
                }

			// Runs whatever the dialog result, after the value has been written.
			WriteUcPosition(form);
			form.Dispose();
			System.GC.Collect(System.GC.MaxGeneration);
			}

		private void SetEditValue(BaseEdit sender, object value)
			{
			try
				{
				VGridControl grid = EditorContainer as VGridControl;
				// With an open in-place editor, the value goes into that editor; otherwise it is
				// written to the focused row and record.
				if (grid.ActiveEditor != null)
					sender.EditValue = value;
				else
					grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
				}
            catch (Exception ex)
				{
				// Any exception here, including one from a container that is not a VGridControl,
				// is logged rather than thrown.
				SimpleTrace.Error(ex.ToString());
				}
			}

		private void EditValueChanged( object sender, EventArgs e)
			{
			try
				{
				if (EditorContainer != null && ImmediateChange)
					(EditorContainer  as dynamic).PostEditor();		
				}
			catch (Exception ex)
				{
				SimpleTrace.Warning(ex.ToString());
				}
			}

		public override void Dispose()
            {
			if (Editor is RepositoryItemButtonEdit)
                {
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
                }
            base.Dispose();
            }
        }
	}
