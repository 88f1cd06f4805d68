using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Utils;

namespace Sydefen.Editors.Chirp
{
    /// <summary>
    /// Dialog of the Chirp component's devices: name, device name and EUI, application, the port a
    /// downlink is sent to, its timeout and retries. "Browse" opens the device browser on the list's
    /// server connection: the devices checked there make up the list (a device already listed keeps
    /// its ID and name). The list's connection, profiles and unallowed names pass through unchanged.
    /// </summary>
    public class ChirpDeviceListEditorForm : ChannelGridEditorForm<ChirpDeviceList, ChirpDevice>
    {
        private Connection _Connection;
        private DeviceProfileList _Profiles;
        private StringList _UnallowedNames = new StringList();

        public ChirpDeviceListEditorForm()
            : base("Chirp devices")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "DeviceName", "Device name");
            AddColumn(new DataGridViewTextBoxColumn(), "DeviceEuid", "Device EUI");
            AddColumn(new DataGridViewTextBoxColumn(), "ApplicationId", "Application");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "PortToSendTo", "Port");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "SendTimeout", "Timeout (s)");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "Retries", "Retries");

            SimpleButton btnBrowse = new SimpleButton { Name = "btnBrowse", Text = "Browse...", Dock = DockStyle.Top };
            btnBrowse.Click += BtnBrowse_Click;
            Controls.Add(btnBrowse);
        }

        public new ChirpDeviceList EditValue
        {
            get
            {
                ChirpDeviceList list = base.EditValue;
                list.Connection = _Connection;
                list.Profiles = _Profiles;
                list.UnallowedNames = new StringList();
                list.UnallowedNames.AddRange(_UnallowedNames);
                return list;
            }
            set
            {
                base.EditValue = value;
                _Connection = value?.Connection;
                _Profiles = value?.Profiles;
                _UnallowedNames.Clear();
                if (value?.UnallowedNames != null)
                {
                    _UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            if (_Connection == null)
            {
                return;
            }
            gridChannels.EndEdit();
            Dictionary<string, ChirpDevice> devices = new Dictionary<string, ChirpDevice>();
            foreach (ChirpDevice device in Channels)
            {
                devices[device.DeviceEuid ?? ""] = (ChirpDevice)device.Clone();
            }
            using (DeviceBrowserForm browser = new DeviceBrowserForm(_Connection, devices))
            {
                if (browser.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                List<ChirpDevice> listed = Channels.ToList();
                int nextId = listed.Select(d => d.ID).DefaultIfEmpty(0).Max() + 1;
                Channels.Clear();
                foreach (ChirpDevice device in browser._SelectedDevices.Values.Where(d => d != null))
                {
                    ChirpDevice existing = listed.FirstOrDefault(d => d.DeviceEuid == device.DeviceEuid);
                    if (existing != null)
                    {
                        device.ID = existing.ID;
                        device.Name = existing.Name;
                        device.SetSPID(existing.GetSPID());
                    }
                    else
                    {
                        device.ID = nextId++;
                        if (string.IsNullOrEmpty(device.Name))
                        {
                            device.Name = "Device " + device.ID;
                        }
                    }
                    Channels.Add(device);
                }
            }
        }
    }
}
