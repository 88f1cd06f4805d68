/*
 * Gives the charge history component an editor setup entry point that registers no custom editors.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.ByteDivide;

namespace Sydefen.ComponentProvider.Descriptions.ChargeHistoryBridge
{
    public class ChargeHistoryBridgePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
        }
    }
}
