using System;
using System.Windows.Forms;
using Sydefen.Definitions.HttpClient;
using Sydefen.Definitions.HttpListener;

namespace Sydefen.Editors.HttpClient
{
    /// <summary>
    /// Dialog of the HTTP client's channels: name and direction of each value.
    /// </summary>
    public class HttpClientChannelListEditorForm : ChannelGridEditorForm<HttpClientChannelList, HttpClientChannel>
    {
        public HttpClientChannelListEditorForm()
            : base("HTTP client channels")
        {
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ChannelTypeEnum)), ValueType = typeof(ChannelTypeEnum), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "ChannelType", "Direction");
        }
    }
}
