using System.Windows.Forms;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.Editors.ZigbeeLightLink
{
    /// <summary>
    /// Dialog of the gateway's scenes: the name of each scene's data point, its id at the gateway and the number of its group.
    /// </summary>
    public class ZigbeeLightLinkScenesListEditorForm : ChannelGridEditorForm<ZigbeeLightLinkSceneList, ZigbeeLightLinkScene>
    {
        private ConnectionConfig _Connection;

        public ZigbeeLightLinkScenesListEditorForm()
            : base("Zigbee Light Link scenes")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "SceneId", "Scene ID");
            AddColumn(new DataGridViewTextBoxColumn(), "GroupNumber", "Group");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "SceneName", "Scene name");
        }

        /// <summary>
        /// The entries of the dialog; the list's Connection is handed on as it came.
        /// </summary>
        public new ZigbeeLightLinkSceneList EditValue
        {
            get
            {
                ZigbeeLightLinkSceneList list = base.EditValue;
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
