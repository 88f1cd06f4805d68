/*
 * Edits a Casambi ConnectionConfig in a popup inside a property editor. Initialize builds a
 * popup-container repository item and hands it to the container through Editor. On first opening,
 * ne_QueryPopUp creates one ConnectionUC and hosts it. Every opening loads the edit's current
 * value into that control. When the popup closes with a result, ne_QueryResultValue writes the
 * control's value back to the edit, marks it modified, and posts it to the container if
 * ImmediateChange is set.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System;
using System.Windows.Forms;


namespace Sydefen.Editors.Casambi
{
	public class ConnectionEditorDescriptor : EditorDescriptor
	{
		PopupContainerControl popupControl;
		RepositoryItemPopupContainerEdit ne;
		ConnectionUC WinFormsControl;

		/// <summary>
		/// Initialisieren
		/// </summary>
		/// <param name="AType"></param>
		/// <param name="value"></param>
		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);

			ImmediateChange = true;

			// The repository item is only a template, so the handlers get the live in-place edit
			// as sender.
			ne = new RepositoryItemPopupContainerEdit();
			ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
			ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

			popupControl = new PopupContainerControl();

			// Losing focus or clicking outside closes the popup.
			ne.CloseOnLostFocus = true;
			ne.CloseOnOuterMouseClick = true;
			ne.PopupControl = popupControl;

			Editor = ne;
		}


		/// <summary>
		/// Event-Callback wenn der Wert im ValueEditor geändert wurde
		/// </summary>
		/// <param name="data"></param>
		private void valueEditorControl_OnDataChanged(Sydefen.Definitions.Casambi.ConnectionConfig data)
		{
			try
			{
				popupControl.OwnerEdit.EditValue = data;
				popupControl.OwnerEdit.IsModified = true;

				if (EditorContainer != null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception E1)
			{
				SimpleTrace.Warning(E1.ToString());
			}
		}

		private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
		{
			// The control holds its own clone, so the edit receives a new object and not the one
			// it passed in.
			object newObj = WinFormsControl.EditValue;
			e.Value = newObj;

			((BaseEdit)sender).EditValue = newObj;
			((BaseEdit)sender).IsModified = true;

			// PostEditor failures are only traced, so the edit keeps the new value even if posting
			// it fails.
			try
			{
				if (EditorContainer != null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception E1)
			{
				SimpleTrace.Warning(E1.ToString());
			}
		}

		private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The control is created once and reused for every opening. The popup is sized as the
			// control plus the configured margins, so a width of 300 with a right margin of 10
			// gives 310.
			if (WinFormsControl == null)
			{
				WinFormsControl = new ConnectionUC();

				WinFormsControl.Dock = DockStyle.Fill;

				popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
				popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

				popupControl.Controls.Add(WinFormsControl);
			}

			// OwnerEdit is reset on every opening so that OK and Cancel close the edit that opened
			// the popup. The cast throws if EditValue is neither null nor a ConnectionConfig.
			WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
			WinFormsControl.EditValue = (Sydefen.Definitions.Casambi.ConnectionConfig)((BaseEdit)sender).EditValue;
			e.Cancel = false;
		}


		/// <summary>
		/// Disposer
		/// </summary>
		public override void Dispose()
		{
			if (WinFormsControl != null)
			{
				WinFormsControl.Dispose();
				// Clearing the field makes a later opening build a fresh control.
				WinFormsControl = null;
			}

			base.Dispose();
		}
	}
}
