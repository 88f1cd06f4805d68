using System.Windows.Forms;
using Sydefen.Definitions.Wallbe;

namespace Sydefen.Editors.Wallbe
{
    /// <summary>
    /// Dialog of the Wallbe charging stations: name and id of each station in the Wallbe cloud.
    /// </summary>
    public class WallbeChannelListEditorForm : ChannelGridEditorForm<WallbeChannelList, WallbeChannel>
    {
        public WallbeChannelListEditorForm()
            : base("Wallbe")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "WallbeId", "Wallbe ID");
        }
    }
}
