using System.Windows.Forms;
using Sydefen.Definitions.PanasonicTv;

namespace Sydefen.Editors.PanasonicTv
{
    /// <summary>
    /// Dialog of the HbbTV pages: name, page file and number of values of each.
    /// </summary>
    public class PanasonicHbbtvChannelsEditorForm : ChannelGridEditorForm<PanasonicHbbtvChannelList, PanasonicHbbtvChannel>
    {
        public PanasonicHbbtvChannelsEditorForm()
            : base("HbbTV pages")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Filename", "Page file");
            AddColumn(new DataGridViewTextBoxColumn(), "Count", "Values");
        }
    }
}
