/*
 * Registers NestedListNodeEditorDescriptor with the EditorsProvider singleton as the editor for
 * the nested list's Structure property, using the component type constant followed by ".Structure"
 * as the key.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.PropertyEditorPanel;

namespace Sydefen.ComponentProvider.Descriptions.NestedList
{
    public class NestedListComponentPropertyEditorInfos
    {
        public static void InitPropertyInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor(ComponentTypeConstants.NestedListComponent + ".Structure", typeof(Editors.NestedList.NestedListNodeEditorDescriptor), default(EditorData));
        }
    }
}
