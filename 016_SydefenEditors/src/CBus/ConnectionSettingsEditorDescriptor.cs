/*
 * Edits CBus connection settings through a popup. Initialize builds a popup container edit item
 * and hands it to the base as Editor. The first popup request creates a settings control inside
 * the container. Closing the popup copies the control's settings back into the edit value.
 * QueryPopUp must run before QueryResultValue, because QueryResultValue reads the control that
 * QueryPopUp creates. With ImmediateChange set, each result is posted to the editor container at
 * once.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils.Settings;
using Sydefen.Definitions;
using Sydefen.Definitions.CBus;

namespace Sydefen.Editors.CBus
{
	public class ConnectionSettingsEditorDescriptor : Sydefen.Definitions.EditorDescriptor
	{
        /// <summary>
        /// Keeps a reference to the repository item.
        /// </summary>
        private PopupContainerControl PopUpContainer;
        /// <summary>
        /// Created in Initialize and exposed as Editor; Dispose uses it to detach both event
        /// handlers.
        /// </summary>
        private RepositoryItemPopupContainerEdit _RepositoryItem;

        /// <summary>
        /// Keeps a reference to the connection settings control
        /// </summary>
        private ConnectionSettingsUserControl UserControl;

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            ImmediateChange = true;

            //Hier bauen wie serbar selber auf ein RepositoryItem basieren
            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            PopUpContainer          = new PopupContainerControl();

			_RepositoryItem.CloseOnLostFocus    = true; 
			_RepositoryItem.CloseOnOuterMouseClick    = false; 
            _RepositoryItem.PopupControl = PopUpContainer; //Popup Container zuweisen
            _RepositoryItem.ValidateOnEnterKey = true; //fehlt bei columns vom Repo

            Editor = _RepositoryItem;//stacked on RepositoryItemTextEdit -> no multiline edit

        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
           // The control is built once per descriptor and reused for later popups; only its
           // Settings are refreshed on each open.
           if (UserControl == null)
            {
                //Popup Content erzeugen
                UserControl = new ConnectionSettingsUserControl();
                UserControl.Dock = DockStyle.Fill;
                //Eigentümer setzen
                UserControl.OwnerEdit = (BaseEdit)sender as PopupContainerEdit;

				//Grösse ermitteln
                PopUpContainer.Width    = UserControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                PopUpContainer.Height   = UserControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                PopUpContainer.Controls.Add(UserControl);

            }
            //Direkt setzen
            UserControl.Settings = (CBusConnectionSettings)((BaseEdit)sender).EditValue;
            e.Cancel = false;

        }

        //Pop-Up wieder geschlossen, Werte Übernehmen
        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            CBusConnectionSettings dummy = UserControl.Settings;
            e.Value = dummy;
            ((BaseEdit)sender).EditValue = dummy;
            ((BaseEdit)sender).IsModified = true;

            // Errors from posting are only traced as warnings, so the handler returns normally
            // with the value already stored in the edit.
            try {
                if( EditorContainer != null)
                {
                    if(  ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception r) {
                SimpleTrace.Warning(r.ToString());
            }

		}

        public override void Dispose()
        {
            if (_RepositoryItem != null)
            {
                // New delegate instances still remove the earlier subscriptions, since delegates
                // compare equal by target and method.
                _RepositoryItem.QueryPopUp -= new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
                _RepositoryItem.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);
            }
            if( UserControl != null)
            {
                UserControl.Dispose();
                UserControl = null;
            }
 
			base.Dispose();
		}
    }
}
