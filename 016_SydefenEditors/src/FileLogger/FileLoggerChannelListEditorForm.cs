using System.Windows.Forms;
using Sydefen.Definitions.FileLogger;

namespace Sydefen.Editors.FileLogger
{
    /// <summary>
    /// Dialog of the file logger's channels: name, factor, format and place in the line of each logged value.
    /// </summary>
    public class FileLoggerChannelListEditorForm : ChannelGridEditorForm<FileLoggerChannelList, FileLoggerChannel>
    {
        public FileLoggerChannelListEditorForm()
            : base("File logger channels")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Factor", "Factor");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "FormatString", "Format");
            AddColumn(new DataGridViewTextBoxColumn(), "SortOrder", "Order");
        }
    }
}
