using System.Windows.Forms;
using Sydefen.Definitions.Espa444;

namespace Sydefen.Editors.Espa444
{
    /// <summary>
    /// Dialog of the ESPA 4.4.4 alarm receiver's channels: the call number each channel reacts to and
    /// its group.
    /// </summary>
    public class EspaChannelsAlarmReceiverEditorForm : ChannelGridEditorForm<EspaAlarmReceiverChannelList, EspaAlarmReceiverChannel>
    {
        public EspaChannelsAlarmReceiverEditorForm()
            : base("ESPA alarm receiver channels")
        {
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "Number", "Number");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "Group", "Group");
        }
    }
}
