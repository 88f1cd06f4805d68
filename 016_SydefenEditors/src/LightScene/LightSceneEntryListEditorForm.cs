using System.Windows.Forms;
using Sydefen.Definitions.LightScene;

namespace Sydefen.Editors.LightScene
{
    /// <summary>
    /// Dialog of the light scene's channels: name, order and whether scenes leave the channel alone.
    /// </summary>
    public class LightSceneEntryListEditorForm : ChannelGridEditorForm<LightSceneChannelList, LightSceneChannel>
    {
        public LightSceneEntryListEditorForm()
            : base("Light scene channels")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "SortOrder", "Order");
            AddColumn(new DataGridViewCheckBoxColumn(), "Ignore", "Ignore");
        }
    }
}
