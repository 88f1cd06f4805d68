using System.Windows.Forms;
using Sydefen.Definitions.SimpleStringParser;

namespace Sydefen.Editors.SimpleStringParser
{
    /// <summary>
    /// Dialog of the string parser's outputs: name of each output and the text (reference value) that
    /// makes it send.
    /// </summary>
    public class SimpleStringParserOutputListEntryEditorForm : ChannelGridEditorForm<SimpleStringParserOutputList, SimpleStringParserOutput>
    {
        public SimpleStringParserOutputListEntryEditorForm()
            : base("String parser outputs")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "ReferenceValue", "Reference value");
        }
    }
}
