/*
 * Lets a user edit SNMP version, security and enterprise OID settings per device across a list of
 * trap receiver channels. Setting EditValue keeps a clone of the list, and FillDeviceList groups
 * the channels by their Device string into DeviceConfigs and DeviceEnterpriseIds. Selecting a
 * device loads its entry into the controls. Edit unlocks them, Save writes them into that same
 * entry object, and Cancel reloads them. Channels only receive the per-device values when
 * UpdateChannelsWithVersionAndSecurityInfos runs, on OK or on a rename.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Snmp;
using Sydefen.UI.Snmp.TrapVariableViewer;

namespace Sydefen.Editors.Snmp
{
	public partial class DeviceConfigForm : Form
	{
		/// <summary>
		/// Working list returned by EditValue; the setter stores the result of Clone here, not the
		/// caller's object.
		/// </summary>
		SnmpTrapReceiverChannelList Channels = new SnmpTrapReceiverChannelList();

		/// <summary>
		/// Keyed by device name; SelectedInfo points at one of these values, so Save's edits change
		/// the stored entry in place.
		/// </summary>
		Dictionary<string, SnmpVersionAndSecurityInfo> DeviceConfigs = new Dictionary<string, SnmpVersionAndSecurityInfo>();
		Dictionary<string, string> DeviceEnterpriseIds = new Dictionary<string, string>();

		SnmpVersionAndSecurityInfo SelectedInfo;
		string SelectedDevice = "";

		/// <summary>
		/// After EditValue is set, holds the larger of 1 and the highest channel ID, e.g. IDs 3 and
		/// 7 give 7.
		/// </summary>
		int _NextEntryID = 1;

		/// <summary>
		/// Combos are filled with enum names so FillControls can find entries with IndexOf and Save
		/// can read them back with Enum.Parse.
		/// </summary>
		public DeviceConfigForm()
		{
			InitializeComponent();
			button_Save.Enabled = false;
			button_CancelEdit.Enabled = false;
			groupBox_Authentication.Enabled = false;

			radioButton_Version1.CheckedChanged += radiobuttons_checkedChanged;
			radioButton_Version2.CheckedChanged += radiobuttons_checkedChanged;
			radioButton_Version3.CheckedChanged += radiobuttons_checkedChanged;

			var names = Enum.GetNames(typeof(AuthenticationProtocol));
			foreach (var name in names)
			{
				comboBox_AuthProtocol.Properties.Items.Add(name);
			}

			names = Enum.GetNames(typeof(PrivacyProtocol));
			foreach (var name in names)
			{
				comboBox_PrivProtocol.Properties.Items.Add(name);
			}
		}

		public SnmpTrapReceiverChannelList EditValue
		{
			get { return Channels; }
			// A null value yields an empty list; the device list is rebuilt before the ID scan.
			set
			{
				if(value != null)
				{
					Channels = (SnmpTrapReceiverChannelList)value.Clone();
				}
				else
				{
					Channels = new SnmpTrapReceiverChannelList();
				}

				FillDeviceList();

				foreach(var chan in Channels.Values)
				{
					if(chan.ID > _NextEntryID)
					{
						_NextEntryID = chan.ID;
					}
				}
			}
		}

		/// <summary>
		/// The first channel met for each device supplies its settings and OID, e.g. two "A"
		/// channels with different users show only the first one's user. Selecting index 0
		/// afterwards shows that device's settings.
		/// </summary>
		private void FillDeviceList()
		{
			DeviceConfigs.Clear();
			DeviceEnterpriseIds.Clear();
			listBox_Devices.Items.Clear();

			foreach(var ch in Channels.Values)
			{
				if (!DeviceConfigs.ContainsKey(ch.Device))
				{
					SnmpVersionAndSecurityInfo info = new SnmpVersionAndSecurityInfo();
					info.AuthPass = ch.AuthPass;
					info.AuthProt = ch.AuthProt;
					info.PrivPass = ch.PrivPass;
					info.PrivProt = ch.PrivProt;
					info.User = ch.User;
					info.Version = ch.Version;
					DeviceConfigs.Add(ch.Device, info);
				}

				if (!DeviceEnterpriseIds.ContainsKey(ch.Device))
				{
					DeviceEnterpriseIds.Add(ch.Device, ch.V1EnterpriseOid);
				}
			}

			listBox_Devices.Items.AddRange(DeviceConfigs.Keys.ToArray());
			if (listBox_Devices.Items.Count > 0)
			{
				listBox_Devices.SelectedIndex = 0;
			}
		}


		/// <summary>
		/// The three version boxes share RadioGroupIndex 1, so only version 3 unlocks the
		/// authentication fields.
		/// </summary>
		private void radiobuttons_checkedChanged(object sender, EventArgs e)
		{
			groupBox_Authentication.Enabled = radioButton_Version3.Checked;
		}

		/// <summary>
		/// Copies the edited per-device values into Channels before the dialog closes with
		/// DialogResult.OK.
		/// </summary>
		private void button_OK_Click(object sender, EventArgs e)
		{
			UpdateChannelsWithVersionAndSecurityInfos();
		}

		private void listBox_Devices_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBox_Devices.SelectedIndex >= 0)
			{
				string device = (string)listBox_Devices.SelectedItem;

				if (DeviceConfigs.ContainsKey(device))
				{
					SelectedInfo = DeviceConfigs[device];
					SelectedDevice = device;
					FillControls();
				}
			}
		}

		/// <summary>
		/// A version outside One, Two and Three leaves the radio boxes as they were; an OID is
		/// shown only for a known device.
		/// </summary>
		private void FillControls()
		{
			textEditDeviceName.Text = SelectedDevice;

			if (SelectedInfo == null)
			{
				return;
			}

			if (SelectedInfo.Version == SnmpVersion.One)
			{
				radioButton_Version1.Checked = true;
			}
			else if (SelectedInfo.Version == SnmpVersion.Two)
			{
				radioButton_Version2.Checked = true;
			}
			else if (SelectedInfo.Version == SnmpVersion.Three)
			{
				radioButton_Version3.Checked = true;
			}

			textBox_Username.Text = SelectedInfo.User;
			textBox_PrivPassword.Text = SelectedInfo.PrivPass;
			textBox_AuthPassword.Text = SelectedInfo.AuthPass;

			if (DeviceEnterpriseIds.ContainsKey(SelectedDevice))
			{
				textBox_V1EnterpriseOid.Text = DeviceEnterpriseIds[SelectedDevice];
			}

			if (!SelectedInfo.AuthProt.Equals(""))
			{
				// IndexOf gives -1 when the name is absent, which clears the selection.
				comboBox_AuthProtocol.SelectedIndex = comboBox_AuthProtocol.Properties.Items.IndexOf(SelectedInfo.AuthProt.ToString());
			}

			if (!SelectedInfo.PrivProt.Equals(""))
			{
				comboBox_PrivProtocol.SelectedIndex = comboBox_PrivProtocol.Properties.Items.IndexOf(SelectedInfo.PrivProt.ToString());
			}

		}

		private void button_Edit_Click(object sender, EventArgs e)
		{
			groupBox_DeviceSettings.Enabled = true;
			listBox_Devices.Enabled = false;
			button_Edit.Enabled = false;
			button_CancelEdit.Enabled = true;
			button_Save.Enabled = true;
		}

		/// <summary>
		/// If SelectedInfo is null, a new object is filled but never stored in DeviceConfigs. Empty
		/// combo text keeps the previous protocol.
		/// </summary>
		private void button_Save_Click(object sender, EventArgs e)
		{
			groupBox_DeviceSettings.Enabled = false;
			listBox_Devices.Enabled = true;
			button_Edit.Enabled = true;
			button_CancelEdit.Enabled = false;
			button_Save.Enabled = false;

			if(SelectedInfo == null)
			{
				SelectedInfo = new SnmpVersionAndSecurityInfo();
			}

			SelectedInfo.User = textBox_Username.Text;
			SelectedInfo.AuthPass = textBox_AuthPassword.Text;
			SelectedInfo.PrivPass = textBox_PrivPassword.Text;

			if(radioButton_Version1.Checked)
			{
				SelectedInfo.Version = SnmpVersion.One;
			}
			if (radioButton_Version2.Checked)
			{
				SelectedInfo.Version = SnmpVersion.Two;
			}
			if (radioButton_Version3.Checked)
			{
				SelectedInfo.Version = SnmpVersion.Three;
			}

			if(!string.IsNullOrEmpty(comboBox_AuthProtocol.Text))
			{
				SelectedInfo.AuthProt = (AuthenticationProtocol)Enum.Parse(typeof(AuthenticationProtocol), comboBox_AuthProtocol.Text);
			}
			if (!string.IsNullOrEmpty(comboBox_PrivProtocol.Text))
			{
				SelectedInfo.PrivProt = (PrivacyProtocol)Enum.Parse(typeof(PrivacyProtocol), comboBox_PrivProtocol.Text);
			}

			if (DeviceEnterpriseIds.ContainsKey(SelectedDevice))
			{
				DeviceEnterpriseIds[SelectedDevice] = textBox_V1EnterpriseOid.Text;
			}

			// On rename, stored values are pushed to the channels first, then channels with the
			// old name are relabelled and the lists rebuilt, which moves the selection to the
			// first device. Renaming to an existing name merges the two, and the first channel
			// found decides the settings.
			if(!SelectedDevice.Equals(textEditDeviceName.Text))
			{
				UpdateChannelsWithVersionAndSecurityInfos();

				foreach(var ch in Channels.Values)
				{
					if(ch.Device.Equals(SelectedDevice))
					{
						ch.Device = textEditDeviceName.Text;
					}
				}

				FillDeviceList();
			}
		}

		/// <summary>
		/// Channels whose device has no entry keep their own values.
		/// </summary>
		private void UpdateChannelsWithVersionAndSecurityInfos()
		{
			foreach (var ch in Channels.Values)
			{
				if (DeviceConfigs.ContainsKey(ch.Device))
				{
					SnmpVersionAndSecurityInfo info = DeviceConfigs[ch.Device];

					ch.AuthPass = info.AuthPass;
					ch.AuthProt = info.AuthProt;
					ch.PrivPass = info.PrivPass;
					ch.PrivProt = info.PrivProt;
					ch.Version = info.Version;
					ch.User = info.User;
				}

				if (DeviceEnterpriseIds.ContainsKey(ch.Device))
				{
					ch.V1EnterpriseOid = DeviceEnterpriseIds[ch.Device];
				}
			}
		}

		/// <summary>
		/// Save has not run, so reloading from SelectedInfo discards unsaved control edits.
		/// </summary>
		private void button_CancelEdit_Click(object sender, EventArgs e)
		{
			FillControls();

			groupBox_DeviceSettings.Enabled = false;
			listBox_Devices.Enabled = true;
			button_Edit.Enabled = true;
			button_CancelEdit.Enabled = false;
			button_Save.Enabled = false;
		}
	}
}
