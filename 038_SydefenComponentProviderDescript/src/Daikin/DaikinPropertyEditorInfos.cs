/*
 * Registers no editor descriptors for the Daikin component, because InitPropertyEditorInfos has an
 * empty body.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Common;

namespace Sydefen.ComponentProvider.Descriptions.Daikin
{
    public class DaikinPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
        }
    }
}
