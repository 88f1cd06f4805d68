using System;
using System.Windows.Forms;
using Sydefen.Definitions.HttpListener;
using Sydefen.Definitions.MakroPanel;

namespace Sydefen.Editors.MakroPanel
{
    /// <summary>
    /// Dialog of the macro panel's channels: name and direction of each value between the panel and the nets.
    /// </summary>
    public class MakroPanelChannelEditorForm : ChannelGridEditorForm<MakroPanelChannelList, MakroPanelChannel>
    {
        public MakroPanelChannelEditorForm()
            : base("Macro panel channels")
        {
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ChannelTypeEnum)), ValueType = typeof(ChannelTypeEnum), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "ChannelType", "Direction");
        }
    }
}
