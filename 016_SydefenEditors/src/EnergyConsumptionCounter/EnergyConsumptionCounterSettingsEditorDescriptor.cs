/*
 * Provides a vertical-grid cell editor for EnergyConsumptionCounterSettings, shown as a read-only
 * box with an ellipsis button. The button opens a modal settings form. On OK, the result goes into
 * the open in-place editor, or straight into the focused grid cell when no editor is active. Value
 * changes are posted to the grid at once.
 */
using System;
using System.ComponentModel;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.EnergyConsumptionCounter
{
	public class EnergyConsumptionCounterSettingsEditorDescriptor : EditorDescriptor
	{	
		/// <summary>
		/// initialize descriptor
		/// </summary>
		/// <param name="AType">value type</param>
		/// <param name="value">value with same type</param>
		protected override void Initialize( Type AType, object value, object AData )
		{
			base.Initialize( AType, value, AData );

			ImmediateChange = true;
			CreateMultipleTimes = true;

			//---- create repository item
			RepositoryItemButtonEdit NewEditor = new RepositoryItemButtonEdit();

			EditorButton ebtnEdit = new EditorButton(ButtonPredefines.Ellipsis);
			// Typing is disabled, so the value can change only through the dialog.
			NewEditor.TextEditStyle = TextEditStyles.DisableTextEditor ;
			// The default buttons are removed so that the ellipsis is the only button.
			NewEditor.Buttons.Clear();
			NewEditor.Buttons.Add( ebtnEdit ) ;
			NewEditor.ButtonClick += ButtonPressed;

			Editor = NewEditor;
			Editor.EditValueChanged += EditValueChanged; 
		}

		private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
		{
			EnergyConsumptionCounterSettingsEditorForm EditingForm = new EnergyConsumptionCounterSettingsEditorForm();
			// The cell's settings go into the dialog; OK writes the edited settings back.
			EditingForm.EditValue = ((BaseEdit)sender).EditValue as Sydefen.Definitions.EnergyConsumptionCounter.EnergyConsumptionCounterSettings;
			// Cancel leaves the cell value as it was.
			if (EditingForm.ShowDialog() == DialogResult.OK)
				GetEditValue((BaseEdit)sender, EditingForm.EditValue);
			EditingForm.Dispose();
			GC.Collect( GC.MaxGeneration );
		}

		private void GetEditValue( BaseEdit sender, object value )
		{
			try
			{
				VGridControl valueControl = EditorContainer as VGridControl;
				// Assigning to the active editor raises EditValueChanged, which posts the value.
				// Without an active editor, the value is written directly to the focused row and
				// record. Any exception, for example when the container is not a VGridControl, is
				// logged as an error.
				if( valueControl.ActiveEditor != null )
				{
					sender.EditValue = value;				  
				}
				else
				{
					valueControl.SetCellValue( valueControl.FocusedRow, valueControl.FocusedRecord, value );
				}
				
			}
			catch (Exception E)
			{
				SimpleTrace.Error(E.ToString());
			}
		}


		private void EditValueChanged(Object sender, EventArgs e)
		{
		
			try
			{
			  // The post is skipped while the descriptor is not attached to a container.
			  if ( EditorContainer != null && ImmediateChange )
				EditorContainer.PostEditor();
			}
			catch (Exception E)
			{
				SimpleTrace.Warning(E.ToString());
			}
		}

		/// <summary>
		/// dispose descriptor
		/// </summary>
		public override void Dispose()
		{
			// Both handlers added in Initialize are detached, so the repository item no longer
			// references this descriptor.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
	}
}
