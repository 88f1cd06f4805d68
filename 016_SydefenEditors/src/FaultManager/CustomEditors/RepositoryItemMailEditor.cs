/*
 * Builds the repository item behind MailEditor: a popup container that hosts an EmailEditPopup
 * editing FaultManagerMessageMailSettings, registered by name with the DevExpress editor registry.
 * When the popup opens, Editor_Popup copies the editor's value into the inner control. The inner
 * control's ButtonClicked then either closes the owner's popup, which commits the value through
 * QueryResultValue, or cancels it. The inner control is created per repository item, reused for
 * every opening, and disposed with the item.
 */
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Sydefen.Editors.FaultManager.PopupEditors;
using Sydefen.Definitions.FaultManager;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
	[UserRepositoryItem("RegisterCustomEdit")]
	public class RepositoryItemMailEditor : RepositoryItemPopupContainerEdit
	{
		/// <summary>
		/// Single inner control shared by all openings of this item's popup; Editor_Popup reloads
		/// it each time.
		/// </summary>
		EmailEditPopup _internalControl;
		public const string CustomPopupEditName = "RepositoryItemMailEditor";

		static RepositoryItemMailEditor()
		{
			RegisterCustomEdit();
		}

		DevExpress.XtraEditors.PopupContainerControl popupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();

		public RepositoryItemMailEditor()
		{
            // The popup settings below make the EmailEditPopup buttons the way to close the popup,
            // because outer clicks, lost focus and a close button are all turned off.
            TextEditStyle = TextEditStyles.Standard;
            _internalControl = new EmailEditPopup
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            _internalControl.ButtonClicked += _internalControl_ButtonClicked;
			QueryResultValue += RepositoryItemRangeEditor_QueryResultValue;
			popupContainerControl.Size = _internalControl.Size;
			popupContainerControl.Controls.Add(_internalControl);
			PopupControl = popupContainerControl;
			PopupControl.PopupContainerProperties.PopupSizeable = false;
			PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
			PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
			PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
			this.Popup += Editor_Popup;
		}

		/// <summary>
		/// Whatever the inner control holds when the popup closes becomes the editor's value.
		/// </summary>
		private void RepositoryItemRangeEditor_QueryResultValue(object sender, QueryResultValueEventArgs e)
		{
			e.Value = _internalControl.EditValue;
		}

		/// <summary>
		/// OK commits through ClosePopup and the QueryResultValue handler; cancel calls CancelPopup
		/// so the editor keeps its old value. Nothing happens if the container has no OwnerEdit.
		/// </summary>
		void _internalControl_ButtonClicked(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs cuea)
		{
			if (cuea.AcceptValue)
			{
				cuea.Value = this._internalControl.EditValue;
				if (popupContainerControl.OwnerEdit != null)
					popupContainerControl.OwnerEdit.ClosePopup();
			}
			else
			{
				if (popupContainerControl.OwnerEdit != null)
					popupContainerControl.OwnerEdit.CancelPopup();
			}
		}

		public static void RegisterCustomEdit()
		{
			// Ties the registered name to MailEditor, this item type, the popup-container view
			// info and a button-edit painter.
			EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName, typeof(MailEditor), typeof(RepositoryItemMailEditor), typeof(PopupContainerEditViewInfo), new ButtonEditPainter(), true));
		}

		public override string EditorTypeName
		{
			get { return CustomPopupEditName; }
		}

		/// <summary>
		/// The null checks are combined here: a non-PopupContainerEdit sender leaves the inner
		/// control untouched, while an editor with a null value gets fresh empty settings.
		/// </summary>
		void Editor_Popup(object sender, System.EventArgs e)
		{
			DevExpress.XtraEditors.PopupContainerEdit edit = sender as DevExpress.XtraEditors.PopupContainerEdit;
			// With a null value, the inner control is cleared so it does not show the last row.
			if (edit == null || edit.EditValue == null)
			{
				if (edit != null)
					_internalControl.EditValue = new FaultManagerMessageMailSettings();
				return;
			}

			// A non-null value of any other type makes this cast throw InvalidCastException.
			_internalControl.EditValue = (FaultManagerMessageMailSettings)edit.EditValue;
		}

        /// <summary>
        /// The inner control is created in the constructor, so it is disposed here together with
        /// the item.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._internalControl.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {

            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
