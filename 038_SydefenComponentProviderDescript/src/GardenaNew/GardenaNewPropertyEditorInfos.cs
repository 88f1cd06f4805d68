/*
 * Binds editor descriptor types to three GardenaNewComponent properties in the shared
 * EditorsProvider registry. Each key is "GardenaNewComponent." plus the property name used in
 * GardenaNewComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.GardenaNew;

namespace Sydefen.ComponentProvider.Descriptions.GardenaNew
{
    /// <summary>
    /// Has no members besides the static initializer.
    /// </summary>
    public class GardenaNewPropertyEditorInfos
    {
        /// <summary>
        /// Registers Channels with GardenaNewChannelListEditorDescriptor, UpdateInterval with
        /// EditorDescriptorUIntRangeUpdateInterval and Connection with ConnectionEditorDescriptor.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            #region GardenaNewComponent
           
            ///// description for GardenaNewComponent.Channels
            EditorsProvider.Singleton.RegisterEditorDescriptor("GardenaNewComponent.Channels", 
                                                               typeof(GardenaNewChannelListEditorDescriptor));

            ///// description for GardenaNewComponent.UpdateInterval
            EditorsProvider.Singleton.RegisterEditorDescriptor("GardenaNewComponent.UpdateInterval", 
                                                               typeof(EditorDescriptorUIntRangeUpdateInterval));

            ///// description for GardenaNewComponent.Connection
            EditorsProvider.Singleton.RegisterEditorDescriptor("GardenaNewComponent.Connection", 
                                                               typeof(ConnectionEditorDescriptor));

            #endregion GardenaNewComponent
        }
    }
}
