using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Rapix;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.Rapix
{
	/// <summary>
	/// Property-grid editor that shows the zone list as a read-only text box with an ellipsis
	/// button opening a modal RapixZoneListEditorForm.
	/// </summary>
	public class RapixZoneListEditorDescriptor : EditorDescriptor
	{
		public RapixZoneListEditorDescriptor()
		{
		}
		
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			// ImmediateChange makes EditValueChanged post the value to the grid at once, so a
			// dialog result is committed without leaving the cell.
			this.ImmediateChange = true;
			this.CreateMultipleTimes = true;
			
			RepositoryItemButtonEdit rbeb = new RepositoryItemButtonEdit();
			EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
			// Typing is disabled, so the value can only change through the dialog.
			rbeb.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// Buttons is cleared first so the ellipsis is the only button on the editor.
			rbeb.Buttons.Clear();
			rbeb.Buttons.Add(button);
			rbeb.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
			this.Editor = rbeb;
			this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
		}
		
		/// <summary>
		/// The edit value is read as RapixChannelList; any other type, or null, opens the dialog
		/// with a null value.
		/// </summary>
		private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// wird benutzt wenn Editor = RepositoryItemButtonEdit
			RapixChannelList value = (sender as BaseEdit).EditValue as RapixChannelList;
			RapixZoneListEditorForm dialog = new RapixZoneListEditorForm();
			// The dialog position is restored before showing and written back after closing, also
			// when the dialog was cancelled.
			this.ReadUcPosition(dialog);
			dialog.EditValue = value;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// On Cancel the cell keeps its previous value.
				this.GetEditValue(sender as BaseEdit, dialog.EditValue);
			}
			
			this.WriteUcPosition(dialog);
			dialog.Dispose();
			// Forces a full collection after the dialog is disposed; this runs on every button
			// press.
			GC.Collect(GC.MaxGeneration);
		}
		
		private void GetEditValue(BaseEdit sender, object value)
		{
			try 
			{
				// If the container is not a VGridControl, vgc is null and the access below throws;
				// the catch only logs it, so the new value is dropped.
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
				// The null check covers a descriptor that is not hosted in a grid yet.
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
		/// Entry point without an in-grid editor; the result goes through the base SetEditValue
		/// instead of the grid cell.
		/// </summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			RapixChannelList value = PropertyValue as RapixChannelList;
			RapixZoneListEditorForm dialog = new RapixZoneListEditorForm();
			dialog.EditValue = value;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.SetEditValue(dialog.EditValue);
			}
			dialog.Dispose();
			GC.Collect(GC.MaxGeneration);
		}
		
		public override void Dispose()
		{
			// Detaches the same handlers Initialize attached, so the repository item keeps no
			// reference to this descriptor.
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);
				this.Editor.EditValueChanged -= new EventHandler(this.EditValueChanged);
			}
			base.Dispose();
		}
	}
}
