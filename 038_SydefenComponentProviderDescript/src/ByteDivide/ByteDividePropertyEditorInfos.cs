/*
 * Registers EditorDescriptorOrder as the editor for OrderType under
 * "ByteDivideComponent.OrderType", with null as third argument.
 */
using Sydefen.Editors;
using Sydefen.Editors.ByteDivide;

namespace Sydefen.ComponentProvider.Descriptions.ByteDivide
{
    public class ByteDividePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ByteDivideComponent.OrderType", typeof(EditorDescriptorOrder), null);
        }
    }
}
