/*
 * Supplies a DevExpress popup-container editor for SnmpVersionAndSecurityInfo values, following
 * the same pattern as the identity descriptor. Initialize creates the repository item, its event
 * hooks and an empty popup panel. The version setup control is created on the first popup query,
 * sized into the panel and reused afterwards. Each opening hands the current edit value to the
 * control. When the popup closes, its EditValue becomes the editor's value, is flagged modified
 * and is posted to the container.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.Snmp;

namespace Sydefen.Editors.SnmpCommon {
	public class SnmpVersionEditorDescriptor : Sydefen.Definitions.EditorDescriptor {

		private PopupContainerControl PopUpContainer;
		private RepositoryItemPopupContainerEdit _RepositoryItem;
		private SnmpAgentVersionSetup_Usercontrol UserControl;

		protected override void Initialize(Type AType, object value, object data) {
			base.Initialize(AType, value, data);
			// With ImmediateChange true, ne_QueryResultValue posts each returned value to the
			// editor container at once.
			ImmediateChange = true;
			
			_RepositoryItem = new RepositoryItemPopupContainerEdit();
			_RepositoryItem.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
			_RepositoryItem.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

			// create the popup containters (panels) to display the property sheets 
			PopUpContainer = new DevExpress.XtraEditors.PopupContainerControl();
			// Moving focus away closes the popup, but clicking outside it does not.
			_RepositoryItem.CloseOnLostFocus = true;
			_RepositoryItem.CloseOnOuterMouseClick = false;
			_RepositoryItem.PopupControl = PopUpContainer;

			_RepositoryItem.ValidateOnEnterKey = true;
			this.Editor = _RepositoryItem;
		}

		private void ne_QueryPopUp(object sender, CancelEventArgs e) {
			if (UserControl == null) {
				UserControl = new SnmpAgentVersionSetup_Usercontrol();
				UserControl.Dock = DockStyle.Fill;
				// OwnerEdit comes from the edit that opens the popup first, because this block
				// runs only while the control is still null.
				UserControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
				PopUpContainer.Size = UserControl.Size;
				PopUpContainer.Controls.Add(UserControl);
			}
			// The cast throws if the edit value has another type. A null value passes through to
			// the control.
			UserControl.EditValue = ((SnmpVersionAndSecurityInfo)(sender as DevExpress.XtraEditors.BaseEdit).EditValue);
			e.Cancel = false;
		}
		
		private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e) {
			// Whatever the control currently exposes becomes both the result and the editor's
			// value.
			object newValue = UserControl.EditValue;
			e.Value = newValue;
			(sender as DevExpress.XtraEditors.BaseEdit).EditValue = newValue;
			(sender as DevExpress.XtraEditors.BaseEdit).IsModified = true;
			try {
				// Posting is skipped when no container is attached. Failures are traced as
				// warnings, not rethrown.
				if (EditorContainer != null && ImmediateChange)
					EditorContainer.PostEditor();
			} catch (Exception ex) {
				Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
			}
		}

		public override void Dispose() {
			if (_RepositoryItem != null) {
				_RepositoryItem.QueryPopUp -= new CancelEventHandler(ne_QueryPopUp);
				_RepositoryItem.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);
			}
			if (UserControl != null) {
				// Clearing the field keeps a second Dispose call from disposing the control again.
				UserControl.Dispose();
				UserControl = null;
			}
			base.Dispose();
		}
	}
}
