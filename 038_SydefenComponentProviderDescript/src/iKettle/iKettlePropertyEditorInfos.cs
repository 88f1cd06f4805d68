/*
 * Gives iKettle an editor registration entry point whose empty body registers no editors.
 */
using Sydefen.Editors.OnOffCounter;
using Sydefen.Editors;
using Sydefen.Editors.Common;


namespace Sydefen.ComponentProvider.Descriptions.iKettle
{
    public class iKettlePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
        }
    }
}
