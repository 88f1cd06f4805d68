using DevExpress.XtraEditors;
using Sydefen.Definitions.MqttBroker;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    /// The popup of EditorDescriptorBrokerConnection: the broker's settings (endpoints, administrator,
    /// authentication and retain options, timeouts) in a property grid, with OK and Cancel. It edits a
    /// copy, so Cancel leaves the cell's value as it was.
    /// </summary>
    public class BrokerConnectionUserControl : XtraUserControl
    {
        private MqttBrokerConnectionConfig Config = new MqttBrokerConnectionConfig();
        private readonly PropertyGrid grid = new PropertyGrid();

        /// <summary>
        /// Set by the descriptor before the popup opens; OK and Cancel close it.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        public BrokerConnectionUserControl()
        {
            Width = 420;
            Height = 420;
            SimpleButton ok = new SimpleButton { Text = "OK", Dock = DockStyle.Right, Width = 90 };
            SimpleButton cancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, Width = 90 };
            ok.Click += button_OK_Click;
            cancel.Click += button_Cancel_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            Controls.Add(grid);
            Controls.Add(buttons);
        }

        public MqttBrokerConnectionConfig EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                // A copy is edited so the caller's object is only replaced when the value is read back.
                XmlSerializer serializer = new XmlSerializer(typeof(MqttBrokerConnectionConfig));
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, value ?? new MqttBrokerConnectionConfig());
                    Config = (MqttBrokerConnectionConfig)serializer.Deserialize(new StringReader(writer.ToString()));
                }
                grid.SelectedObject = Config;
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }
    }
}
