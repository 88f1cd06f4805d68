/*
 * Registers custom editor types with the shared EditorsProvider singleton, keyed as
 * ComponentType.Property. StartColorIndex gets an integer-range editor, and ColorMode, the
 * property described as ComboBox, gets an enum editor.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.ColorShowEditor;

namespace Sydefen.ComponentProvider.Descriptions.ColorShow
{
    public class ColorShowPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ColorShowComponent.StartColorIndex", typeof(EditorDescriptorIntRangeStartColorIndex), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ColorShowComponent.ColorMode", typeof(ColorShowModeEnumDescriptor), null);
        }
    }
}
