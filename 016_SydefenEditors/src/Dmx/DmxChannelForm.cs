using System;
using System.Windows.Forms;
using Sydefen.Definitions.Dmx;

namespace Sydefen.Editors.Dmx
{
    /// <summary>
    /// Dialog of a DMX connection's channels: the name, the DMX channel number and whether the
    /// channel is sent or received.
    /// </summary>
    public class DmxChannelForm : ChannelGridEditorForm<DmxChannelList, DmxChannel>
    {
        public DmxChannelForm()
            : base("DMX")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Number", "Channel");
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(DmxConnectionDef.DmxDirection)), ValueType = typeof(DmxConnectionDef.DmxDirection) }, "Direction", "Direction");
        }
    }
}
