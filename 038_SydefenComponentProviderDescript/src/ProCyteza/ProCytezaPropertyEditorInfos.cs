using Sydefen.Definitions.MetaData.EditorMetaData.EditorMetaDataTypes;

using Sydefen.Editors;

using Sydefen.Editors.ProCyteza;

namespace Sydefen.ComponentProvider.Descriptions.ProCyteza
{
    /// <summary>
    /// Binds ProCyteza properties to specialised editors. Each key has the form
    /// "ComponentType.Property" and must match a name passed to AddPropertyDescription.
    /// </summary>
    public class ProCytezaPropertyEditorInfos
    {
        /// <summary>
        /// Registers on the shared EditorsProvider.Singleton, so this runs once per process-wide
        /// editor table. The third argument is null for every registration in these files.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register ProCytezaComponent editors

            EditorsProvider.Singleton.RegisterEditorDescriptor("ProCytezaComponent.Devices",
                typeof(EditorDescriptorProCytezaDeviceList),
                null);

            // The same port range editor type is reused by AbbTerraComponent.RemotePort.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ProCytezaComponent.Port",
                typeof(EditorDescriptorUIntRangePort),
                null);

            // Uses a range editor of its own rather than the generic interval or timeout editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ProCytezaComponent.TokenInvalidationTime",
                typeof(EditorDescriptorUIntRangeTokenInvalidationTime),
                null);
            
        }
    }
}
