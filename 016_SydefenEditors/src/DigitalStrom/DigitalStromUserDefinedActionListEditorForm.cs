using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.Editors.DigitalStrom
{
    /// <summary>
    /// Dialog of the digitalSTROM component's user-defined actions: id and name of each. "Read from
    /// dSS" adds the actions the dSS holds (system-addon-user-defined-actions) that the list lacks.
    /// The list's server data (with the application token the dSS may give anew) stays with it.
    /// </summary>
    public class DigitalStromUserDefinedActionListEditorForm : ChannelGridEditorForm<DigitalStromUserDefinedActionList, DigitalStromUserDefinedAction>
    {
        private DigitalStromServerData _ServerData = new DigitalStromServerData();

        public DigitalStromUserDefinedActionListEditorForm()
            : base("digitalSTROM user-defined actions")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdaId", "Id");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdaName", "Action");
            SimpleButton btnRead = new SimpleButton { Text = "Read from dSS", Dock = DockStyle.Top };
            btnRead.Click += BtnRead_Click;
            Controls.Add(btnRead);
        }

        public new DigitalStromUserDefinedActionList EditValue
        {
            get
            {
                DigitalStromUserDefinedActionList list = base.EditValue;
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
            PropertyTreeGetUserDefinedActionsResponse actions;
            if (!dss.Init(_ServerData.User, _ServerData.Password, "Sydefen", false, ref _ServerData.ApplicationToken, out response)
                || !dss.PropertyTree_GetUserDefinedActions(out actions, out response))
            {
                MessageBox.Show(this, "Error reading the user-defined actions of the dSS. " + response, Text);
                return;
            }
            if (actions.udaList?.actions == null)
            {
                return;
            }
            foreach (SystemAddonUserDefinedAction action in actions.udaList.actions)
            {
                bool known = false;
                foreach (DigitalStromUserDefinedAction entry in Channels)
                {
                    known |= entry.UdaId == action.id;
                }
                if (!known)
                {
                    Channels.Add(new DigitalStromUserDefinedAction { Name = action.name + " (" + action.id + ")", UdaId = action.id, UdaName = action.name });
                }
            }
        }
    }
}
