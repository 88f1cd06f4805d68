/*
 * Registers the TTNChannelsEditorDescriptor and the shared EditorDescriptorConnection for two
 * TTNComponent properties with EditorsProvider.Singleton, under keys that match the described
 * property names.
 */
using Sydefen.Definitions.MetaData.EditorMetaData.EditorMetaDataTypes;

using Sydefen.Editors;

using Sydefen.Editors.TTN;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.TTN
{
    public class TTNPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Register TTNComponent editors

            EditorsProvider.Singleton.RegisterEditorDescriptor("TTNComponent.Channels",
                typeof(TTNChannelsEditorDescriptor),
                null);

            // The key "TTNComponent.Connection" has to match the Connection entry in
            // TTNComponentPropertyDescriptions.
            EditorsProvider.Singleton.RegisterEditorDescriptor("TTNComponent.Connection",
                typeof(EditorDescriptorConnection),
                null);

        }
    }
}
