using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttClient;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// Connects to the broker of the channel editor's connection, subscribes to all topics ("#")
    /// and lists each topic seen once, with the retain flag and QoS of its first message. After
    /// OK, _topics holds the topics collected (null if the connection could not be made) and
    /// checkEdit_ClearExisting says whether they replace the existing channels.
    /// </summary>
    public class TopicCollectorForm : XtraForm
    {
        /// <summary>
        /// A topic seen on the broker.
        /// </summary>
        public class TopicInfo
        {
            public string Topic;
            public bool Retain;
            public byte Qos;
        }

        public List<TopicInfo> _topics;
        public readonly CheckEdit checkEdit_ClearExisting = new CheckEdit { Name = "checkEdit_ClearExisting", Text = "Clear existing channels" };

        private readonly MqttClientConnectionConfig _Connection;
        private readonly List<TopicInfo> _collected = new List<TopicInfo>();
        private readonly HashSet<string> _seen = new HashSet<string>();
        private readonly ListBox listBox_Topics = new ListBox { Name = "listBox_Topics" };
        private readonly LabelControl label_State = new LabelControl { Name = "label_State" };
        private MqttClientWrapper _Client;

        public TopicCollectorForm(MqttClientConnectionConfig connection)
        {
            _Connection = connection;
            label_State.SetBounds(10, 10, 420, 20);
            listBox_Topics.SetBounds(10, 34, 420, 260);
            checkEdit_ClearExisting.SetBounds(10, 302, 250, 20);
            SimpleButton button_Ok = new SimpleButton { Name = "button_Ok", Text = "OK", DialogResult = DialogResult.OK };
            SimpleButton button_Cancel = new SimpleButton { Name = "button_Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            button_Ok.SetBounds(260, 330, 80, 24);
            button_Cancel.SetBounds(350, 330, 80, 24);
            button_Ok.Click += (s, e) => { lock (_collected) { _topics = _Client != null ? new List<TopicInfo>(_collected) : null; } };
            Controls.AddRange(new Control[] { label_State, listBox_Topics, checkEdit_ClearExisting, button_Ok, button_Cancel });
            AcceptButton = button_Ok;
            CancelButton = button_Cancel;
            Text = "Discover topics";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(440, 364);
            Shown += (s, e) => StartCollecting();
            FormClosed += (s, e) => _Client?.Close();
        }

        private void StartCollecting()
        {
            if (_Connection == null)
            {
                label_State.Text = "No connection configured.";
                return;
            }
            label_State.Text = $"Listening on {_Connection.Server}:{_Connection.Port} ...";
            try
            {
                // an own client ID, so the running component's session on the broker stays
                MqttClientConnectionConfig config = (MqttClientConnectionConfig)_Connection.Clone();
                config.ClientId = MqttClientConnectionConfig.GenerateUid();
                _Client = new MqttClientWrapper(config, new List<string> { "#" }, autoReconnect: false);
                _Client.OnMessageReceived += OnMessage;
                if (!_Client.Connect())
                {
                    label_State.Text = "Connection failed.";
                }
            }
            catch (Exception ex)
            {
                label_State.Text = "Connection failed: " + ex.Message;
                SimpleTrace.Error("MqttClient Topic Collector - " + ex.Message);
            }
        }

        private void OnMessage(MqttClientWrapper.MessageReceivedArgs args)
        {
            lock (_collected)
            {
                if (!_seen.Add(args.topic))
                {
                    return;
                }
                _collected.Add(new TopicInfo { Topic = args.topic, Retain = string.Equals(args.retain, bool.TrueString, StringComparison.OrdinalIgnoreCase), Qos = args.qos });
            }
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(() => listBox_Topics.Items.Add(args.topic)));
            }
        }
    }
}
