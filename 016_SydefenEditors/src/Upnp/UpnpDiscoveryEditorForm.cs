using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Utils.Upnp;

namespace Sydefen.Editors.Upnp
{
    /// <summary>
    /// Dialog that searches the network for UPnP devices (027's UpnpDiscovery) and lists them by
    /// name, type, address and UUID as they are found; OK returns the chosen device
    /// (EditValue). A device given as EditValue is listed and chosen before the search starts.
    /// </summary>
    public class UpnpDiscoveryEditorForm : XtraForm
    {
        #region Attributes
        private readonly ListView _Devices = new ListView();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        private readonly UpnpDiscovery _Discovery = new UpnpDiscovery();
        private readonly List<UpnpDeviceProperty> _Found = new List<UpnpDeviceProperty>();
        #endregion Attributes

        public UpnpDiscoveryEditorForm()
        {
            Text = "UPnP";
            Width = 640;
            Height = 400;
            _Devices.View = View.Details;
            _Devices.FullRowSelect = true;
            _Devices.MultiSelect = false;
            _Devices.Dock = DockStyle.Fill;
            _Devices.Columns.Add("Name", 200);
            _Devices.Columns.Add("Type", 200);
            _Devices.Columns.Add("IP", 100);
            _Devices.Columns.Add("UUID", 120);
            _Devices.DoubleClick += (s, e) => { if (_Devices.SelectedIndices.Count > 0) { DialogResult = DialogResult.OK; } };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            _Ok.Text = "OK";
            _Ok.DialogResult = DialogResult.OK;
            _Ok.Dock = DockStyle.Right;
            _Cancel.Text = "Cancel";
            _Cancel.DialogResult = DialogResult.Cancel;
            _Cancel.Dock = DockStyle.Right;
            buttons.Controls.Add(_Ok);
            buttons.Controls.Add(_Cancel);
            Controls.Add(_Devices);
            Controls.Add(buttons);
            AcceptButton = _Ok;
            CancelButton = _Cancel;
            _Discovery.NewDeviceFound += OnNewDeviceFound;
            Shown += (s, e) => _Discovery.StartScan();
        }

        public UpnpDeviceProperty EditValue
        {
            get
            {
                return _Devices.SelectedIndices.Count > 0 ? _Found[_Devices.SelectedIndices[0]] : new UpnpDeviceProperty();
            }
            set
            {
                if (value != null && value.DeviceData != null)
                {
                    AddDevice(value, true);
                }
            }
        }

        private void OnNewDeviceFound()
        {
            List<UpnpDevice> devices;
            lock (_Discovery.DevicesLock)
            {
                devices = new List<UpnpDevice>(_Discovery.Devices);
            }
            BeginInvoke((Action)(() =>
            {
                foreach (UpnpDevice device in devices)
                {
                    if (!_Found.Exists(f => f.DeviceData.UniqueDeviceName == device.DeviceData.UniqueDeviceName))
                    {
                        AddDevice(new UpnpDeviceProperty { DeviceData = device.DeviceData, MacAddress = device.MAC }, false);
                    }
                }
            }));
        }

        private void AddDevice(UpnpDeviceProperty device, bool select)
        {
            _Found.Add(device);
            ListViewItem item = new ListViewItem(new[] { device.DeviceData.FriendlyName, device.DeviceData.DeviceURN, device.DeviceData.RemoteEndPoint?.Address.ToString() ?? "", device.DeviceData.UniqueDeviceName });
            _Devices.Items.Add(item);
            item.Selected = select;
        }
    }
}
