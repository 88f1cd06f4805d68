/*
 * Registers EditorDescriptorTimeZoneInfo with EditorsProvider.Singleton for TimeZoneSurrogate,
 * keyed by the view model name and property name joined with a dot.
 */
using Sydefen.Editors;
using Sydefen.Editors.ComponentEditor;
using Sydefen.Editors.TimeZoneInfoEditor;
using Sydefen.WpfComponents.DateTimeComponent;
using Sydefen.Editors.EnumListEditor;

namespace Sydefen.ComponentProvider.Descriptions.FlipDateTimeDisplay
{
    public class FlipDateTimeDisplayPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Register editors used when double clicking on properties
            EditorsProvider.Singleton.RegisterEditorDescriptor("FlipDateTimeDisplayViewModel.TimeZoneSurrogate", typeof(EditorDescriptorTimeZoneInfo));
        }
    }
}
