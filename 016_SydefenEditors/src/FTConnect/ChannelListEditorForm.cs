using System.Windows.Forms;
using Sydefen.Definitions.FTConnect;

namespace Sydefen.Editors.FTConnect
{
    /// <summary>
    /// Dialog of the FTConnect channels: name, device ID and device type of each.
    /// </summary>
    public class ChannelListEditorForm : ChannelGridEditorForm<ChannelList, Channel>
    {
        public ChannelListEditorForm()
            : base("FTConnect channels")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "DeviceId", "Device ID");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "DeviceType", "Device type");
        }
    }
}
