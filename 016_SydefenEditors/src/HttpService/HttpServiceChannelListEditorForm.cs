using System;
using System.Windows.Forms;
using Sydefen.Definitions.HttpListener;

namespace Sydefen.Editors.HttpService
{
    /// <summary>
    /// Dialog of the HTTP service's channels: name and direction of each value clients read or set.
    /// </summary>
    public class HttpServiceChannelListEditorForm : ChannelGridEditorForm<HttpServiceChannelList, HttpServiceChannel>
    {
        public HttpServiceChannelListEditorForm()
            : base("HTTP channels")
        {
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ChannelTypeEnum)), ValueType = typeof(ChannelTypeEnum), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "ChannelType", "Direction");
        }
    }
}
