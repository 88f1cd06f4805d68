using System.Windows.Forms;
using Sydefen.Definitions.Espa444;

namespace Sydefen.Editors.Espa444
{
    /// <summary>
    /// Dialog of the ESPA 4.4.4 alarm sender's (master's) channels: the slave polled, the call address,
    /// the display message, beep code, call type, number of transmissions and priority of each call.
    /// </summary>
    public class EspaMasterChannelEditorForm : ChannelGridEditorForm<EspaAlarmSenderChannelList, EspaAlarmSenderChannel>
    {
        public EspaMasterChannelEditorForm()
            : base("ESPA alarm sender channels")
        {
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "SlaveId", "Slave");
            AddColumn(new DataGridViewTextBoxColumn(), "CallAddress", "Call address");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "DisplayMessageBase", "Message");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "BeepCode", "Beep code");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "CallType", "Call type");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "NoOfTransmissions", "Transmissions");
            AddColumn(new DataGridViewTextBoxColumn { ValueType = typeof(int) }, "Priority", "Priority");
        }
    }
}
