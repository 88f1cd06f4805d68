/*
 * Provides the editor setup entry point for this component, which registers no editors.
 */
using Sydefen.Definitions;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.BACnetClientDisplay
{
    public class BACnetClientDisplayPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
        }
    }
}
