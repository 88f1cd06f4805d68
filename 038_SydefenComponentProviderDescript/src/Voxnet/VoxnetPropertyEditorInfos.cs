/*
 * Registers VoxnetResourceItemListEditorDescriptor and VoxnetZoneListEditorDescriptor with
 * EditorsProvider under "VoxnetComponent.ResourceItems" and "VoxnetComponent.Zones", the two
 * properties flagged INIT_WITH_EMPTY_LIST in VoxnetComponentPropertyDescriptions.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Voxnet;

namespace Sydefen.ComponentProvider.Descriptions.Voxnet
{
    public class VoxnetPropertyEditorInfos
    {
        #region Initialisierung PropertyEditorInformations
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("VoxnetComponent.ResourceItems", typeof(VoxnetResourceItemListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("VoxnetComponent.Zones", typeof(VoxnetZoneListEditorDescriptor), null);
        }
        #endregion
    }
}
