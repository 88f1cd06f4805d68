/*
 * Edits a FileLoggerChannelList property through a modal FileLoggerChannelListEditorForm instead
 * of by typing. Initialize installs a button editor; clicking its ellipsis opens the form on the
 * cell's current value. An accepted dialog writes the result back through SetEditValue, and the
 * EditValueChanged handler posts it to the container at once. InvokeEditorForm opens the same form
 * outside a grid cell, and Dispose detaches both handlers.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;


namespace Sydefen.Editors.FileLogger
{
	public class FileLoggerChannelListEditorDescriptor : EditorDescriptor
	{
		public FileLoggerChannelListEditorDescriptor()
		{
		}

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			this.ImmediateChange = true;
			this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
			EditorButton button = new EditorButton( ButtonPredefines.Ellipsis );

            // Typing is disabled, so the value can change only through the ellipsis dialog.
            repositoryItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

			repositoryItemButtonEdit.Buttons.Clear();
			repositoryItemButtonEdit.Buttons.Add( button );
			
            repositoryItemButtonEdit.ButtonClick += new ButtonPressedEventHandler( ButtonPressed );

			this.Editor = repositoryItemButtonEdit;
			this.Editor.EditValueChanged += new EventHandler( EditValueChanged );
		}

		private void ButtonPressed( object sender, ButtonPressedEventArgs e )
		{
			// The "as" cast yields null for any other value type, and the form then opens with a
			// null EditValue.
			Definitions.FileLogger.FileLoggerChannelList fileLoggerChannelList = ((BaseEdit)sender).EditValue as Definitions.FileLogger.FileLoggerChannelList;
			
			FileLoggerChannelListEditorForm form = new FileLoggerChannelListEditorForm();

			// ReadUcPosition is called before ShowDialog and WriteUcPosition after it, whether or
			// not the dialog was accepted.
			this.ReadUcPosition( form );

			form.EditValue = fileLoggerChannelList;
			
			if ( form.ShowDialog() == DialogResult.OK )
				this.SetEditValue( (BaseEdit)sender, form.EditValue );
			
			this.WriteUcPosition( form );
			form.Dispose();
			// The form is disposed on every path and is followed by a full collection of all
			// generations.
			GC.Collect( GC.MaxGeneration );
		}

		private void SetEditValue( BaseEdit sender, object value )
		{
			try
			{
				VGridControl vGridControl = this.EditorContainer as VGridControl;

				// With an in-place editor open, the value goes into that editor, which raises
				// EditValueChanged; otherwise it is stored directly into the focused row and
				// record. Any exception, including one from a container that is not a
				// VGridControl, is logged, not rethrown.
				if ( vGridControl.ActiveEditor != null )
				{
					sender.EditValue = value;
				}
				else
				{
					vGridControl.SetCellValue( vGridControl.FocusedRow, vGridControl.FocusedRecord, value );
				}

            }
			catch ( Exception ex )
			{
				SimpleTrace.Error( ex.ToString() );
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if ( this.EditorContainer != null && this.ImmediateChange )
					this.EditorContainer.PostEditor();
			}
			catch (Exception Ex)
			{
				SimpleTrace.Warning( Ex.ToString() );
			}
		}

		public override void InvokeEditorForm( object PropertyValue )
		{
			Definitions.FileLogger.FileLoggerChannelList fileLoggerChannelList = PropertyValue as Definitions.FileLogger.FileLoggerChannelList;
			
			FileLoggerChannelListEditorForm form = new FileLoggerChannelListEditorForm();
			form.EditValue = fileLoggerChannelList;
			
			if ( form.ShowDialog() == DialogResult.OK )
				base.SetEditValue( form.EditValue );
			
			form.Dispose();
			GC.Collect( GC.MaxGeneration );
		}

		public override void Dispose()
		{
			// Unsubscribing with new delegates works because delegates compare equal by target and
			// method.
			if ( this.Editor is RepositoryItemButtonEdit )
			{
				((RepositoryItemButtonEdit)this.Editor).ButtonClick -= new ButtonPressedEventHandler( ButtonPressed );
				((RepositoryItemButtonEdit)this.Editor).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
    }
}
