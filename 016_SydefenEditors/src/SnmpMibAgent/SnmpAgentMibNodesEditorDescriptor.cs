/*
 * Lets a grid property of type SnmpMibNodeList be edited through a modal
 * SnmpAgentMibNodesEditorForm. The cell shows an ellipsis button and does not accept typed text.
 * Pressing the button opens the form with the cell's current value. Only an OK result is written
 * back, either to the active editor or to the focused grid cell. Each value change is posted to
 * the container right away. InvokeEditorForm opens the same form without the grid and stores its
 * result through SetEditValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.SnmpMibAgent
{
	/// <summary>
	/// Summary description for SnmpAgentMibNodesEditorDescriptor.
	/// </summary>
	public class SnmpAgentMibNodesEditorDescriptor : EditorDescriptor
	{
		public SnmpAgentMibNodesEditorDescriptor() 
		{
		}

		protected override void Initialize (Type AType, object value, object AData)
		{                      
			base.Initialize (AType, value, AData);
			// ImmediateChange makes the EditValueChanged handler post each change to the container
			// right away.
			ImmediateChange = true;
			CreateMultipleTimes = true;
			
			RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit ();
			EditorButton button = new EditorButton (ButtonPredefines.Ellipsis);

			// Typing in the cell is disabled, so the list can only be changed through the form.
			editor.TextEditStyle = TextEditStyles.DisableTextEditor;
			editor.Buttons.Clear ();
			editor.Buttons.Add (button);
			editor.ButtonClick += new ButtonPressedEventHandler (ButtonPressed);

			this.Editor = editor;
            this.Editor.EditValueChanged += new System.EventHandler(EditValueChanged);
        }

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			SnmpMibNodeList item = ((BaseEdit) sender).EditValue as SnmpMibNodeList;
			SnmpAgentMibNodesEditorForm form = new SnmpAgentMibNodesEditorForm ();
			// The form's position is restored before it is shown and saved after it closes,
			// whether or not the user confirmed.
			ReadUcPosition(form);
			form.EditValue = item;
			if (form.ShowDialog () == DialogResult.OK)
				GetEditValue ((BaseEdit) sender, form.EditValue);
            WriteUcPosition(form);
			form.Dispose ();
			// Runs a full collection after each dialog closes.
			GC.Collect(GC.MaxGeneration);
		}

		/// <summary>
		/// Writes a value confirmed in the form back to the grid. If the container is not a
		/// VGridControl, the cast gives null and the exception is logged, so the value is dropped.
		/// </summary>
		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl container = EditorContainer as VGridControl;
				// With an active in-place editor, the value goes through that editor; otherwise it
				// goes directly into the focused row and record.
				if ((container.ActiveEditor != null))
				{
					sender.EditValue = value;
				}
				else 
				{
					container.SetCellValue(container.FocusedRow, container.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error (ex.ToString ());
			}
		}

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
					if (ImmediateChange)
						((dynamic)EditorContainer).PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm (object PropertyValue)
		{
			SnmpMibNodeList item = PropertyValue as SnmpMibNodeList;
			SnmpAgentMibNodesEditorForm form = new SnmpAgentMibNodesEditorForm ();
			form.EditValue = item;
			// Cancelling the dialog leaves the property value unchanged.
			if (form.ShowDialog () == DialogResult.OK)
				this.SetEditValue (form.EditValue);
			form.Dispose ();
			GC.Collect(GC.MaxGeneration);
		}

		public override void Dispose ()
		{
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler (ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new System.EventHandler(EditValueChanged);
            }
			base.Dispose ();
		}
	}
}
