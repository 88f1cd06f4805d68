using System.Windows.Forms;
using Sydefen.Definitions.MqttBroker;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    /// Dialog of the MQTT broker's users: name, password, whether any client ID may be used or only
    /// the listed ones (separated by commas), the messages an hour and topics allowed (-1 for no
    /// limit) and the base put in front of the user's topics. The list's clients pass through
    /// unchanged.
    /// </summary>
    public class UserForm : ChannelGridEditorForm<MqttUserList, MqttUser>
    {
        private MqttBrokerClientList _Clients;

        public UserForm()
            : base("MQTT users")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Password", "Password");
            AddColumn(new DataGridViewCheckBoxColumn(), "AllowAnyClient", "Any client");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Clients", "Clients");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "Quota", "Messages an hour");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "MaxTopics", "Topics");
            AddColumn(new DataGridViewTextBoxColumn(), "TopicBase", "Topic base");
        }

        public new MqttUserList EditValue
        {
            get
            {
                MqttUserList list = base.EditValue;
                list.Clients = _Clients;
                return list;
            }
            set
            {
                base.EditValue = value;
                _Clients = value?.Clients;
            }
        }
    }
}
