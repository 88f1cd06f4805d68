using System;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.Salto
	{
	/// <summary>
	/// editor descriptor for a list of Salto entities
	/// </summary>
	public class EditorDescriptorScanner :
		Definitions.EditorDescriptor
		{
		/// <summary>
		/// the default constructor
		/// </summary>
		public EditorDescriptorScanner()
			{
			}

		/// <summary>
		/// initialize the editor for the type given
		/// </summary>
		/// <param name="AType">

		/// property type for which the editor is for</param>
		/// <param name="AData">

		/// host form for the editor</param>
		protected override void Initialize(Type AType, object value, object AData)
			{
			base.Initialize(AType, value, AData);

			// ImmediateChange lets EditValueChanged post each new value to the container at once.
			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
			EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
			// Text cannot be typed; the value changes only through the ellipsis dialog.
			lEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			lEditor.Buttons.Clear();
			lEditor.Buttons.Add(lButton);

			lEditor.ButtonClick += this.ButtonPressed;

			Editor = lEditor;
			Editor.EditValueChanged += this.EditValueChanged;
			}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
			{
			// A value that is not a SaltoEntityList reaches the form as null.
			Definitions.Salto.SaltoEntityList enties = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as Definitions.Salto.SaltoEntityList;

			SaltoEntityEditorForm lForm = new SaltoEntityEditorForm();

			// The stored position is applied before showing and saved after closing, whatever the
			// dialog result.
			ReadUcPosition(lForm);

			lForm.EditValue = enties;

			if (lForm.ShowDialog() == DialogResult.OK)
				{
				GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, lForm.EditValue);
				}

			WriteUcPosition(lForm);

			lForm.Dispose();

			GC.Collect(GC.MaxGeneration);
			}

		/// <summary>
		/// show the editor form for the value given
		/// </summary>
		/// <param name="PropertyValue">
		///  value to be edited</param>
		public override void InvokeEditorForm(object PropertyValue)
			{
			//execute the separate editor form for modifing the properties...

			Definitions.Salto.SaltoEntityList entities = PropertyValue as Definitions.Salto.SaltoEntityList;

			SaltoEntityEditorForm lForm = new SaltoEntityEditorForm();

			lForm.EditValue = entities;

			if (lForm.ShowDialog() == DialogResult.OK)
				{
				SetEditValue(lForm.EditValue);
				}

			lForm.Dispose();

			GC.Collect(GC.MaxGeneration);
			}

		/// <summary>
		/// get the result of the editor form...
		/// </summary>
		private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
			{
			// Any failure, including a container that is not a VGridControl, is only traced and
			// the value is dropped.
			try
				{
				DevExpress.XtraVerticalGrid.VGridControl grid = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

				// An open in-place editor takes the value, raising EditValueChanged to post it;
				// otherwise the focused cell is written directly.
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
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				}
			}

		private void EditValueChanged(object sender, EventArgs e)
			{
			try
				{
				if (EditorContainer != null && ImmediateChange)	// after initialize maybe container or value gone....
					{
					EditorContainer.PostEditor();
					}
				}
			catch (Exception ex)
				{
				Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
				}
			}

		/// <summary>
		/// dispose data
		/// </summary>
		public override void Dispose()
			{
			// Detach the handlers attached in Initialize so the repository item no longer refers
			// to this descriptor.
			if (Editor is RepositoryItemButtonEdit)
				{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= this.ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
				}

			base.Dispose();
			}
		}
	}
