/*
 * Registers the editor for the Channels property of BoseVolumeCheckComponent. A static call tells
 * the shared EditorsProvider instance to use BoseVolumeCheckChannelEntryListEditorDescriptor for
 * the key "BoseVolumeCheckComponent.Channels", which joins the type name and the property name
 * with a dot.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.BoseVolumeCheck;

namespace Sydefen.ComponentProvider.Descriptions.BoseVolumeCheck
{
    public class BoseVolumeCheckPropertyEditorInfos
    {
        /// <summary>
        /// Initializes the property editor infos.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("BoseVolumeCheckComponent" + ".Channels", typeof(BoseVolumeCheckChannelEntryListEditorDescriptor));
        }
    }
}
