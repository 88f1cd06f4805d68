/*
 * Supplies a property-grid editor for a FilterTokenChannelList: a read-only cell with one ellipsis
 * button that opens a modal EMailerFilterTokenChannelListEditorForm. Initialize creates the button
 * editor and subscribes ButtonPressed and EditValueChanged, and Dispose removes both
 * subscriptions. A confirmed dialog result is routed by GetEditValue into the active editor or the
 * focused grid cell, and EditValueChanged posts it to the container. InvokeEditorForm shows the
 * same form without the grid and passes the result to SetEditValue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.EMailer;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.EMailer
{
	public class EMailerChannelsEditorDescriptor : EditorDescriptor
	{
		#region Construktor
		
		public EMailerChannelsEditorDescriptor():base()
		{
		}
		
		#endregion
		
		#region Eigenschaften
		
		#endregion
		
		#region Funktionen
		
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit ctrl = new RepositoryItemButtonEdit();
			
			DevExpress.XtraEditors.Controls.EditorButton btn = new EditorButton(ButtonPredefines.Ellipsis);
			// The text box is not editable, so the list can only change through the dialog.
			ctrl.TextEditStyle = TextEditStyles.DisableTextEditor;
			// The default buttons are cleared so only the ellipsis button remains.
			ctrl.Buttons.Clear();
			ctrl.Buttons.Add(btn);
			ctrl.ButtonClick += ButtonPressed;
			Editor = ctrl;
			Editor.EditValueChanged += EditValueChanged;
		} 
		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// A cell value of another type becomes null here, and the form then opens with no
			// list.
			FilterTokenChannelList List = (sender as BaseEdit).EditValue as FilterTokenChannelList;

			EMailerFilterTokenChannelListEditorForm FilterTokenChannelListEditor = new EMailerFilterTokenChannelListEditorForm();
			// The form position is read before the dialog and written back after it, on OK and on
			// cancel alike.
			ReadUcPosition(FilterTokenChannelListEditor);
			FilterTokenChannelListEditor.EditValue = List;
			if (FilterTokenChannelListEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				GetEditValue(sender as BaseEdit, FilterTokenChannelListEditor.EditValue);
			}
			WriteUcPosition(FilterTokenChannelListEditor);
			FilterTokenChannelListEditor.Dispose();
			// Runs a full garbage collection over all generations after the form is disposed.
			System.GC.Collect(System.GC.MaxGeneration);
		}
		
		/// <summary>
		/// No form position is restored or saved on this path. An OK result is passed to
		/// SetEditValue instead of a grid cell.
		/// </summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			FilterTokenChannelList List = PropertyValue as FilterTokenChannelList;

			EMailerFilterTokenChannelListEditorForm FilterTokenChannelListEditor = new EMailerFilterTokenChannelListEditorForm();
			FilterTokenChannelListEditor.EditValue = List;
			if (FilterTokenChannelListEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				SetEditValue(FilterTokenChannelListEditor.EditValue);
			}
			FilterTokenChannelListEditor.Dispose();
			System.GC.Collect(System.GC.MaxGeneration);
		}
		/// <summary>
		/// Stores the dialog result in the grid. A container that is not a VGridControl makes the
		/// local null, and the exception that follows is logged as an error.
		/// </summary>
		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				VGridControl EditorContainer = this.EditorContainer as VGridControl;
				// If an in-place editor is active, its EditValue is set, which raises
				// EditValueChanged and posts it. Otherwise SetCellValue writes the focused row and
				// record directly.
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
				// The editor is posted only when a container exists and ImmediateChange is true.
				// Any exception is logged as a warning.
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
			// Unsubscribes only if Editor is still a RepositoryItemButtonEdit, then calls the base
			// Dispose.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
		#endregion
		
		#endregion
	}
}
