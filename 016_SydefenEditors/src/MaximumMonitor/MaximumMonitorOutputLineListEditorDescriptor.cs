/*
 * Supplies a grid cell editor for an OutputLineList value that shows only an ellipsis button.
 * Pressing the button opens a modal editor form seeded with the current value, and accepting the
 * dialog writes the result back. Initialize builds the button editor and wires ButtonPressed and
 * EditValueChanged, and Dispose unhooks them before the base cleanup. Accepted values go to the
 * open in-place editor if there is one, otherwise straight into the focused grid cell.
 * InvokeEditorForm offers the same dialog outside the grid and passes the result to the base
 * SetEditValue.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;
using Sydefen.Definitions;
using System;
using System.Windows.Forms;


namespace Sydefen.Editors.MaximumMonitor
{
	public class MaximumMonitorOutputLineListEditorDescriptor : EditorDescriptor
	{
		protected override void Initialize (Type AType, object value, object AData)
		{
			base.Initialize (AType, value, AData);
			this.ImmediateChange = true;
			this.CreateMultipleTimes = true;

			//--- Editor ---
			RepositoryItemButtonEdit LEditor = new RepositoryItemButtonEdit ();
			EditorButton LButton = new EditorButton (ButtonPredefines.Ellipsis);
			// With the text box hidden, the cell shows no typed input, so the list can only be
			// changed through the dialog.
			LEditor.TextEditStyle = TextEditStyles.HideTextEditor;
			// Removing the default buttons leaves the ellipsis as the single button.
			LEditor.Buttons.Clear ();
			LEditor.Buttons.Add (LButton);
			LEditor.ButtonClick += this.ButtonPressed;
			this.Editor = LEditor;
			this.Editor.EditValueChanged += this.EditValueChanged;
		}

		private void ButtonPressed (object sender, ButtonPressedEventArgs e)
		{
			Sydefen.Definitions.MaximumMonitor.OutputLineList    LOrgValue          = (sender as BaseEdit).EditValue as Sydefen.Definitions.MaximumMonitor.OutputLineList;
			MaximumMonitorOutputLineListEditorForm               LUserControlForm   = new MaximumMonitorOutputLineListEditorForm ();

			base.ReadUcPosition (LUserControlForm);
			LUserControlForm.EditValue = LOrgValue;
			if (LUserControlForm.ShowDialog () == DialogResult.OK)
			{
				this.SetEditValue (sender as BaseEdit, LUserControlForm.EditValue);
			}
			base.WriteUcPosition (LUserControlForm);
			LUserControlForm.Dispose ();
			GC.Collect (GC.MaxGeneration);
		}

		private void SetEditValue (BaseEdit sender, object value)
		{
			try
			{
				VGridControl   LVGridControl   = this.EditorContainer as VGridControl;

				// Setting an open editor's EditValue raises EditValueChanged, which posts it. With
				// no active editor, the value is written directly to the focused row and record
				// instead.
				if (LVGridControl.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					LVGridControl.SetCellValue(LVGridControl.FocusedRow, LVGridControl.FocusedRecord, value);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error (e.ToString());
			}
		}

		private void EditValueChanged (object sender, EventArgs e)
		{
			try
			{
				if (this.EditorContainer != null && ImmediateChange == true)
				{
					// Posting pushes the editor's value into the grid at once rather than waiting
					// for the cell to lose focus.
					this.EditorContainer.PostEditor();
				}
			}
			catch (Exception e1)
			{
				SimpleTrace.Warning(e1.ToString());
			}
		}

		public override void  InvokeEditorForm (object PropertyValue)
		{
			Sydefen.Definitions.MaximumMonitor.OutputLineList    LValue             = null;
			Sydefen.Definitions.MaximumMonitor.OutputLineList    LOrgValue          = PropertyValue as Sydefen.Definitions.MaximumMonitor.OutputLineList;
			MaximumMonitorOutputLineListEditorForm               LUserControlForm   = new MaximumMonitorOutputLineListEditorForm ();

			LUserControlForm.EditValue = LOrgValue;
			if (LUserControlForm.ShowDialog () == DialogResult.OK)
			{
				LValue = LUserControlForm.EditValue;
				base.SetEditValue (LUserControlForm.EditValue);
			}
			LUserControlForm.Dispose ();
			GC.Collect (GC.MaxGeneration);
		}

		public override void Dispose ()
		{
			// The type check also skips unhooking when Editor is null.
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(this.Editor as RepositoryItemButtonEdit).EditValueChanged -= this.EditValueChanged;
			}
			base.Dispose ();
		}
	}
}
