using Sydefen.Definitions.SimpleStringParser;

namespace Sydefen.Editors.SimpleStringParser
{
    /// <summary>
    /// Property-grid editor of the string parser's outputs (SimpleStringParserComponent.SimpleStringParserOutput).
    /// </summary>
    public class SimpleStringParserOutputListEntryEditorDescriptor : ChannelGridEditorDescriptor<SimpleStringParserOutputList, SimpleStringParserOutput, SimpleStringParserOutputListEntryEditorForm>
    {
    }
}
