using System.Windows.Forms;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.Editors.ZigbeeLightLink
{
    /// <summary>
    /// Dialog of the gateway's lamps: the name of each lamp's data points and its number at the gateway.
    /// </summary>
    public class ZigbeeLightLinkLampListEditorForm : ChannelGridEditorForm<ZigbeeLightLinkChannelList, ZigbeeLightLinkChannel>
    {
        private ConnectionConfig _Connection;

        public ZigbeeLightLinkLampListEditorForm()
            : base("Zigbee Light Link lamps")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Number", "Number");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "LampName", "Lamp name");
        }

        /// <summary>
        /// The entries of the dialog; the list's Connection is handed on as it came.
        /// </summary>
        public new ZigbeeLightLinkChannelList EditValue
        {
            get
            {
                ZigbeeLightLinkChannelList list = base.EditValue;
                list.Connection = _Connection;
                return list;
            }
            set
            {
                _Connection = value?.Connection;
                base.EditValue = value;
            }
        }
    }
}
