using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.InfluxDbWriter;
using System;
using System.Windows.Forms;


namespace Sydefen.Editors.InfluxDbWriter
{
	public class InfluxDbWriterEditorDescriptor : EditorDescriptor
	{
		/// <summary>
		/// This function gets called in the created editor class, after the 'value' will be setted to IEditor.EditValue.
		/// Editor descriptor classes can do some processing, to initialize the values für your editor.
		/// </summary>
		/// <param name="AType">Type of underlaying value</param>
		/// <param name="value">Current value</param>
		/// <param name="AData">Addtional data for a certain control data</param>
		protected override void Initialize(Type AType, Object value, Object AData)
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit itemEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

			// The text box is disabled so the list can only be changed through the dialog button.
			itemEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
			itemEdit.Buttons.Clear();
			itemEdit.Buttons.Add(button);
			itemEdit.ButtonClick += ButtonPressed;
			this.Editor = itemEdit;
			this.Editor.EditValueChanged += EditValueChanged;
		}


		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{

			try
			{

				// A value that is not an InfluxDbWriterChannelList reaches the form as null.
				InfluxDbWriterChannelList data = ((BaseEdit)sender).EditValue as InfluxDbWriterChannelList;
				InfluxDbWriterChannelsEditorForm form = new InfluxDbWriterChannelsEditorForm();
				// The saved position is applied before ShowDialog so the form opens where it was
				// last closed.
				ReadUcPosition(form);
				form.EditValue = data;

				if (form.ShowDialog() == DialogResult.OK)
				{
					GetEditValue(sender as BaseEdit, form.EditValue);
				}
				// Position and size are saved whether the dialog was confirmed or cancelled, and
				// before Dispose while the form's bounds are still readable.
				WriteUcPositon(form.Name, form.Location.X, form.Location.Y, form.Size.Width, form.Size.Height);
				form.Dispose();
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
				if (EditorContainer != null)
				{
					if (ImmediateChange)
					{
						EditorContainer.PostEditor();
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}


		private void GetEditValue(BaseEdit sender, Object value)
		{

			try
			{
				// The cast yields null when the container is not a VGridControl; the resulting
				// exception is caught and only traced, so the dialog result is lost.
				VGridControl vGrid = EditorContainer as VGridControl;
				// With an open in-place editor the value goes through the editor so
				// EditValueChanged posts it; otherwise the focused grid cell is written directly.
				if (vGrid.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}


		/// <summary>
		/// Shows the channel list editor form for the given value and takes over the result when the form is confirmed.
		/// </summary>
		/// <param name="PropertyValue">Property value</param>
		public override void InvokeEditorForm(Object PropertyValue)
		{
			InfluxDbWriterChannelList data = PropertyValue as InfluxDbWriterChannelList;
			InfluxDbWriterChannelsEditorForm form = new InfluxDbWriterChannelsEditorForm();

			form.EditValue = data;
			if (form.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(form.EditValue);
			}
			form.Dispose();
			GC.Collect(GC.MaxGeneration);
		}


		public override void Dispose()
		{
			// Handlers are detached only when the editor is still the button edit created in
			// Initialize, so the repository item does not keep this descriptor alive.
			if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
			{
				(this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				this.Editor.EditValueChanged -= EditValueChanged;
			}

			base.Dispose();
		}
	}

}
