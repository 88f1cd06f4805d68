using System.Collections;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.UI.ProgramSettings;
using Sydefen.Utils;

namespace Sydefen.Client.UI.ProgramSettings
{
	public class ClientProgramSettingsEditor: IProgramSettingsEditor
	{
		#region Members
		/// <summary>
		/// One form instance is reused for every call. Page values are set again before each
		/// ShowDialog.
		/// </summary>
		ClientProgramSettingsForm _ProgramSettingsForm = new ClientProgramSettingsForm();
		ISettingsManager _GSM;
		#endregion Members

		#region Properties
		public ISettingsManager SettingsManager
		{
			set { _GSM = value; }
			get { return _GSM; }
		}
		#endregion

		#region IProgramSettingsEditor Members
		public Hashtable EditProgramSettings()
		{
			Hashtable htValuesOnOk = new Hashtable();
			// Without a SettingsManager no dialog is shown and a NullReferenceException is thrown.
			if (_GSM != null)
			{
				// Important: We must actively subscribe ane unsubscribe from the event to release the event, otherwise the reference for the window dialog 
				//            will be hold during the complete application lifetime. So it will not be deleted by the GC.
				_ProgramSettingsForm.OnUpdateUI += new UICommandDelegate(ProgramSettingsForm_OnUpdateUI);
				try
				{
					_ProgramSettingsForm.SolutionBasePath = _GSM.GetSolutionBasePath();
					_ProgramSettingsForm.SetPageValues(_GSM.GetConfigValues());
					// On Cancel or any other result an empty table is returned, so the caller
					// applies nothing.
					if (_ProgramSettingsForm.ShowDialog() == DialogResult.OK)
					{
						htValuesOnOk = _ProgramSettingsForm.GetPageValueChanges();
					}
				}
				finally
				{
					// This sits in finally so the handler is removed even if loading values or
					// ShowDialog throws.
					_ProgramSettingsForm.OnUpdateUI -= new UICommandDelegate(ProgramSettingsForm_OnUpdateUI);
				}
				// Usually we update the gui while the mouse hoovers over an gui element. This is the only way, two change the cursor style
				// for an popup-window.
				// But in the dialog we don't have the hoover mouse events. So we have to think about an workaround.
				// While we close the dialog a manual GC will release the WaitCursor
				System.GC.Collect();
			}
			else
			{
				throw new System.NullReferenceException("Member SettingsManager is null");
			}
			return htValuesOnOk;
		}

		private void ProgramSettingsForm_OnPersistSettings(object sender, System.EventArgs e)
		{
			Hashtable ht = _ProgramSettingsForm.GetPageValueChanges();
			_GSM.SetConfigValues(ht);
			_GSM.SaveConfigValuesToFile();
		}
		#endregion IProgramSettingsEditor Members

		#region IUpdateUI
		public event UICommandDelegate OnUpdateUI;
		private void ProgramSettingsForm_OnUpdateUI(UIUpdateCommand uuc, object Value)
		{
			// Forwards only when someone has subscribed. Without subscribers the update is
			// dropped.
			if (OnUpdateUI != null)
			{
				OnUpdateUI(uuc, Value);
			}
		}
		#endregion IUpdateUI

	}
}
