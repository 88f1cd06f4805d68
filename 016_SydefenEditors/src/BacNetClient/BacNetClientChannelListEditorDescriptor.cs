/*
 * Supplies a property-grid editor for a BacNetClientChannelList: a read-only button edit whose
 * ellipsis button opens a modal list-editor form. ButtonPressed passes the cell's current value to
 * the form, restores and saves the form's position, and on OK writes the result back through
 * SetEditValue. EditValueChanged then posts the editor so the new value reaches the bound object.
 * Dispose detaches the two handlers that Initialize attaches.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetClient;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.BacNetClient
{
	public class BacNetClientChannelListEditorDescriptor : EditorDescriptor
	{
		public BacNetClientChannelListEditorDescriptor()
			: base()
		{
		}

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

			// ImmediateChange is what lets EditValueChanged post each change as soon as it
			// happens.
			this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit lRIButtonEdit = new RepositoryItemButtonEdit();
			EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
			// With the text disabled, the list can only be changed through the dialog.
			lRIButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
			lRIButtonEdit.Buttons.Clear();
			lRIButtonEdit.Buttons.Add(button);
			lRIButtonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
			Editor = lRIButtonEdit;
			Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// The 'as' casts give null when the cell holds something other than a channel list,
			// and the form then receives null.
			BacNetClientChannelList channelList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as BacNetClientChannelList;

			BacNetClientChannelListEditorForm formList = new BacNetClientChannelListEditorForm();
			ReadUcPosition(formList);
			formList.EditValue = channelList;
			if (formList.ShowDialog() == DialogResult.OK)
			{
				SetEditValue((sender as DevExpress.XtraEditors.BaseEdit), formList.EditValue);
			}
			WriteUcPosition(formList);
			formList.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
		{
			try
			{
				VGridControl lGrid = (this.EditorContainer as VGridControl);
				// With an in-place editor open, setting its EditValue raises EditValueChanged,
				// which posts it; with no editor open, the value goes straight into the focused
				// row and record.
				if (lGrid.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					lGrid.SetCellValue(lGrid.FocusedRow, lGrid.FocusedRecord, value);
				}
			}
			catch (Exception exc)
			{
				// Exceptions here are logged and swallowed, so a failed write leaves the cell
				// unchanged.
				SimpleTrace.Error(exc.ToString());
			}
		}



		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (EditorContainer != null && ImmediateChange == true)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Warning(exc.ToString());
			}
		}

		/// <summary>
		/// Opens the same dialog without a grid cell and hands an accepted result to the inherited
		/// single-argument SetEditValue.
		/// </summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			BacNetClientChannelList channelList = (PropertyValue as BacNetClientChannelList);
			BacNetClientChannelListEditorForm lFormStringArray = new BacNetClientChannelListEditorForm();
			lFormStringArray.EditValue = channelList;
			if (lFormStringArray.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(lFormStringArray.EditValue);
			}
			lFormStringArray.Dispose();
			GC.Collect(GC.MaxGeneration);
		}


		public override void Dispose()
		{
			// The type check guards the casts, because Editor is only a RepositoryItemButtonEdit
			// after Initialize has run.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}

	}
}
