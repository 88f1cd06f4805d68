/*
 * Attaches specialised editors to four AbbTerraComponent properties by registering editor
 * descriptor types with the shared EditorsProvider. Each key uses the form
 * "ComponentType.Property" and must match the strings passed to AddPropertyDescription in
 * AbbTerraComponentPropertyDescriptions.
 */
using Sydefen.Definitions.MetaData.EditorMetaData.EditorMetaDataTypes;

using Sydefen.Editors;

using Sydefen.Editors.AbbTerra;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.AbbTerra
{
    public class AbbTerraPropertyEditorInfos
    {
        /// <summary>
        /// Static, with no state of its own. Every registration goes to EditorsProvider.Singleton
        /// and passes null as the third argument.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register AbbTerraComponent editors

            EditorsProvider.Singleton.RegisterEditorDescriptor("AbbTerraComponent.RemotePort",
                typeof(EditorDescriptorUIntRangePort),
                null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("AbbTerraComponent.UpdateInterval",
                typeof(EditorDescriptorUIntRangeInterval),
                null);

            // Registers the same descriptor type as UpdateInterval, so both interval settings get
            // the same kind of editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("AbbTerraComponent.ConnectioncheckInterval",
                typeof(EditorDescriptorUIntRangeInterval),
                null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("AbbTerraComponent.ReplyTimeout",
                typeof(EditorDescriptorUIntRangeTimeout),
                null);

        }
    }
}
