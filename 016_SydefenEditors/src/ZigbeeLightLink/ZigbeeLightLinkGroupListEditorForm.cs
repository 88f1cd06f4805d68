using System.Windows.Forms;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.Editors.ZigbeeLightLink
{
    /// <summary>
    /// Dialog of the gateway's groups: the name of each group's data points and its number at the gateway.
    /// </summary>
    public class ZigbeeLightLinkGroupListEditorForm : ChannelGridEditorForm<ZigbeeLightLinkGroupList, ZigbeeLightLinkGroup>
    {
        private ConnectionConfig _Connection;

        public ZigbeeLightLinkGroupListEditorForm()
            : base("Zigbee Light Link groups")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Number", "Number");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "GroupsName", "Group name");
        }

        /// <summary>
        /// The entries of the dialog; the list's Connection is handed on as it came.
        /// </summary>
        public new ZigbeeLightLinkGroupList EditValue
        {
            get
            {
                ZigbeeLightLinkGroupList list = base.EditValue;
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
