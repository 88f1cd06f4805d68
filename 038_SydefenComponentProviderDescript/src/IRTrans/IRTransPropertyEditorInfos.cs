/*
 * Links the Channels property of IRTransComponent to its own list editor descriptor through the
 * shared EditorsProvider, keyed as "Component.Property".
 */
using Sydefen.Editors;
using Sydefen.Editors.IRTrans;

namespace Sydefen.ComponentProvider.Descriptions.IRTrans
{
    public class IRTransPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("IRTransComponent.Channels", typeof(IRTransEntryListEditorDescriptor));
        }
    }
}
