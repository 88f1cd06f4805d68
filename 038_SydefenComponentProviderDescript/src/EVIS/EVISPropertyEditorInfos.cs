using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Salto;
using Sydefen.Editors.EVIS;

namespace Sydefen.ComponentProvider.Descriptions.EVIS
{
    /// <summary>
    /// Klasse mit der die zu den Eigenschaften der EVIS Komponente passenden Editor Infos im EditorsProvider hinterlegt
    /// und mit Default-Property-Attributen versehen werden.
    /// </summary>
    public class EVISPropertyEditorInfos
    {

        /// <summary>
        /// Hinterlegt bestimmte und veränderte Default Property Attributes im EditorsProvider
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // EVIS EditorDescriptors
            EditorsProvider.Singleton.RegisterEditorDescriptor("EVISComponent.Scanner", typeof(Sydefen.Editors.EVIS.EditorDescriptorScanner));
            // Keys must equal "EVISComponent." plus the property name registered in
            // EVISComponentPropertyDescriptions.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EVISComponent.User", typeof(Sydefen.Editors.EVIS.EditorDescriptorUser));
            // Properties named BAUDRate use this exact casing in both files; the key lookup
            // depends on that string.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EVISComponent.BAUDRate", typeof(Sydefen.Editors.EVIS.EditorDescriptorBaudRates));
            // ComPort has no custom editor here and relies on the range rule set in the
            // descriptions.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EVISComponent.Protocol", typeof(Sydefen.Editors.EVIS.EditorDescriptorProtocol));

        }
    }

}
