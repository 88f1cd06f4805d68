/*
 * Supplies a property-grid editor for RemoteTerminalChannelList values: a read-only button edit
 * whose ellipsis opens RemoteTerminalChannelListEditorForm as a modal dialog. Initialize builds
 * the editor and wires ButtonPressed and EditValueChanged, and Dispose unwires both. An accepted
 * dialog value reaches the grid through GetEditValue, either through the active in-place editor or
 * by setting the focused cell directly. When the in-place editor changes, EditValueChanged posts
 * the change at once. InvokeEditorForm offers the same dialog without the grid and hands the
 * result to SetEditValue.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.RemoteTerminal;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System;
using System.Windows.Forms;


namespace Sydefen.Editors.RemoteTerminal
{

	public class RemoteTerminalChannelsEditorDescriptor : EditorDescriptor
	{
		public RemoteTerminalChannelsEditorDescriptor()
		{
		}


		protected override void Initialize( Type AType, object value, object AData )
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
			EditorButton editButton = new EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis );
			// The text box is read-only, so the ellipsis dialog is the only way to change the
			// value.
			edit.TextEditStyle = TextEditStyles.DisableTextEditor;
			edit.Buttons.Clear();
			edit.Buttons.Add(editButton);
			edit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
			this.Editor = edit;
			this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}
		
		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// A value that is not a RemoteTerminalChannelList arrives here as null and is passed
			// on to the form as null.
			RemoteTerminalChannelList rttChannelList = (sender as BaseEdit).EditValue as RemoteTerminalChannelList;

			RemoteTerminalChannelListEditorForm editorForm = new RemoteTerminalChannelListEditorForm();
			ReadUcPosition(editorForm);

			editorForm.EditValue = rttChannelList;
			// WriteUcPosition and disposal run whichever button closes the dialog; only OK writes
			// a value back.
			if (editorForm.ShowDialog() == DialogResult.OK)
			{
				GetEditValue(sender as BaseEdit, editorForm.EditValue);
			}

			WriteUcPosition(editorForm);
			editorForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		public override void InvokeEditorForm(object PropertyValue)
		{
			RemoteTerminalChannelList list = PropertyValue as RemoteTerminalChannelList;

			RemoteTerminalChannelListEditorForm editorForm = new RemoteTerminalChannelListEditorForm();
			editorForm.EditValue = list;
			if (editorForm.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(editorForm.EditValue);
			}

			editorForm.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				// If the container is not a VGridControl, vgc is null, and the resulting exception
				// is logged and swallowed like any other.
				VGridControl vgc = EditorContainer as VGridControl;
				if (vgc.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
				}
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

		public override void Dispose()
		{
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}

			base.Dispose();
		}

	}


}
