using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.AzureIotHubService;

namespace Sydefen.Editors.AzureIotHubService
{
    /// <summary>
    /// The dialog of AzureIotHubServiceChannelsEditorDescriptor: the devices of the hub, one row each with
    /// the device's name and its device type (a structure of the DeviceStructures list, or none). Rows
    /// keep their channel ID and shared property; a new row gets the next free ID. A name that is empty
    /// or repeated is refused. The connection and the structures the list carries for the editor are
    /// handed on.
    /// </summary>
    public class AzureIotHubServiceChannelsEditorForm : GridListEditorForm
    {
        private const string NoDeviceType = "-";
        private readonly DataGridViewComboBoxColumn deviceTypes = new DataGridViewComboBoxColumn { Name = "DeviceType", HeaderText = "Type" };
        private readonly Dictionary<string, int> deviceTypeIds = new Dictionary<string, int>();
        private AzureIotHubServiceChannelList _List = new AzureIotHubServiceChannelList();

        public AzureIotHubServiceChannelsEditorForm()
            : base("Azure IoT Hub", 460, "ChannelName", "Name")
        {
            grid.Columns.Add(deviceTypes);
            grid.Columns.Add("ID", "ID");
            grid.Columns["ID"].Visible = false;
        }

        public AzureIotHubServiceChannelList EditValue
        {
            get
            {
                return _List;
            }
            set
            {
                _List = value ?? new AzureIotHubServiceChannelList();
                deviceTypes.Items.Clear();
                deviceTypeIds.Clear();
                deviceTypes.Items.Add(NoDeviceType);
                deviceTypeIds[NoDeviceType] = -1;
                if (_List.DeviceStructure != null)
                {
                    foreach (HierarchicalDeviceStructure structure in _List.DeviceStructure.Values)
                    {
                        string text = structure.Name + " (" + structure.Id + ")";
                        deviceTypes.Items.Add(text);
                        deviceTypeIds[text] = structure.Id;
                    }
                }
                grid.Rows.Clear();
                foreach (AzureIotHubServiceChannel channel in _List.Values)
                {
                    grid.Rows.Add(channel.Name, DeviceTypeText(channel.DeviceTypeId), channel.ID);
                }
            }
        }

        private string DeviceTypeText(int deviceTypeId)
        {
            foreach (KeyValuePair<string, int> deviceType in deviceTypeIds)
            {
                if (deviceType.Value == deviceTypeId)
                {
                    return deviceType.Key;
                }
            }
            return NoDeviceType;
        }

        /// <summary>
        /// Reads the rows back into a new list; devices whose row is gone are dropped.
        /// </summary>
        protected override bool TakeRows()
        {
            AzureIotHubServiceChannelList result = new AzureIotHubServiceChannelList();
            result.Connection = _List.Connection;
            result.DeviceStructure = _List.DeviceStructure;
            int nextId = 1;
            foreach (AzureIotHubServiceChannel channel in _List.Values)
            {
                nextId = Math.Max(nextId, channel.ID + 1);
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string name = Convert.ToString(row.Cells["ChannelName"].Value)?.Trim() ?? string.Empty;
                bool taken = false;
                foreach (AzureIotHubServiceChannel other in result.Values)
                {
                    taken |= other.Name == name;
                }
                if (name.Length == 0 || taken)
                {
                    Refuse("\"" + name + "\"");
                    return false;
                }
                string id = Convert.ToString(row.Cells["ID"].Value);
                AzureIotHubServiceChannel channel = id != null && _List.Contains(id) ? _List[id] : new AzureIotHubServiceChannel { ID = nextId++ };
                channel.Name = name;
                int deviceTypeId;
                channel.DeviceTypeId = deviceTypeIds.TryGetValue(Convert.ToString(row.Cells["DeviceType"].Value) ?? NoDeviceType, out deviceTypeId) ? deviceTypeId : -1;
                result.Add(channel.ID.ToString(), channel);
            }
            _List = result;
            return true;
        }
    }
}
