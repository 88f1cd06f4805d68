/*
 * Provides a property-grid editor for an IdTagChannelList: the cell shows the value read-only with
 * a single ellipsis button that opens a modal IdTagEditorForm for DLM_V2. Initialize builds the
 * button editor and hooks ButtonPressed and EditValueChanged, and Dispose unhooks both before the
 * base cleanup. After OK in the dialog, GetEditValue writes the result either into the active
 * in-place editor or straight into the focused grid cell. EditValueChanged then posts it to the
 * container. InvokeEditorForm opens the same form outside the grid and hands the result to
 * SetEditValue.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.DLMv2
{
	public class IdTagEditorDescriptor : EditorDescriptor
	{
		#region Construktor
		
		public IdTagEditorDescriptor():base()
		{
		}
		
		#endregion
		
		#region Eigenschaften
		#endregion
		
		#region Funktionen
		
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			// EditValueChanged reads this flag, so every change is posted to the grid at once.
			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit ctrl = new RepositoryItemButtonEdit();
			
			DevExpress.XtraEditors.Controls.EditorButton btn = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
			// Typing is disabled, so the value can only be changed through the dialog.
			ctrl.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// The default buttons are removed so the ellipsis button is the only one.
			ctrl.Buttons.Clear();
			ctrl.Buttons.Add(btn);
			ctrl.ButtonClick += ButtonPressed;
			Editor = ctrl;
			Editor.EditValueChanged += EditValueChanged;
		} 
		private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// If the cell value is not an IdTagChannelList, the "as" cast gives null and the form
			// opens with a null list.
			IdTagChannelList List = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as IdTagChannelList;

			Sydefen.Editors.Common.IdTagEditorForm IdTagChannelListEditor = new Sydefen.Editors.Common.IdTagEditorForm(ComponentType.DLM_V2);
			// The stored form position is restored before showing and saved again afterwards,
			// whether the dialog ended with OK or not.
			ReadUcPosition(IdTagChannelListEditor);
			IdTagChannelListEditor.EditValue = List;
			if (IdTagChannelListEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, IdTagChannelListEditor.EditValue);
			}
			WriteUcPosition(IdTagChannelListEditor);
			IdTagChannelListEditor.Dispose();
			// Forces a full collection across all generations once the form has been disposed.
			System.GC.Collect(System.GC.MaxGeneration);
		}
		
		/// <summary>
		/// Unlike ButtonPressed, this path neither restores nor saves the form position, and the
		/// result goes to SetEditValue rather than into a grid cell.
		/// </summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			IdTagChannelList List = PropertyValue as IdTagChannelList;

			Sydefen.Editors.Common.IdTagEditorForm IdTagChannelListEditor = new Sydefen.Editors.Common.IdTagEditorForm(ComponentType.DLM_V2);
			IdTagChannelListEditor.EditValue = List;
			if (IdTagChannelListEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				SetEditValue(IdTagChannelListEditor.EditValue);
			}
			IdTagChannelListEditor.Dispose();
			System.GC.Collect(System.GC.MaxGeneration);
		}
		/// <summary>
		/// Writes the value back into the grid. If EditorContainer is not a VGridControl, the local
		/// is null and the resulting exception is caught and logged as an error.
		/// </summary>
		private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
		{
			try
			{
				VGridControl EditorContainer = this.EditorContainer as VGridControl;
				// With an in-place editor open, setting its EditValue raises EditValueChanged,
				// which posts it. Otherwise the value goes straight into the focused row and
				// record.
				if (EditorContainer.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					EditorContainer.SetCellValue(EditorContainer.FocusedRow, EditorContainer.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// The value is posted only while the descriptor has a container and
				// ImmediateChange is set. Failures are logged only as warnings.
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
		
		#region IDisposable-Implementierung

		public override void Dispose()
		{
			// The handlers are detached only when Editor is still the button edit created in
			// Initialize.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
		#endregion
		
		#endregion
	}
}
