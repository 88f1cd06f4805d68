/*
 * Supplies a property-grid editor for UpnpDeviceProperty values, built as a read-only button edit
 * whose ellipsis opens UpnpDiscoveryEditorForm modally. Initialize creates the editor and
 * subscribes ButtonPressed and EditValueChanged, and Dispose removes both. An accepted result
 * flows through GetEditValue into the active editor or the focused grid cell. EditValueChanged
 * posts editor changes immediately while ImmediateChange is set.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Upnp;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.Upnp
{
	public class UpnpDiscoveryEditorDescriptor : EditorDescriptor
	{
		protected override void Initialize(Type AType, object value, object AData )
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
			EditorButton editButton = new EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis );
			edit.TextEditStyle = TextEditStyles.DisableTextEditor;
			edit.Buttons.Clear();
			edit.Buttons.Add(editButton);
			edit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
			this.Editor = edit;
			this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// Any exception from building, showing or reading the dialog is logged as an error and
			// swallowed.
			try
			{
				UpnpDeviceProperty upnpDeviceProperty = (sender as BaseEdit).EditValue as UpnpDeviceProperty;

				UpnpDiscoveryEditorForm editorForm = new UpnpDiscoveryEditorForm();
				ReadUcPosition(editorForm);

				editorForm.EditValue = upnpDeviceProperty;
				if (editorForm.ShowDialog() == DialogResult.OK)
				{
					GetEditValue(sender as BaseEdit, editorForm.EditValue);
				}

				WriteUcPosition(editorForm);
				editorForm.Dispose();
				GC.Collect(GC.MaxGeneration);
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
				if ((EditorContainer != null) && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl vgc = EditorContainer as VGridControl;
				// With an in-place editor open, writing to it raises EditValueChanged, which posts
				// the value to the grid; with none open, the cell is set directly on the focused
				// row and record.
				if (vgc.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}



		public override void Dispose()
		{
			// Removing a new delegate works because delegates compare equal by target and method,
			// so both subscriptions from Initialize are detached before the base disposes.
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}

			base.Dispose();
		}
	}
}
