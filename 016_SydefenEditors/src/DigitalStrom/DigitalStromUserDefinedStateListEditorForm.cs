using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.Editors.DigitalStrom
{
    /// <summary>
    /// Dialog of the digitalSTROM component's user-defined states: name at the dSS, display name
    /// and the texts of set and reset. "Read from dSS" adds the states the dSS holds
    /// (system-addon-user-defined-states) that the list lacks. The list's server data (with the
    /// application token the dSS may give anew) stays with it.
    /// </summary>
    public class DigitalStromUserDefinedStateListEditorForm : ChannelGridEditorForm<DigitalStromUserDefinedStateList, DigitalStromUserDefinedState>
    {
        private DigitalStromServerData _ServerData = new DigitalStromServerData();

        public DigitalStromUserDefinedStateListEditorForm()
            : base("digitalSTROM user-defined states")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsName", "State");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsDisplayName", "Display name");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsSetName", "Set");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsResetName", "Reset");
            SimpleButton btnRead = new SimpleButton { Text = "Read from dSS", Dock = DockStyle.Top };
            btnRead.Click += BtnRead_Click;
            Controls.Add(btnRead);
        }

        public new DigitalStromUserDefinedStateList EditValue
        {
            get
            {
                DigitalStromUserDefinedStateList list = base.EditValue;
                list.ServerData = _ServerData;
                return list;
            }
            set
            {
                _ServerData = value?.ServerData ?? new DigitalStromServerData();
                base.EditValue = value;
            }
        }

        private void BtnRead_Click(object sender, EventArgs e)
        {
            DigitalStromWrapper dss = new DigitalStromWrapper(_ServerData.Connection.Server, _ServerData.Connection.Port, _ServerData.Connection.Timeout, 0, _ServerData.Connection.AcceptAllCertificates);
            string response;
            PropertyTreeGetUserDefinedStatesResponse states;
            if (!dss.Init(_ServerData.User, _ServerData.Password, "Sydefen", false, ref _ServerData.ApplicationToken, out response)
                || !dss.PropertyTree_GetUserDefinedStates(out states, out response))
            {
                MessageBox.Show(this, "Error reading the user-defined states of the dSS. " + response, Text);
                return;
            }
            if (states.udsList?.states == null)
            {
                return;
            }
            foreach (SystemAddonUserDefinedState state in states.udsList.states)
            {
                bool known = false;
                foreach (DigitalStromUserDefinedState entry in Channels)
                {
                    known |= entry.UdsName == state.name;
                }
                if (!known)
                {
                    Channels.Add(new DigitalStromUserDefinedState { Name = state.displayName + " (" + state.name + ")", UdsName = state.name, UdsDisplayName = state.displayName, UdsSetName = state.setName, UdsResetName = state.resetName });
                }
            }
        }
    }
}
