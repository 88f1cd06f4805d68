/*
 * Edits the client-only settings: a serial port, baud rate and enable flag for a touch RGB device,
 * plus client auto-start and deletion of client project data. Init fills the port list from the
 * machine's serial ports. SetPageValues loads the device values from a hashtable keyed
 * "Expert/...", and GetPageChanges returns them under the same keys. The auto-start checkbox and
 * the delete button act at once, on the registry and the project data folder, and never pass
 * through the hashtable.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Settings;
using Sydefen.Utils.Files;
using Sydefen.Utils.Registries;

namespace Sydefen.Client.UI.ProgramSettings
{
		/// <summary>
		/// This property page is for client only settings.
		/// </summary>
		public partial class ClientExtrasPage : XtraUserControl, IConfigurationSettingsPage
		{
			public ClientExtrasPage()
			{
				InitializeComponent();
				Init();
			}

			#region Init
			private void Init()
			{
				try
				{
					foreach (string sPort in System.IO.Ports.SerialPort.GetPortNames())
					{
						this.cmbComPort.Properties.Items.Add(sPort);
					}
				}
				catch (Exception ex)
				{
					SimpleTrace.DebugError(ex.ToString());
				}
			}
			#endregion Init

			#region Properties
			private IUIFacade _UIFacade;
			public IUIFacade UIFacade
			{
				set { _UIFacade = value; }
			}
			#endregion Properties

			#region IMultiPageProperty implementation
			public Control GetControl()
			{
				return this;
			}

			public Hashtable GetPageChanges()
			{
				Hashtable ht = new Hashtable();
				try
				{
					// An exception stops the remaining assignments, so the returned table holds
					// only the keys set before the failure. For example, if this cast fails, the
					// table comes back empty.
					ht["Expert/TouchRgbEnabled"] = (bool)this.chkEnableEisTouch6RGB.EditValue;
					// This is null when no port is selected.
					ht["Expert/TouchRgbPort"] = this.cmbComPort.SelectedItem as string;
					ht["Expert/TouchRgbBaud"] = this.spinEditBaudRate.EditValue;
				}
				catch (Exception ex)
				{
					SimpleTrace.DebugError(ex.ToString());
				}
				return ht;
			}

			public string GetTitle()
			{
				return this.groupControl1.Text;
			}

			public void Reload()
			{
			}

			public void SetChanges(Hashtable ht)
			{
			}

			public void SetPageValues(Hashtable htValues)
			{
				try
				{
					this.chkEnableEisTouch6RGB.Checked = (bool)htValues["Expert/TouchRgbEnabled"];
					// Setting Checked raises CheckedChanged only when the value changes. The
					// direct call keeps the baud and port editors' enabled state in sync even when
					// it doesn't change.
					chkEnableEisTouch6RGB_CheckedChanged(this.chkEnableEisTouch6RGB, null);
					this.spinEditBaudRate.EditValue = (int)htValues["Expert/TouchRgbBaud"];

					bool bPortFound = false;
					string sPort = htValues["Expert/TouchRgbPort"] as string;
					foreach (string s in this.cmbComPort.Properties.Items)
					{
						// The match ignores case, so a stored "com3" selects the listed "COM3".
						if (sPort != null && s.ToLower().Equals(sPort.ToLower()))
						{
							this.cmbComPort.SelectedItem = s;
							bPortFound = true;
							break;
						}
					}
					// A missing, null or unknown stored port falls back to the first listed port.
					if (!bPortFound)
					{
						this.cmbComPort.SelectedIndex = 0;
					}

					// If this changes Checked, it fires chkEditSetClientAutoStart_CheckedChanged,
					// which writes the same state back to the registry.
					this.chkEditSetClientAutoStart.Checked = RegistryFunctions.IsClientAutoStartSet();
				}
				catch (Exception ex)
				{
					SimpleTrace.DebugError(ex.ToString());
				}
			}
			#endregion IMultiPageProperty implementation

			#region Events
			private void chkEnableEisTouch6RGB_CheckedChanged(object sender, EventArgs e)
			{
				try
				{
					bool bChecked = (sender as CheckEdit).Checked;
					this.spinEditBaudRate.Enabled = bChecked;
					this.cmbComPort.Enabled = bChecked;
				}
				catch (Exception ex)
				{
					SimpleTrace.DebugError(ex.ToString());
				}
			}

			private void btnDeleteClientProjects_Click(object sender, EventArgs e)
			{
				this.btnDeleteClientProjects.Enabled = false;
				FileFunctions.SafeDirectoryDelete(PathDef.ClientProjectDataPath, true);
				this.btnDeleteClientProjects.Enabled = true;
			}

			// Automatic start at system start registry key
			private void chkEditSetClientAutoStart_CheckedChanged(object sender, EventArgs e)
			{
				// The registry is changed as soon as the box is toggled, not when the page's
				// changes are applied.
				if (this.chkEditSetClientAutoStart.Checked)
				{
					RegistryFunctions.CreateClientAutoStartKey();
				}
				else
				{
					RegistryFunctions.DeleteClientAutoStartKey();
				}
			}
			#endregion Events

			#region IConfigurationSettingsPage Member
			public event ApplyDelegate OnApply;
			#endregion IConfigurationSettingsPage Member

		}
}
