/*
 * Supplies a property-grid editor for a BacNetServerChannelList value: a button edit with a single
 * ellipsis button and no text entry, which opens a modal list editor form. When the dialog returns
 * OK, the edited list is written back either through the active in-place editor or straight into
 * the focused vertical grid cell. InvokeEditorForm opens the same dialog outside the grid and
 * stores the result through the base SetEditValue. Because ImmediateChange is set, each value
 * change is posted to the container at once. Dispose detaches the handlers that Initialize
 * attached.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetServer;

namespace Sydefen.Editors.BacNetServer
{
	public class BacNetServerChannelListEditorDescriptor : EditorDescriptor {

		public BacNetServerChannelListEditorDescriptor() {
		}

		//##################################################################################
		#region override 
		//##################################################################################

		/// <summary>
		/// when the display editor object is created and asigned (Editor).
		/// </summary>
		protected override void Initialize(Type AType, object value, object AData) {
			base.Initialize(AType, value, AData);
			ImmediateChange = true;		//in the vgrid editor shows changes always immediatly and not only when focus killed.
			CreateMultipleTimes = true;
			//--------------------------------------------------------------------------
			RepositoryItemButtonEdit r = new RepositoryItemButtonEdit();
			// Clearing the default buttons before adding this one leaves the ellipsis as the only
			// button.
			EditorButton b = new EditorButton(ButtonPredefines.Ellipsis);
			r.TextEditStyle			= TextEditStyles.DisableTextEditor;
			r.Buttons.Clear();
			r.Buttons.Add(b);
			r.ButtonClick			+= new ButtonPressedEventHandler(ButtonPressed);
			Editor					= r;
			Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		//-----------------------------------------------------------------------------
		private void ButtonPressed(object sender, ButtonPressedEventArgs e) {
			// The sender is the in-place BaseEdit; a value that is not a BacNetServerChannelList
			// becomes null, and the form receives null.
			BacNetServerChannelList ls	= (sender as DevExpress.XtraEditors.BaseEdit).EditValue as BacNetServerChannelList;
			BacNetServerChannelListEditorForm form = new BacNetServerChannelListEditorForm();
			// Restores the form's saved position before showing it; WriteUcPosition stores the
			// position again after the dialog closes, whether or not OK was chosen.
			ReadUcPosition(form);
			form.EditValue				= ls;
			
			if (form.ShowDialog()		== System.Windows.Forms.DialogResult.OK) {
				// On Cancel the grid value is left unchanged.
				SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, form.EditValue);
			}
			WriteUcPosition(form);
			form.Dispose();
			GC.Collect(GC.MaxGeneration);
		}
		//-----------------------------------------------------------------------------
		private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value) {
			try {
				DevExpress.XtraVerticalGrid.VGridControl vgrid = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
				// While an in-place editor is open, writing its EditValue raises EditValueChanged,
				// which posts the value; otherwise the cell at the focused row and record is set
				// directly.
				if (vgrid.ActiveEditor != null) {
					sender.EditValue = value;
				}
				else {
					vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
				}
			}
			catch (Exception ex) {
				// Errors are only traced, so a failed write keeps the old value without telling
				// the user.
				SimpleTrace.Error(ex.ToString());
			}
		}

		//-----------------------------------------------------------------------------
		private void EditValueChanged(object sender, EventArgs e) {
			try {
				if ((EditorContainer != null) && (ImmediateChange == true)) {
					EditorContainer.PostEditor();
				}
			}
			catch (Exception ex) {
				SimpleTrace.Warning(ex.ToString());
			}
		}

		//-----------------------------------------------------------------------------
		public override void InvokeEditorForm(object PropertyValue) {
			BacNetServerChannelList ls		= PropertyValue as BacNetServerChannelList;
			BacNetServerChannelListEditorForm form = new BacNetServerChannelListEditorForm();
			form.EditValue					= ls;

			if (form.ShowDialog()			== System.Windows.Forms.DialogResult.OK) {
				// Unlike the grid path, this path neither reads nor writes the form position.
				base.SetEditValue(form.EditValue);
			}
			form.Dispose();
			GC.Collect(GC.MaxGeneration);
		}

		//-----------------------------------------------------------------------------
		/// <summary>
		///  free ressources
		/// </summary>
		public override void Dispose() {
			// Handlers are detached before base disposal, matching the subscriptions made in
			// Initialize.
			if (Editor is RepositoryItemButtonEdit) {
				(Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
		#endregion
	}
}
