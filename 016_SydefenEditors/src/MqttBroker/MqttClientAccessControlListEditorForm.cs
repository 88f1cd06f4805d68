using System.Windows.Forms;
using Sydefen.Definitions.MqttBroker;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    /// Dialog of the MQTT broker's access rules: the topic (the rule's name) and the users that may
    /// publish and subscribe on it, separated by commas ("*" for anyone). The list's users pass
    /// through unchanged.
    /// </summary>
    public class MqttClientAccessControlListEditorForm : ChannelGridEditorForm<MqttClientAccessControlChannelList, MqttClientAccessControlChannel>
    {
        private MqttUserList _Users;

        public MqttClientAccessControlListEditorForm()
            : base("MQTT access rules")
        {
            gridChannels.Columns["Name"].HeaderText = "Topic";
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UsersPublishAllowed", "Publish allowed for");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UsersSubscribeAllowed", "Subscribe allowed for");
        }

        public new MqttClientAccessControlChannelList EditValue
        {
            get
            {
                MqttClientAccessControlChannelList list = base.EditValue;
                list.Users = _Users;
                return list;
            }
            set
            {
                base.EditValue = value;
                _Users = value?.Users;
            }
        }
    }
}
