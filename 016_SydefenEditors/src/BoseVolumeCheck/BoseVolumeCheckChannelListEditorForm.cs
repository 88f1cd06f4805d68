using System.Windows.Forms;
using Sydefen.Definitions.BoseVolumeCheck;

namespace Sydefen.Editors.BoseVolumeCheck
{
    /// <summary>
    /// Dialog of the checked volumes: name, slot and channel number of each.
    /// </summary>
    public class BoseVolumeCheckChannelListEditorForm : ChannelGridEditorForm<BoseVolumeCheckChannelList, BoseVolumeCheckChannel>
    {
        public BoseVolumeCheckChannelListEditorForm()
            : base("Volume check channels")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "SlotNumber", "Slot");
            AddColumn(new DataGridViewTextBoxColumn(), "ChannelNumber", "Channel");
        }
    }
}
