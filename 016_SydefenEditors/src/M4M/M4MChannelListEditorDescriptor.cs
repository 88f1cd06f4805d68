using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.M4M;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.M4M
{
	/// <summary>
	/// Property-grid editor that shows the channel list as a read-only text box with an ellipsis
	/// button opening a modal M4MChannelListEditorForm.
	/// </summary>
	public class M4MChannelListEditorDescriptor : EditorDescriptor
	{
		public M4MChannelListEditorDescriptor()
		{
		}
		
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			// ImmediateChange makes EditValueChanged post the value to the grid at once, so the
			// dialog result is committed without leaving the cell.
			this.ImmediateChange = true;
			this.CreateMultipleTimes = true;
			
			RepositoryItemButtonEdit rbeb = new RepositoryItemButtonEdit();
			EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
			// Typing is disabled; the list changes only through the dialog.
			rbeb.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			rbeb.Buttons.Clear();
			rbeb.Buttons.Add(button);
			rbeb.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
			this.Editor = rbeb;
			this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
		}
		
		private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// wird benutzt wenn Editor = RepositoryItemButtonEdit
			M4MChannelList value = (sender as BaseEdit).EditValue as M4MChannelList;
			M4MChannelListEditorForm dialog = new M4MChannelListEditorForm();
			// The position is restored before showing and saved after closing, on OK and on Cancel
			// alike.
			this.ReadUcPosition(dialog);
			dialog.EditValue = value;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// This calls the private two-argument overload below, not the base SetEditValue.
				this.SetEditValue(sender as BaseEdit, dialog.EditValue);
			}
			
			this.WriteUcPosition(dialog);
			dialog.Dispose();
			// Forces a full garbage collection after every dialog.
			GC.Collect(GC.MaxGeneration);
		}
		
		private void SetEditValue(BaseEdit sender, object value)
		{
			try 
			{
				// If the container is not a VGridControl, the access below throws and the catch
				// only logs it, so the value is lost.
				VGridControl vgc = this.EditorContainer as VGridControl;
				// wenn der anzeigende Editor von .Net (voll) angezeigt wird ist der Wert in sender.EditValue
				// wenn der anzeigende Editor von DevExpress (reduziert) angezeigt wird muss (EIGENTLICH) der Wert
				// anders gesetzt werden
				// Leider stand FocusedRecord noch nicht (ist immer 0 wenn im normalen View)
				// Als Workaround den Descriptor im DynamicWPFDevExpressEditor für das Event ReturnValue anmelden
				
				// In der normalen View ist der Wert von FocusedRecord (BandedView) immer 0 und der Editor den man per
				// SetCellValue setzen möchte ist selbst dann noch aktiv (ActiveEditor) wenn der Focus weg ist
				if (vgc.ActiveEditor != null)
					sender.EditValue = value;
				else
					vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
			} 
			catch(Exception caughtEx)
			{
				Sydefen.Definitions.SimpleTrace.Error(caughtEx.ToString());
			}
		}
		
		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Posting needs a hosting container; without one the change stays in the editor.
				if (this.EditorContainer != null && this.ImmediateChange)
				{
					this.EditorContainer.PostEditor();
				}
			}
			catch(Exception caughtEx)
			{
				SimpleTrace.Warning(caughtEx.ToString());
			}
		}

		/// <summary>
		/// Entry point without an in-grid editor; base.SetEditValue is called explicitly to bypass
		/// the private overload.
		/// </summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			M4MChannelList value = PropertyValue as M4MChannelList;
			M4MChannelListEditorForm dialog = new M4MChannelListEditorForm();
			dialog.EditValue = value;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				base.SetEditValue(dialog.EditValue);
			}
			dialog.Dispose();
			System.GC.Collect(System.GC.MaxGeneration);
		}
		
		public override void Dispose()
		{
			// Removes the handlers added in Initialize so the repository item no longer references
			// this descriptor.
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
				this.Editor.EditValueChanged -= new EventHandler(this.EditValueChanged);
			}
			base.Dispose();
		}
	}
}
