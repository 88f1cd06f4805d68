using System.Windows.Forms;
using Sydefen.Definitions.AudacAmp;

namespace Sydefen.Editors.AudacAmp
{
    /// <summary>
    /// Dialog of the amplifier's zones: name and output number (from 1) of each.
    /// </summary>
    public class AudacAmpChannelsEditorForm : ChannelGridEditorForm<AudacAmpChannelList, AudacAmpChannel>
    {
        public AudacAmpChannelsEditorForm()
            : base("Audac amplifier outputs")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "OutputNumber", "Output");
        }
    }
}
