/*
 * Lets the user edit per-device update type, polling interval and priority for a dictionary of
 * BacnetDevice objects that the caller puts in Devices before showing the form. On Shown, every
 * device's three settings are reset to "not defined" markers (Priority -2, UpdateInterval -1,
 * UpdateType undefined), so afterwards only values the user sets differ from them. Selecting a
 * device copies its values into the editors and ticks the box for each setting that differs from
 * its marker. Each Set button writes one editor value back to the selected device object and ticks
 * that box. Update types are shown as resource strings, converted by the two helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Resources;

namespace Sydefen.Editors.BacNetClient
{
    public partial class BacnetChangeChannelSettingsForm : Form
    {

        /// <summary>
        /// Keys become the list entries; the value objects are changed directly, so the caller sees
        /// the edits through its own references.
        /// </summary>
        public Dictionary<uint, BacnetDevice> Devices = new Dictionary<uint, BacnetDevice>();


        public BacnetChangeChannelSettingsForm()
        {
            InitializeComponent();

            // The empty first entry stands for undefined and matches the "" cases in both
            // conversion helpers.
            comboBoxEdit_UpdateType.Properties.Items.Add("");
            comboBoxEdit_UpdateType.Properties.Items.Add(InvisibleRes.BACNETCLIENT_POLLING);
            comboBoxEdit_UpdateType.Properties.Items.Add(InvisibleRes.BACNETCLIENT_COV);
            comboBoxEdit_UpdateType.Properties.Items.Add(InvisibleRes.BACNETCLIENT_POLLING_AND_COV);
            comboBoxEdit_UpdateType.Properties.Items.Add(InvisibleRes.BACNETCLIENT_NONE);

            // Filling the list on Shown means Devices assigned after construction is still picked
            // up.
            this.Shown += BacnetChangeChannelSettingsForm_Shown;

        }


        private void BacnetChangeChannelSettingsForm_Shown(object sender, EventArgs e)
        {
            foreach(var item in this.Devices.Keys)
            {
                listBoxControl_Server.Items.Add(item);
            }
            foreach (var item in this.Devices.Values)
            {
                // The selection handler tests against exactly these values, so changing one here
                // means changing its check there too.
                item.Priority = -2;
                item.UpdateInterval = -1;
                item.UpdateType = Definitions.BacNetClient.ValueUpdateTypes.undefined;
            }
            if (this.Devices.Keys.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which loads the first device into
                // the editors. With no devices, nothing is selected and the editors keep their
                // designer values.
                listBoxControl_Server.SelectedIndex = 0;
            }
        }

        private void listBoxControl_Server_SelectedIndexChanged(object sender, EventArgs e)
        {
            uint selected_device = (uint)listBoxControl_Server.SelectedItem;

            // Example: interval -1 leaves the box unchecked; interval 0 or 30 ticks it.
            checkEdit_IntervallDefined.Checked = this.Devices[selected_device].UpdateInterval > -1;
            checkEdit_PriorityDefined.Checked = this.Devices[selected_device].Priority > -2;
            checkEdit_TypeDefined.Checked = this.Devices[selected_device].UpdateType != Definitions.BacNetClient.ValueUpdateTypes.undefined;

            spinEdit_PollingIntervall.Value = this.Devices[selected_device].UpdateInterval;
            spinEdit_Priority.Value = this.Devices[selected_device].Priority;
            comboBoxEdit_UpdateType.SelectedItem = GetReadTypeString(this.Devices[selected_device].UpdateType);
        }

        private ValueUpdateTypes GetReadTypeFromString(string sValue)
        {
            // A string matching none of the branches, such as null when nothing is chosen, yields
            // Polling.
            ValueUpdateTypes res = ValueUpdateTypes.Polling;

            if (sValue == InvisibleRes.BACNETCLIENT_POLLING)
            {
                res = ValueUpdateTypes.Polling;
            }
            else if (sValue == InvisibleRes.BACNETCLIENT_COV)
            {
                res = ValueUpdateTypes.COV;
            }
            else if (sValue == InvisibleRes.BACNETCLIENT_POLLING_AND_COV)
            {
                res = ValueUpdateTypes.PollingAndCOV;
            }
            else if (sValue == InvisibleRes.BACNETCLIENT_NONE)
            {
                res = ValueUpdateTypes.None;
            }
            else if (sValue == "")
            {
                res = ValueUpdateTypes.undefined;
            }
            return res;
        }

        private string GetReadTypeString(ValueUpdateTypes type)
        {
            // Any value outside the five cases below yields the polling text.
            string res = InvisibleRes.BACNETCLIENT_POLLING;
            switch (type)
            {
                case ValueUpdateTypes.undefined:
                    res = "";
                    break;
                case ValueUpdateTypes.Polling:
                    res = InvisibleRes.BACNETCLIENT_POLLING;
                    break;
                case ValueUpdateTypes.COV:
                    res = InvisibleRes.BACNETCLIENT_COV;
                    break;
                case ValueUpdateTypes.PollingAndCOV:
                    res = InvisibleRes.BACNETCLIENT_POLLING_AND_COV;
                    break;
                case ValueUpdateTypes.None:
                    res = InvisibleRes.BACNETCLIENT_NONE;
                    break;
            }
            return res;
        }

        private void simpleButton_SetType_Click(object sender, EventArgs e)
        {

            if (listBoxControl_Server.SelectedItem != null)
            {
                uint selected_device = (uint)listBoxControl_Server.SelectedItem;
                // Choosing the empty entry stores undefined, yet the box is still ticked here.
                this.Devices[selected_device].UpdateType = GetReadTypeFromString((string)comboBoxEdit_UpdateType.SelectedItem);
                checkEdit_TypeDefined.Checked = true;
            }
        }

        private void simpleButton_SetInterval_Click(object sender, EventArgs e)
        {
            if (listBoxControl_Server.SelectedItem != null)
            {
                uint selected_device = (uint)listBoxControl_Server.SelectedItem;
                // The cast truncates the decimal toward zero; the designer caps the editor at
                // 3600.
                this.Devices[selected_device].UpdateInterval = (int)spinEdit_PollingIntervall.Value;
                checkEdit_IntervallDefined.Checked = true;
            }
        }


        private void simpleButton_SetPriority_Click(object sender, EventArgs e)
        {
            if (listBoxControl_Server.SelectedItem != null)
            {
                uint selected_device = (uint)listBoxControl_Server.SelectedItem;
                this.Devices[selected_device].Priority = (int)spinEdit_Priority.Value;
                checkEdit_PriorityDefined.Checked = true;
            }
        }

    }
}
