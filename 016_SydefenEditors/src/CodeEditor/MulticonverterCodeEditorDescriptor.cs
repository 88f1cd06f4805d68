/*
 * Supplies an editor for MulticonverterCodeData values: a button-only DevExpress editor whose
 * ellipsis button opens a modal code editor form. Initialize builds the repository item and wires
 * two handlers. ButtonPressed stores the edited data when the dialog returns OK, and that change
 * reaches EditValueChanged, which posts the value to the container at once. Dispose unhooks both
 * handlers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using Sydefen.Definitions;
using Sydefen.Definitions.Multiconverter;

namespace Sydefen.Editors.CodeEditor
{
	public class MulticonverterCodeEditorDescriptor : EditorDescriptor
	{
		protected override void Initialize( Type AType, object value, object data )
		{
			base.Initialize(AType, value, data);

			ImmediateChange = true;
			CreateMultipleTimes = true;

			RepositoryItemButtonEdit RepItem = new RepositoryItemButtonEdit();
			EditorButton BtnEllipsis = new EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis );
			// Hiding the text box leaves only the button, so the value changes only through the
			// dialog.
			RepItem.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// The default buttons are removed so that the ellipsis is the only one.
			RepItem.Buttons.Clear();
			RepItem.Buttons.Add( BtnEllipsis );
			RepItem.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

			Editor = RepItem;
			Editor.EditValueChanged += EditValueChanged;	
		}

		private void EditValueChanged( object sender, EventArgs e )
		{
			try
			{
				// Posting commits the new value immediately, and any exception is only logged as a
				// warning.
				if ( EditorContainer != null && ImmediateChange )
				{
					EditorContainer.PostEditor();
				}
			}
			catch( Exception ex )
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}

		private void ButtonPressed( object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e )
		{
			// If EditValue holds another type, Data is null and the form receives null.
			MulticonverterCodeData Data = ((sender as DevExpress.XtraEditors.BaseEdit).EditValue as MulticonverterCodeData);

			using ( MulticonverterCodeEditorForm Editor = new MulticonverterCodeEditorForm() )
			{
				Editor.CodeData = Data;
				DialogResult Result = Editor.ShowDialog();
				// Cancel or closing the form keeps the old value.
				if ( Result == DialogResult.OK )
				{
					(sender as DevExpress.XtraEditors.BaseEdit).EditValue = Editor.CodeData;				
				}
			}
			System.GC.Collect(System.GC.MaxGeneration);

		}

		public override void Dispose()
		{
			// The handlers are detached from the same repository item they were attached to, so it
			// stops calling this descriptor.
			if ( Editor is RepositoryItemButtonEdit )
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
				(Editor as RepositoryItemButtonEdit ).EditValueChanged -= EditValueChanged;
			}
			base.Dispose();
		}
	}
}
