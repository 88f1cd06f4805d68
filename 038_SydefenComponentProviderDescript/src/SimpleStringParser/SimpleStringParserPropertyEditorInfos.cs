using Sydefen.Editors.StringArrayEditorComponent;
using Sydefen.Editors;
using Sydefen.Editors.DateTimeController;

namespace Sydefen.ComponentProvider.Descriptions.SimpleStringParser
{
    /// <summary>
    /// Registeres property editors of SimpleStringParser properties at editors provider.
    /// </summary>
    public class SimpleStringParserPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // The editor key must match the component and property names used in the descriptions.
            EditorsProvider editorsProvider = EditorsProvider.Singleton;

            // To add property editor for a property of a component, take this.
            editorsProvider.RegisterEditorDescriptor(
                "SimpleStringParserComponent.SimpleStringParserOutput",
                typeof(Sydefen.Editors.SimpleStringParser.SimpleStringParserOutputListEntryEditorDescriptor));
        }

    }
}
