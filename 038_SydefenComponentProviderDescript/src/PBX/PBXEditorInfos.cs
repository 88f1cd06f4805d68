/*
 * Registers the user-account list editor for the PBXComponent UserAccountList property in the
 * shared editor registry.
 */
using Sydefen.Editors;
using Sydefen.Editors.PBX;

namespace Sydefen.ComponentProvider.Descriptions.PBX
{
    public class PBXEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("PBXComponent.UserAccountList", typeof(Sydefen.Editors.PBX.PBXUserAccountListEditorDescriptor));
        }
    }
}
