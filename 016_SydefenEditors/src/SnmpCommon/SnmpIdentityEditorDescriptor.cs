/*
 * Supplies a DevExpress popup-container editor for MibModuleIdentity values. Initialize builds the
 * repository item and an empty popup panel. The identity user control is created on the first
 * popup query and then reused. Each opening copies the editor's current value into the control.
 * When the popup closes, QueryResultValue reads that value back, marks the editor modified and, if
 * immediate change is on, posts it to the container.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.Snmp;

namespace Sydefen.Editors.SnmpCommon {
	public class SnmpIdentityEditorDescriptor : Sydefen.Definitions.EditorDescriptor {

		private PopupContainerControl PopUpContainer;
		private RepositoryItemPopupContainerEdit _RepositoryItem;
		private SnmpIdentityUserControl UserControl;

		protected override void Initialize(Type AType, object value, object data) {
			base.Initialize(AType, value, data);
			ImmediateChange = true;

			_RepositoryItem = new RepositoryItemPopupContainerEdit();
			_RepositoryItem.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
			_RepositoryItem.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

			// create the popup containters (panels) to display the property sheets 
			PopUpContainer = new DevExpress.XtraEditors.PopupContainerControl();
			_RepositoryItem.CloseOnLostFocus = true;
			_RepositoryItem.CloseOnOuterMouseClick = false;
			_RepositoryItem.PopupControl = PopUpContainer;

			_RepositoryItem.ValidateOnEnterKey = true;
			this.Editor = _RepositoryItem;
		}

		private void ne_QueryPopUp(object sender, CancelEventArgs e) {
			// The control is built only once, so OwnerEdit stays bound to the edit that first
			// opened the popup.
			if (UserControl == null) {
				UserControl = new SnmpIdentityUserControl();
				UserControl.Dock = DockStyle.Fill;
				UserControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
				PopUpContainer.Size = UserControl.Size;
				PopUpContainer.Controls.Add(UserControl);
			}
			// The Identity setter clones the value, so popup edits leave the editor's value alone
			// until the result is queried. EditValue must be a non-null MibModuleIdentity, or the
			// cast or the setter's Clone call throws.
			UserControl.Identity = ((MibModuleIdentity)(sender as DevExpress.XtraEditors.BaseEdit).EditValue);
			e.Cancel = false;
		}

		private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e) {
			// The getter returns a fresh clone, so the value handed back shares nothing with the
			// control's working copy.
			object newValue = UserControl.Identity;
			e.Value = newValue;
			(sender as DevExpress.XtraEditors.BaseEdit).EditValue = newValue;
			(sender as DevExpress.XtraEditors.BaseEdit).IsModified = true;
			// Posting failures are only traced as warnings, so EditValue and IsModified stay set
			// even when PostEditor throws.
			try {
				if (EditorContainer != null && ImmediateChange)
					EditorContainer.PostEditor();
			} catch (Exception ex) {
				Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
			}
		}

		public override void Dispose() {
			if (_RepositoryItem != null) {
				// A new delegate for the same method on the same instance removes the handler
				// added in Initialize.
				_RepositoryItem.QueryPopUp -= new CancelEventHandler(ne_QueryPopUp);
				_RepositoryItem.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);
			}
			if (UserControl != null) {
				UserControl.Dispose();
				UserControl = null;
			}
			base.Dispose();
		}
	}
}
