/*
 * Offers the static editor-registration entry point but registers no editor descriptors.
 */
namespace Sydefen.ComponentProvider.Descriptions.DlmBridge
{
    public class DlmBridgePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
        }
    }
}
