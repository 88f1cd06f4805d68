/*
 * Supplies a DevExpress popup-container editor for XRange values. Initialize builds the repository
 * item and its popup panel. Before each opening, ne_QueryPopUp loads the current value into an
 * XRangeUserControl. When the popup is accepted, ne_QueryResultValue copies the control's value
 * back and posts it. The control is built on the first opening and reused until Dispose.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot;
using Sydefen.Utils.Settings;
using Sydefen.ComponentUtils;
using System.ComponentModel;

namespace Sydefen.Editors.Gnuplot
{
	public class XRangeEditorDescriptor : EditorDescriptor
	{
		DevExpress.XtraEditors.PopupContainerControl popupControl;
		DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
		XRangeUserControl WinFormsControl;

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			ImmediateChange = true;

			ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			ne.QueryPopUp += ne_QueryPopUp;
			ne.QueryResultValue += ne_QueryResultValue;
			popupControl = new DevExpress.XtraEditors.PopupContainerControl();
			ne.CloseOnLostFocus = true;
			ne.CloseOnOuterMouseClick = true;
			ne.PopupControl = popupControl;
			Editor = ne;

		}

		private void valueEditorControl_OnDataChanged(XRange data)
		{
			try
			{
				popupControl.OwnerEdit.EditValue = data;
				popupControl.OwnerEdit.IsModified = true;
				if (this.EditorContainer != null && ImmediateChange)
					this.EditorContainer.PostEditor();
			}
			catch (Exception e)
			{
				SimpleTrace.Warning(e.ToString());
			}
		}

		private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
		{
			object editVal = WinFormsControl.EditValue;
			e.Value = editVal;
			((BaseEdit)sender).EditValue = editVal;
			((BaseEdit)sender).IsModified = true;
			// A failure while posting is logged as a warning and swallowed, so the popup still
			// closes with the new value already set on the editor.
			try
			{
				if (this.EditorContainer != null && ImmediateChange)
					this.EditorContainer.PostEditor();
			}
			catch (Exception e2)
			{
				SimpleTrace.Warning(e2.ToString());
			}
		}

		private void ne_QueryPopUp(object sender, CancelEventArgs e)
		{
			// The control is created only on the first opening; later openings reuse it and only
			// refresh its owner and value.
			if (WinFormsControl == null)
			{
				WinFormsControl = new XRangeUserControl();
				WinFormsControl.Dock = DockStyle.Fill;
				popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
				popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
				popupControl.Controls.Add(WinFormsControl);
			}
			WinFormsControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
			// A null edit value reaches the control's setter, which substitutes a new XRange; any
			// other non-XRange value makes this cast throw.
			WinFormsControl.EditValue = (XRange)((BaseEdit)sender).EditValue;
			e.Cancel = false;
		}

		public override void Dispose()
		{
			// Null when the popup was never opened.
			if (WinFormsControl != null)
			{
				WinFormsControl.Dispose();
				WinFormsControl = null;
			}
			base.Dispose();
		}

	}
}
